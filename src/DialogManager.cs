/*
 * Runs branching dialogs in one on-screen panel through the single instance stored in Awake.
 * StartDialog shows the panel, and when its show animation finishes the first prompt is printed
 * one letter at a time; only then are that prompt's answer buttons revealed. Answer buttons call
 * SelectAnswer, which either moves to the next prompt or hides the panel. IsRunningDialog turns
 * true at start and false only when the hide animation finishes; Player and Cursor read it to
 * freeze movement and clicks. Text wrapped in slashes is shown in italics with its slashes
 * stripped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Doozy.Engine;
using Doozy.Engine.UI;
using TMPro;
using UnityEngine;
using Button = Doozy.Engine.UI.UIButton;

public class DialogManager : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI promptText;
    public TextMeshProUGUI[] selectionTexts;

    public static bool IsRunningDialog { get; private set; }

    private static DialogManager _instance;

    private IEnumerator _typingTextCoroutine;

    public Color defaultTextColor;
    public Color playerTextColor;

    private bool _isTyping;

    private Prompt _currentPrompt;

    private UIView _uiView;

    private string _tempPromptText;

    [Space]
    public DialogGameEvent dialogGameEvent;
    
    private void Awake()
    {
        _uiView = GetComponent<UIView>();
        // Clearing the flag here, not in SelectAnswer, keeps the player frozen until the panel has
        // fully disappeared.
        _uiView.HideBehavior.OnFinished.Action += (GameObject o) =>
        {
            IsRunningDialog = false;
        };
        _instance = this;
    }

    public static void StartDialog(Dialog newDialog)
    {
        // A dialog started while another runs is dropped, not queued.
        if (IsRunningDialog)
        {
            return;
        }
        IsRunningDialog = true;
        _instance.SetNewDialog(newDialog);
    }

    private void SetNewDialog(Dialog newDialog)
    {
        IsRunningDialog = true;
        _currentPrompt = newDialog.startPrompt;
        nameText.text = _currentPrompt.characterName;
        promptText.text = "";
        foreach (var t in selectionTexts)
        {
            t.transform.parent.gameObject.SetActive(false);
        }

        // Assigning null first drops the handler left by an earlier dialog, so only the current
        // start prompt is shown when the panel appears.
        _uiView.ShowBehavior.OnFinished.Action = null;
        _uiView.ShowBehavior.OnFinished.Action += (GameObject o) =>
        {
            _instance.SetPrompt(_currentPrompt);
        };
        _uiView.Show(false);
    }

    private void SetPrompt(Prompt newPrompt)
    {
        _currentPrompt = newPrompt;
        _tempPromptText = _currentPrompt.prompt;
        nameText.text = _currentPrompt.characterName;
        promptText.text = "";
        if (_currentPrompt.isPlayerPrompt)
        {
            promptText.color = playerTextColor;
        }
        else
        {
            promptText.color = defaultTextColor;
        }

        // Every answer slot is hidden, then only the first selections.Count are filled, so
        // selectionTexts needs at least that many entries. They stay hidden until typing ends.
        foreach (var t in selectionTexts)
        {
            t.transform.parent.gameObject.SetActive(false);
        }

        for (int i = 0; i < _currentPrompt.selections.Count; i++)
        {
            selectionTexts[i].fontStyle = FontStyles.Normal;
            selectionTexts[i].text = _currentPrompt.selections[i].answer;
            // A wrapped answer such as "/sigh/" shows as italic "sigh"; Replace removes every
            // slash, including any inside the text.
            if (_currentPrompt.selections[i].answer[0] == '/' && _currentPrompt.selections[i].answer[_currentPrompt.selections[i].answer.Length - 1] == '/')
            {
                selectionTexts[i].fontStyle = FontStyles.Italic;
                selectionTexts[i].text = _currentPrompt.selections[i].answer.Replace("/", string.Empty);
            }
        }

        if (_tempPromptText[0] == '/' && _tempPromptText[_tempPromptText.Length - 1] == '/')
        {
            promptText.fontStyle = FontStyles.Italic;
            _tempPromptText = _tempPromptText.Replace("/", string.Empty);
        }
        else
        {
            promptText.fontStyle = FontStyles.Normal;
        }

        // The coroutine is kept so SkipTyping can stop it mid-way.
        _typingTextCoroutine = TypeText();
        StartCoroutine(_typingTextCoroutine);
    }

    private IEnumerator TypeText()
    {
        _isTyping = true;
        for (int i = 0; i < _tempPromptText.Length; i++)
        {
            promptText.text += _tempPromptText[i];
            // Realtime waits ignore Time.timeScale; at 0.02 s per character, a 100-character
            // prompt takes about two seconds.
            yield return new WaitForSecondsRealtime(0.02f);
        }
        for (int i = 0; i < _currentPrompt.selections.Count; i++)
        {
            selectionTexts[i].transform.parent.gameObject.SetActive(true);
        }

        _isTyping = false;

        _typingTextCoroutine = null;
    }

    private void SkipTyping()
    {
        // Update calls this only while _isTyping is true, which is exactly when the coroutine
        // reference is set.
        StopCoroutine(_typingTextCoroutine);
        _typingTextCoroutine = null;
        _isTyping = false;
        promptText.text = _tempPromptText;
        for (int i = 0; i < _currentPrompt.selections.Count; i++)
        {
            selectionTexts[i].transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// answerIndex matches the order of selectionTexts, which is the order of the current prompt's
    /// selections.
    /// </summary>
    public void SelectAnswer(int answerIndex)
    {
        Prompt.PromptSelection selection = _currentPrompt.selections[answerIndex];
        if (selection.finishesDialog)
        {
            // The event to raise is optional; the panel hides either way.
            if (selection.raiseOnFinished != null)
            {
                selection.raiseOnFinished.Raise();
            }
            _uiView.Hide(false);
            return;
        }
        SetPrompt(selection.nextPrompt);
    }
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Space or a click only completes the text being typed; choosing an answer goes through
        // the answer buttons.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (_isTyping)
            {
                SkipTyping();
            }
        }
    }
}
