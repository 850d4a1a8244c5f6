// Doozy UI replacement: Doozy UI is not served by any registry here, so this is a small working
// version of the calls src/ and the start make: a message bus of named game events that listeners
// join and leave, a UIView whose Show and Hide animate for a short time and then call
// OnFinished.Action, and a UIButton.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Doozy.Engine
{
    public class Message
    {
        private static Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

        public static void AddListener<T>(string name, Action<T> callback) where T : Message
        {
            if (!_listeners.TryGetValue(name, out var list)) _listeners[name] = list = new List<Delegate>();
            list.Add(callback);
        }

        public static void RemoveListener<T>(string name, Action<T> callback) where T : Message
        {
            if (_listeners.TryGetValue(name, out var list)) list.Remove(callback);
        }

        internal static void Send<T>(string name, T message) where T : Message
        {
            if (!_listeners.TryGetValue(name, out var list)) return;
            foreach (var callback in list.ToArray()) ((Action<T>)callback)(message);
        }
    }

    public class GameEventMessage : Message
    {
        public static void SendEvent(string eventName) => Send(eventName, new GameEventMessage());
    }
}

namespace Doozy.Engine.UI
{
    public class UIAction
    {
        public Action<GameObject> Action;
    }

    public class UIViewBehavior
    {
        public UIAction OnFinished = new UIAction();
    }

    /// <summary>Counts as visible, and so clickable, from the start of a show to the start of a hide.</summary>
    public class UIView : MonoBehaviour
    {
        private const float AnimationDuration = 0.3f;
        public UIViewBehavior ShowBehavior = new UIViewBehavior(), HideBehavior = new UIViewBehavior();
        public bool IsVisible;
        private IEnumerator _animation;

        public void Show(bool instantAction = false) => Animate(true, instantAction);
        public void Hide(bool instantAction = false) => Animate(false, instantAction);

        private void Animate(bool show, bool instant)
        {
            if (_animation != null) StopCoroutine(_animation);
            _animation = Animation(show, instant);
            StartCoroutine(_animation);
        }

        private IEnumerator Animation(bool show, bool instant)
        {
            IsVisible = show;
            if (!instant) yield return new WaitForSecondsRealtime(AnimationDuration);
            _animation = null;
            (show ? ShowBehavior : HideBehavior).OnFinished.Action?.Invoke(gameObject);
        }
    }

    public class UIButton : MonoBehaviour
    {
        public Action OnClick;

        /// <summary>A click reaches only a shown button.</summary>
        public bool Click()
        {
            if (!gameObject.activeInHierarchy) return false;
            OnClick?.Invoke();
            return true;
        }
    }
}
