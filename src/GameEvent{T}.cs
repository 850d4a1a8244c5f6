/*
 * Generic event asset whose Raise passes one argument to its subscribers, with an empty default
 * handler keeping the delegate non-null when none exist.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class GameEvent<T> : ScriptableObject
{
    public bool debug = false;

    public event Action<T> EventListeners = (a) => { };

    public void Raise(T item)
    {
        if(debug)
            Debug.Log("Raising " + name + " with parameter: " + item);
        
        EventListeners(item);
    }
}
