/*
 * Starts its dialog each time a collider tagged Player enters this object's 2D trigger.
 */
using UnityEngine;

public class TriggerDialogOnTrigger : MonoBehaviour
{
    public Dialog dialogToTrigger;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            DialogManager.StartDialog(dialogToTrigger);
        }
    }
}
