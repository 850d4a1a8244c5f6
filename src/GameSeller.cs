/*
 * Interacting always starts the single assigned dialog, regardless of quest flags.
 */
using UnityEngine;

public class GameSeller : Interactable
{
    public Dialog dialog;

    public override void Interact()
    {
        DialogManager.StartDialog(dialog);
    }
}
