/*
 * Event asset whose Raise hands a Dialog to its listeners.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New DialogGameEvent", menuName = "ScriptableObjects/DialogGameEvent", order = 0)]
public class DialogGameEvent : GameEvent<Dialog>
{
    
}
