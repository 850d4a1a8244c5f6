/*
 * Base class for clickable scene objects. Cursor asks IsInteractable and calls Interact, which
 * subclasses such as Elevator override. An object is usable when it is always active, or when
 * InvisibleObject has made it visible, its quest is unfinished and no elevator ride is running.
 * When its optional quest event fires, it marks itself finished and fades or destroys itself
 * according to questFinishedBehaviour.
 */
using UnityEngine;

[RequireComponent(typeof(InvisibleObject))]
public class Interactable : MonoBehaviour
{
    public enum QuestFinishedBehaviour
    {
        Fade = 1,
        Destroy = 2,
        None = 3
    }
    public bool isAlwaysActive;
    public GameEvent questFinishedGameEvent;
    public QuestFinishedBehaviour questFinishedBehaviour = QuestFinishedBehaviour.Fade;
    [HideInInspector] public bool isVisible;
    [HideInInspector] public bool isFinished;

    private void Awake()
    {
        if (questFinishedGameEvent != null)
        {
            questFinishedGameEvent.EventListeners += QuestComplete;
        }
    }

    public bool IsVisibleAndNotFinished()
    {
        // isAlwaysActive bypasses every other check, including the elevator ride flag.
        return (isAlwaysActive || (isVisible && !isFinished && !Elevator.IsUsingElevator));
    }

    public virtual bool IsInteractable()
    {
        return IsVisibleAndNotFinished();
    }

    public virtual void Interact()
    {
        
    }

    private void QuestComplete()
    {
        isFinished = true;
        // None matches no case, so only isFinished is set and the object stays as it is.
        switch (questFinishedBehaviour)
        {
            case QuestFinishedBehaviour.Fade:
                GetComponent<InvisibleObject>().SetQuestFinished();
                break;
            case QuestFinishedBehaviour.Destroy:
                Destroy(gameObject);
                break;
        }
    }
}
