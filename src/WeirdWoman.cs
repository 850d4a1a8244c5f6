/*
 * Interacting always starts the one assigned dialog, with no quest check.
 */
using UnityEngine;

public class WeirdWoman : Interactable
{
    public Dialog dialog;

    public override void Interact()
    {
        DialogManager.StartDialog(dialog);
    }
}
