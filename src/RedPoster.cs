/*
 * Red poster pickup that starts its dialog and records itself as the last interactable.
 */
using UnityEngine;

public class RedPoster : Interactable
{
    public Dialog dialog;
    public GameEvent destroyOnThisGameEvent;
    
    public void Awake()
    {
        destroyOnThisGameEvent.EventListeners += () =>
        {
            // Several posters may share this event, and this check makes only the last one
            // interacted with destroy itself.
            if(QuestManager.LastInteractable == this)
                Destroy(gameObject);
        };
    }

    public override void Interact()
    {
        QuestManager.LastInteractable = this;
        DialogManager.StartDialog(dialog);
    }
}
