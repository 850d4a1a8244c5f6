/*
 * Starts one of two dialogs on interaction, picked by whether the quest 7 note flag is set.
 */
using UnityEngine;

public class Poly : Interactable
{
    public Dialog noteGotDialog;
    public Dialog noteNotGotDialog;

    public override void Interact()
    {
        if (QuestManager.quest7_noteGot)
            DialogManager.StartDialog(noteGotDialog);
        else
            DialogManager.StartDialog(noteNotGotDialog);
    }
}
