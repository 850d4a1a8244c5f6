/*
 * Opens one of two dialogs on interaction, depending on whether the quest 3 flowers flag is set.
 */
using UnityEngine;

public class Lu : Interactable
{
    public Dialog flowersGotDialog;
    public Dialog flowersNotGotDialog;

    public override void Interact()
    {
        if (QuestManager.quest3_flowersGot)
            DialogManager.StartDialog(flowersGotDialog);
        else
            DialogManager.StartDialog(flowersNotGotDialog);
    }
}
