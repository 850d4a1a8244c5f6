/*
 * Chooses between two dialogs on interaction by whether the quest 1 Olia flag is set, and
 * IsInteractable simply defers to the base class.
 */
using UnityEngine;

public class FuriousMother : Interactable
{
    public Dialog spokeToOliaDialog;
    public Dialog notSpokeToOliaDialog;

    public override void Interact()
    {
        if (QuestManager.quest1_talkedToOlia)
            DialogManager.StartDialog(spokeToOliaDialog);
        else
            DialogManager.StartDialog(notSpokeToOliaDialog);
    }
    
    public override bool IsInteractable()
    {
        return base.IsInteractable();
    }
}
