/*
 * Picks one of three dialogs from the two quest 1 flags.
 */
using UnityEngine;

public class Olia : Interactable
{
    public Dialog spokeToMotherDialog;
    public Dialog notSpokeToMotherDialog;
    public Dialog spokeToMotherAndOliaBeforeDialog;
    
    public override void Interact()
    {
        // The mother flag alone picks the first dialog and both flags pick the repeat one, while
        // without the mother flag the last branch runs whatever the Olia flag says.
        if (QuestManager.quest1_talkedToMother && !QuestManager.quest1_talkedToOlia)
            DialogManager.StartDialog(spokeToMotherDialog);
        else if (QuestManager.quest1_talkedToMother && QuestManager.quest1_talkedToOlia)
            DialogManager.StartDialog(spokeToMotherAndOliaBeforeDialog);
        else
            DialogManager.StartDialog(notSpokeToMotherDialog);
    }
    
    public override bool IsInteractable()
    {
        return base.IsInteractable();
    }

    
}
