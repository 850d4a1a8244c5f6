/*
 * Snaps this UI element's anchored position to zero in Awake, putting its pivot on its anchor
 * point, and it needs a RectTransform on the same object.
 */
using UnityEngine;

namespace com.ignition.vitoTsunamiRun.menu
{
    public class ResetPositionOnStart : MonoBehaviour
    {
        private RectTransform _rectTransform;

        private void Awake()
        {
            _rectTransform = this.GetComponent<RectTransform>();
            _rectTransform.anchoredPosition = Vector2.zero;
        }
    }
}
