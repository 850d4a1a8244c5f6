/*
 * Always starts its one dialog on interaction, and removes its game object when the assigned event
 * fires.
 */
using UnityEngine;

public class Pills : Interactable
{
    public Dialog dialog;
    public GameEvent destroyOnThisGameEvent;
    
    public void Awake()
    {
        destroyOnThisGameEvent.EventListeners += () => { Destroy(gameObject);};
    }

    public override void Interact()
    {
        DialogManager.StartDialog(dialog);
    }
}
