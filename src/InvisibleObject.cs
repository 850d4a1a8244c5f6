/*
 * Hides a sprite unless the player is looking up. Player calls the static ShowAllObjects and
 * HideAllObjects, which fade each registered object's alpha with DOTween and copy the result into
 * the sibling Interactable's isVisible. Objects with useInvisibility off never register and
 * instead mark their Interactable always active. After SetQuestFinished, show and hide no longer
 * change alpha, and the next hide tints the sprite dark gray once.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class InvisibleObject : MonoBehaviour
{
    public float fadeTime = 0.3f;
    public bool useInvisibility = true;

    private SpriteRenderer _renderer;
    private Tween _currentTween;
    
    /// <summary>
    /// Static registry of the hidden objects; each leaves it when it is destroyed.
    /// </summary>
    private static List<InvisibleObject> _invisibleObjects = new List<InvisibleObject>();

    private Interactable _interactable;

    private bool _questFinished;
    private bool _fadeFired;
    
    void Awake()
    {
        _interactable = GetComponent<Interactable>();
        _renderer = GetComponent<SpriteRenderer>();
        if (useInvisibility == true)
        {
            _invisibleObjects.Add(this);
            // The instant hide makes registered objects invisible from the first frame, with no
            // fade.
            HideObject(true);
        }
        else
        {
            if (_interactable != null)
            {
                _interactable.isAlwaysActive = true;
            }
        }
    }

    private void OnDestroy()
    {
        _invisibleObjects.Remove(this);
    }

    public static void ShowAllObjects()
    {
        foreach (var invisibleObject in _invisibleObjects)
        {
            invisibleObject.ShowObject();
        }
    }

    void ShowObject(bool instant = false)
    {
        if (_questFinished)
        {
            return;
        }
        // Any unfinished fade is killed so two tweens do not fight over the sprite's alpha.
        if (_currentTween != null)
        {
            if (!_currentTween.IsComplete())
            {
                _currentTween.Kill();
            }
        }

        // A zero duration makes the fade complete immediately for instant calls.
        var time = fadeTime;
        if (instant)
        {
            time = 0;
        }
        _currentTween = _renderer.DOFade(1, time).SetEase(Ease.OutQuad);
        
        if (_interactable != null)
        {
            _interactable.isVisible = true;
        }
    }

    public static void HideAllObjects()
    {
        foreach (var invisibleObject in _invisibleObjects)
        {
            invisibleObject.HideObject();
        }
    }

    void HideObject(bool instant = false)
    {
        if (_questFinished)
        {
            if (!_fadeFired)
            {
                // The tint has alpha 1, so a finished object stays fully visible in dark gray.
                // _fadeFired limits this to the first hide after finishing.
                _renderer.DOColor(new Color(0.2f, 0.2f, 0.2f, 1), 0.5f).SetEase(Ease.OutQuad);
                _fadeFired = true;
            }
        }
        if (_questFinished)
        {
            return;
        }
        if (_currentTween != null)
        {
            if (!_currentTween.IsComplete())
            {
                _currentTween.Kill();
            }
        }

        var time = fadeTime;
        if (instant)
        {
            time = 0;
        }
        _currentTween = _renderer.DOFade(0, time).SetEase(Ease.InQuad);
        
        if (_interactable != null)
        {
            _interactable.isVisible = false;
        }
    }

    public void SetQuestFinished()
    {
        _questFinished = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
