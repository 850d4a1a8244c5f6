/*
 * Moves a background sprite horizontally by a fixed fraction of the camera's X each frame. Its
 * base position steps by one sprite width when the camera's scaled position gets more than a width
 * away.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class ParallaxEffect : MonoBehaviour
{
    private float _length;
    private float _startPos;

    public Camera mainCam;
    private Vector2 _offset;
    public float parallaxEffect;

    private void Awake()
    {
        mainCam = Camera.main;
        _offset = mainCam.transform.position;
        _startPos = transform.position.x;
        _length = GetComponent<SpriteRenderer>().bounds.size.x;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // With parallaxEffect 0.3 and camera x 10, the layer moves 3 units while pos is 7; a value
        // of 1 keeps the layer fixed on screen, and 0 fixes it in the world.
        float pos = (mainCam.transform.position.x * (1 - parallaxEffect));
        float dist = (mainCam.transform.position.x * parallaxEffect);

        transform.position = new Vector3(_startPos + dist, transform.position.y, transform.position.z);

        // Moving the base by one sprite width keeps it within one width of the camera's scaled
        // position.
        if (pos > _startPos + _length)
        {
            _startPos += _length;
        } else if (pos < _startPos - _length)
        {
            _startPos -= _length;
        }
    }
}
