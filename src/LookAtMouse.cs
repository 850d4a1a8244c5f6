using UnityEngine;

public class LookAtMouse : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Both points are in viewport space, so the angle ignores screen resolution.
        Vector2 playerViewportPoint = Camera.main.WorldToViewportPoint(transform.position);
        Vector2 mouseViewportPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        float angle = AngleBetweenTwoPoints(playerViewportPoint, mouseViewportPoint);
        // Atan2(a-b) points from the mouse to the object; the +90 corrects for the sprite's
        // facing.
        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 90f));
    }
    
    
    float AngleBetweenTwoPoints(Vector3 a, Vector3 b) {
        return Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
    }
}
