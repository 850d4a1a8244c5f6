/*
 * One dialog step: who speaks, whether it is the player, the text, and the answer choices, where
 * each choice holds a flag for ending the dialog, an event for when it ends, and the prompt that
 * follows otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Prompt", menuName = "ScriptableObjects/Prompt", order = 0)]
public class Prompt : ScriptableObject
{
    public bool isPlayerPrompt;
    public string characterName;
    [TextArea]
    public string prompt;
    
    public List<PromptSelection> selections;

    [System.Serializable]
    public class PromptSelection
    {
        public string answer;
        public bool finishesDialog;

        [Header("If finishes dialog")]
        public GameEvent raiseOnFinished;

        [Header("If continues dialog")]
        public Prompt nextPrompt;
    }
}
