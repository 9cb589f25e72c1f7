/*
 * Turns this object about z each frame so it follows the mouse cursor as seen through the given
 * camera.
 */
using UnityEngine;

public class MouseFollow : MonoBehaviour
{
    private const float ANGLE_OFFSET = 0f;

    [SerializeField]
    private Camera cam;
    private float previousAngle;

    private void Start ()
    {
        previousAngle = 0f;
    }

    private void Update ()
    {
        UpdateRotation();
    }
    
    private void UpdateRotation()
    {
        Vector3 dir = Input.mousePosition - cam.WorldToScreenPoint(transform.position);
        float angle = Mathf.Atan2(dir.y, dir.x);
        float deg = Mathf.Rad2Deg * angle;

        // Rotating by the change since the last frame, rather than setting the angle, keeps any
        // starting rotation as a fixed offset.
        float delta = previousAngle - deg;

        previousAngle = deg;

        transform.Rotate(0f, 0f, -delta);
    }
}
