/*
 * Help poster pickup that picks its dialog by whether the beggar has been talked to, and destroys
 * its game object when the assigned event is raised.
 */
using UnityEngine;

public class HelpPoster : Interactable
{
    public Dialog spokeToBeggarDialog;
    public Dialog notspokeToBeggarDialog;
    public GameEvent destroyOnThisGameEvent;
    
    public void Awake()
    {
        destroyOnThisGameEvent.EventListeners += () => { Destroy(gameObject);};
    }

    public override void Interact()
    {
        if (QuestManager.quest4_talkedToBeggar)
            DialogManager.StartDialog(spokeToBeggarDialog);
        else
            DialogManager.StartDialog(notspokeToBeggarDialog);
    }
}
