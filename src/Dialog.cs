/*
 * A dialog asset holds only the prompt where the conversation begins.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Dialog", menuName = "ScriptableObjects/Dialog", order = 1)]
public class Dialog : ScriptableObject
{
    public Prompt startPrompt;
}
