/*
 * Yellow poster pickup that picks its dialog by whether Troy has been talked to, and destroys its
 * game object when the assigned event is raised.
 */
using UnityEngine;

public class YellowPoster : Interactable
{
    public Dialog spokeToTroyDialog;
    public Dialog notspokeToTroyDialog;
    public GameEvent destroyOnThisGameEvent;

    public void Awake()
    {
        destroyOnThisGameEvent.EventListeners += () => { Destroy(gameObject);};
    }

    public override void Interact()
    {
        if (QuestManager.quest2_talkedToTroy)
            DialogManager.StartDialog(spokeToTroyDialog);
        else
            DialogManager.StartDialog(notspokeToTroyDialog);
    }
}
