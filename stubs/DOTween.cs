// DOTween replacement: DOTween is not served by any registry here, so this is a small working
// version of the calls src/ makes. A tween really moves a colour or its alpha over its duration
// with the easing asked, driven each frame by a hidden [DOTween] object in the player loop; a
// tween whose target is destroyed is dropped quietly.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad }

    public class Tween
    {
        private static List<Tween> _running = new List<Tween>();
        private static GameObject _driver;

        private readonly UnityEngine.Object _target;
        private readonly Color _from, _to;
        private readonly Action<Color> _apply;
        private readonly float _duration;
        private float _elapsed;
        /// <summary>
        /// With no SetEase call, the ease stays Linear in this stub, unlike DOTween, whose default
        /// ease is OutQuad.
        /// </summary>
        private Ease _ease;
        private bool _complete;

        internal Tween(UnityEngine.Object target, Color from, Color to, float duration, Action<Color> apply)
        {
            (_target, _from, _to, _duration, _apply) = (target, from, to, duration, apply);
            if (target == null) return;
            if (duration <= 0)
            {
                Finish();
                return;
            }
            _running.Add(this);
            if (_driver == null)
            {
                _driver = new GameObject("[DOTween]");
                _driver.AddComponent<DOTweenComponent>();
            }
        }

        public Tween SetEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        public bool IsComplete() => _complete;

        public void Kill() => _running.Remove(this);

        private void Finish()
        {
            _apply(_to);
            _complete = true;
            Kill();
        }

        internal static void UpdateAll()
        {
            foreach (var tween in _running.ToArray())
            {
                if (tween._target == null)
                {
                    tween.Kill();
                    continue;
                }
                tween._elapsed += Time.deltaTime;
                if (tween._elapsed >= tween._duration)
                {
                    tween.Finish();
                    continue;
                }
                float k = tween._elapsed / tween._duration;
                // Only these three curves exist here. Any other ease DOTween offers cannot be
                // asked for.
                k = tween._ease == Ease.InQuad ? k * k : tween._ease == Ease.OutQuad ? k * (2 - k) : k;
                Color a = tween._from, b = tween._to;
                tween._apply(new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update() => Tween.UpdateAll();
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration) =>
            DOColor(target, new Color(target.color.r, target.color.g, target.color.b, endValue), duration);

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            new Tween(target, target.color, endValue, duration, c => target.color = c);

        public static Tween DOFade(this Image target, float endValue, float duration) =>
            new Tween(target, target.color, new Color(target.color.r, target.color.g, target.color.b, endValue), duration, c => target.color = c);
    }
}
