/*
 * Interacting always starts the single assigned dialog, with no quest condition checked.
 */
using UnityEngine;

public class Couple : Interactable
{
    public Dialog dialog;

    public override void Interact()
    {
        DialogManager.StartDialog(dialog);
    }
}
