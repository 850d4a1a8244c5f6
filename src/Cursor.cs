/*
 * Replaces the system pointer with a UI image that follows the mouse. It swaps to a highlight
 * sprite over a usable Interactable and passes left clicks to it. Each frame it maps the mouse
 * into canvas space, then casts a zero-length 2D ray at the mouse's world point against
 * interactableLayer. Clicks are ignored while a dialog or the big portrait is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cursor : MonoBehaviour
{
    public Sprite normalCursor;
    public Sprite highlightCursor;
    public LayerMask interactableLayer;

    private Image _image;
    private RectTransform _rect;

    private Canvas _mainCanvas;

    private void Awake()
    {
        _mainCanvas = GetComponentInParent<Canvas>();
        _rect = GetComponent<RectTransform>();
        _image = GetComponent<Image>();
        _image.sprite = normalCursor;
    }

    void Update()
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_mainCanvas.transform as RectTransform,
            Input.mousePosition, _mainCanvas.worldCamera, out var anchoredPos);
        transform.position = _mainCanvas.transform.TransformPoint(anchoredPos);
        // The offset moves the image right by half its width and down by half its height relative
        // to the mapped point, so it hangs below and to the right of the pointer.
        _rect.anchoredPosition = anchoredPos + new Vector2(_rect.rect.size.x / 2f, _rect.rect.size.y / (-2f));

        // With a zero direction, the ray only tests colliders under that single world point.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),
            Vector2.zero, Mathf.Infinity, interactableLayer);

        // Highlighting needs all three: the layer mask, the Interactable tag, and IsInteractable,
        // which also turns false during elevator rides.
        if (hit.collider != null && hit.collider.gameObject.CompareTag("Interactable") && hit.collider.GetComponent<Interactable>().IsInteractable())
        {
            _image.sprite = highlightCursor;

            if (Input.GetKeyDown(KeyCode.Mouse0) && !DialogManager.IsRunningDialog && !GameControl.Instance.IsShowingPortrait)
            {
                hit.collider.GetComponent<Interactable>().Interact();
            }
        }
        else
        {
            _image.sprite = normalCursor;
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            // Hides the operating system pointer again each time the window regains focus, so only
            // this image shows.
            UnityEngine.Cursor.visible = false;
        }
    }
}
