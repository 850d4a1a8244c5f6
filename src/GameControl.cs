/*
 * Holds shared game state, reached through the static Instance. It runs an energy meter that
 * drains while the player looks up and recharges otherwise, and a self-esteem count raised by
 * quest-complete events. Every third completion shows the big portrait. Its PortraitShown message
 * starts a timed chain: DelayedReveal after 2 s fades one portrait part, HidePortrait follows 2 s
 * later, and SecondStageHide 1 s after that. Once the fourth part is gone, the ending view is
 * shown instead. IsShowingPortrait and IntroDone gate player input elsewhere.
 */
using System;
using System.Collections.Generic;
using Doozy.Engine;
using Doozy.Engine.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{
    public Slider EnergySlider;
    public Image EnergySliderFill;
    public Slider SelfEsteemSlider;

    public List<GameEvent> QuestCompleteEvents;

    public List<Image> bigPortraitParts;
    public UIView bigPortrait;
    public UIView bigPortraitChild;
    public SpriteRenderer faceMask;
    public List<Image> uiPortraitMasks;

    public UIView ending;

    [Space]
    public float energyUseSpeed;
    public float energyChargeSpeed;
    public bool IsShowingPortrait;
    public bool IntroDone;

    public float Energy { get; private set; }
    public int SelfEsteem { get; private set; }
    public int SelfEsteemSliderValue { get; private set; }
    public bool HasUsedEnergy { get; private set; }

    public static GameControl Instance { get; private set; }

    private bool _isUsingEnergy;

    private int _currentPortraitPart;
    private bool _faceRevealed;
    private Action<GameEventMessage> _onPortraitShown;
    private Action<GameEventMessage> _onPortraitHidden;

    private void Awake()
    {
        // Caps the frame rate at 120.
        Application.targetFrameRate = 120;

        Message.AddListener<GameEventMessage>("PortraitShown", _onPortraitShown = msg => { RevealPortrait(); });
        Message.AddListener<GameEventMessage>("PortraitHidden", _onPortraitHidden = msg => { IsShowingPortrait = false; });

        foreach (var gameEvent in QuestCompleteEvents)
        {
            gameEvent.EventListeners += IncreaseSelfEsteem;
        }
        Instance = this;

        // Energy is a fraction from 0 to 1 that drives the slider directly.
        Energy = 1;
        SelfEsteem = 0;
        SelfEsteemSlider.value = 0;
    }

    private void OnDestroy()
    {
        Message.RemoveListener("PortraitShown", _onPortraitShown);
        Message.RemoveListener("PortraitHidden", _onPortraitHidden);
    }

    public void UseEnergy()
    {
        _isUsingEnergy = true;
        // Drain is frame-rate independent; with energyUseSpeed 0.5, a full meter empties in two
        // seconds.
        Energy -= Time.deltaTime * energyUseSpeed;
        Energy = Mathf.Clamp(Energy, 0f, 1f);
        EnergySlider.value = Energy;

        // The clamp makes an exact zero reachable. HasUsedEnergy then blocks looking up in Player
        // until Update has refilled energy to exactly 1.
        if (Energy == 0)
        {
            EnergySliderFill.color = Color.gray;
            HasUsedEnergy = true;
        }
    }

    public void StopUsingEnergy()
    {
        _isUsingEnergy = false;
    }

    private void Update()
    {
        // Player calls UseEnergy or StopUsingEnergy every frame, so recharge runs on any frame
        // where it is not looking up.
        if (!_isUsingEnergy)
        {
            Energy += Time.deltaTime * energyChargeSpeed;
            Energy = Mathf.Clamp(Energy, 0f, 1f);
            EnergySlider.value = Energy;
            if (HasUsedEnergy && Energy == 1f)
            {
                HasUsedEnergy = false;
                EnergySliderFill.color = Color.white;
            }
        }
    }

    private void IncreaseSelfEsteem()
    { 
        SelfEsteem++;

        SelfEsteemSliderValue++;
        SelfEsteemSlider.value = SelfEsteemSliderValue;
        // SelfEsteem is never reset, so the portrait appears at the 3rd, 6th, 9th and 12th
        // completions. The slider counter is reset after each portrait.
        if (SelfEsteem != 0 && SelfEsteem % 3 == 0)
        {
            IsShowingPortrait = true;
            bigPortrait.Show(false);
        }
    }

    private void ResetSelfEsteemSlider()
    {
        SelfEsteemSliderValue = 0;
        SelfEsteemSlider.value = 0;
    }

    private void RevealPortrait()
    {
        bigPortraitChild.Show(false);
        SecondStageReveal();
    }

    private void SecondStageReveal()
    {
        Invoke(nameof(DelayedReveal), 2);
    }

    private void DelayedReveal()
    {
        // Index 3 is the last of four parts, so this run uncovers the whole face.
        if (_currentPortraitPart == 3)
        {
            _faceRevealed = true;
        }
        bigPortraitParts[_currentPortraitPart].DOFade(0, 1).SetEase(Ease.InQuad);
        uiPortraitMasks[_currentPortraitPart].color = Color.white;
        // Face mask alpha drops a quarter per run: 0.75, 0.5, 0.25, then 0 after the fourth part.
        faceMask.color = new Color(1, 1, 1, 1 - (_currentPortraitPart + 1f)/4f);
        // The clamp keeps the index at 3 after the last part.
        _currentPortraitPart = Mathf.Clamp(_currentPortraitPart + 1, 0, 3);
        Invoke(nameof(HidePortrait), 2);
    }

    private void HidePortrait()
    {
        ResetSelfEsteemSlider();
        bigPortraitChild.Hide(false);
        // Before the final part, the outer view closes a second later and play resumes. After it,
        // IntroDone is cleared, which freezes the player, and the ending is shown.
        if (!_faceRevealed)
        {
            Invoke(nameof(SecondStageHide), 1);
        }
        else
        {
            IntroDone = false;
            ending.Show(false);
        }
    }

    public void SetIntroDone()
    {
        IntroDone = true;
    }

    private void SecondStageHide()
    {
        bigPortrait.Hide(false);
    }
}
