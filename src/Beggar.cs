/*
 * Starts one of two dialogs on interaction, chosen by whether the static quest 4 help-poster flag
 * is set.
 */
using UnityEngine;

public class Beggar : Interactable
{
    public Dialog helpPosterGotDialog;
    public Dialog helpPosterNotGotDialog;

    public override void Interact()
    {
        if (QuestManager.quest4_helpPosterGot)
            DialogManager.StartDialog(helpPosterGotDialog);
        else
            DialogManager.StartDialog(helpPosterNotGotDialog);
    }
}
