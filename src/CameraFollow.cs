/*
 * Keeps the orthographic camera following the object tagged Player at a fixed height set by
 * cameraY. Each LateUpdate it eases toward that goal and clamps X so the view's edges stay inside
 * minConstraintX to maxConstraintX. If the target moves more than two units between frames, the
 * camera snaps instead of easing. Elevator rewrites cameraY and both X limits at runtime.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Vector3 offset;
    public float minConstraintX;
    public float maxConstraintX;
    public float cameraY;
    public float smoothTime = 0.3f;

    /// <summary>
    /// Velocity carried between SmoothDamp calls; it must persist across frames for the easing to
    /// be smooth.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    private Transform target;
    private Vector3 _lastTargetPos;

    private Camera _mainCam;

    // Start is called before the first frame update
    void Start()
    {
        _mainCam = GetComponent<Camera>();
        target = GameObject.FindGameObjectWithTag("Player").transform;
        _lastTargetPos = target.position;

        TeleportCamera();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Vector3.Distance(target.position, _lastTargetPos) > 2)
        {
            TeleportCamera();
        }

        transform.position = Vector3.SmoothDamp(transform.position, GetTargetPosition(), ref velocity, smoothTime);

        _lastTargetPos = target.position;
    }

    private void TeleportCamera()
    {
        transform.position = GetTargetPosition();
        // Zeroing velocity stops SmoothDamp from carrying leftover speed into the next frame after
        // a snap.
        velocity = Vector3.zero;
    }

    private Vector3 GetTargetPosition()
    {
        Vector3 pos = target.TransformPoint(offset);
        // The clamp shrinks the allowed range by half the view width so the view's edges, not its
        // centre, meet the limits. For example, orthographicSize 5 and aspect 16/9 give a half
        // width of about 8.89; with limits 0 and 30, x is held in [8.89, 21.11].
        pos.x = Mathf.Clamp(pos.x, minConstraintX + _mainCam.orthographicSize * _mainCam.aspect,
            maxConstraintX - _mainCam.orthographicSize * _mainCam.aspect);
        pos.y = cameraY;

        return pos;
    }

}
