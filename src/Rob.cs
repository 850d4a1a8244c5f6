/*
 * Opens one of two dialogs, picked by whether the quest 10 red poster flag is set.
 */
using UnityEngine;

public class Rob : Interactable
{
    public Dialog redPosterGotDialog;
    public Dialog redPosterNotGotDialog;

    public override void Interact()
    {
        if (QuestManager.quest10_redPosterGot)
            DialogManager.StartDialog(redPosterGotDialog);
        else
            DialogManager.StartDialog(redPosterNotGotDialog);
    }
}
