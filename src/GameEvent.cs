/*
 * Parameterless event asset, and Raise invokes whatever handlers have subscribed.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "New GameEvent", menuName = "ScriptableObjects/GameEvent", order = 0)]
public class GameEvent : ScriptableObject
{
    public bool debug = false;

    /// <summary>
    /// The empty default handler keeps the delegate non-null, so Raise works when nothing has
    /// subscribed.
    /// </summary>
    public event Action EventListeners = () => { };

    public void Raise()
    {
        if(debug)
            Debug.Log("Raising " + name);
        
        EventListeners();
    }
}
