/*
 * Interacting always starts the one assigned dialog, whatever the quest state is.
 */
using UnityEngine;

public class Dave : Interactable
{
    public Dialog dialog;

    public override void Interact()
    {
        DialogManager.StartDialog(dialog);
    }
}
