/*
 * Flower pickup that picks its dialog by whether the quest 3 flag for talking to Lu is set.
 */
using UnityEngine;

public class Flowers : Interactable
{
    public Dialog spokeToLuDialog;
    public Dialog notSpokeToLuDialog;
    public GameEvent destroyOnThisGameEvent;
    
    public void Awake()
    {
        // The object is destroyed on any later Raise of this event, and an unassigned event makes
        // this subscription throw.
        destroyOnThisGameEvent.EventListeners += () => { Destroy(gameObject);};
    }

    public override void Interact()
    {
        if (QuestManager.quest3_talkedToLu)
            DialogManager.StartDialog(spokeToLuDialog);
        else
            DialogManager.StartDialog(notSpokeToLuDialog);
    }
}
