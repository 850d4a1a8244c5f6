/*
 * Keys pickup that picks its dialog by whether the quest 9 flag for Mia is set, and destroys its
 * game object when the assigned event is raised.
 */
using UnityEngine;

public class Keys : Interactable
{
    public Dialog spokeToMiaDialog;
    public Dialog notSpokeToMiaDialog;

     public GameEvent destroyOnThisGameEvent;

     public void Awake()
     {
         destroyOnThisGameEvent.EventListeners += () => { Destroy(gameObject); };
     }

     public override void Interact()
    {
        if (QuestManager.quest9_talkedToMia)
            DialogManager.StartDialog(spokeToMiaDialog);
        else
            DialogManager.StartDialog(notSpokeToMiaDialog);
    }
}
