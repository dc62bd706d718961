/*
 * Keeps the camera centred on a target. Each physics step it measures the world offset between the
 * target and the viewport centre at the target's depth, then eases the camera toward it with
 * SmoothDamp.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;
    public Transform target;
    public bool fullSpeed;
    Camera thisCamera;

    void Awake()
    {
        thisCamera = GetComponent<Camera>();
    }

    void FixedUpdate()
    {
        Vector3 point = thisCamera.WorldToViewportPoint(target.position);
        // The target's own viewport depth places the centre point on the target's plane, so this
        // difference is exactly the move the camera needs.
        Vector3 delta = target.position - thisCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
        Vector3 destination = transform.position + delta;
        transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
    }
}
