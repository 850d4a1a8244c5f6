/*
 * Picks one of two dialogs on interaction by whether the quest 2 yellow poster flag is set.
 */
using UnityEngine;

public class Troy : Interactable
{
    public Dialog yellowPosterGotDialog;
    public Dialog yellowPosterNotGotDialog;

    public override void Interact()
    {
        if (QuestManager.quest2_yellowPosterGot)
            DialogManager.StartDialog(yellowPosterGotDialog);
        else
            DialogManager.StartDialog(yellowPosterNotGotDialog);
    }
}
