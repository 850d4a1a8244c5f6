/*
 * Opens one of two dialogs on interaction, chosen by whether the quest 9 keys flag is set.
 */
using UnityEngine;

public class Mia : Interactable
{
    public Dialog keysGotDialog;
    public Dialog keysNotGotDialog;

    public override void Interact()
    {
        if (QuestManager.quest9_keysGot)
            DialogManager.StartDialog(keysGotDialog);
        else
            DialogManager.StartDialog(keysNotGotDialog);
    }
}
