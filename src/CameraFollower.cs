/*
 * Each LateUpdate, moves the camera smoothly toward a point offset from the player, zDistance back
 * along negative Z and height up, plus the player's camera direction times moveDistance.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    [SerializeField] private Controller player;

    [SerializeField]
    private float speed;

    [SerializeField]
    private float zDistance;

    [SerializeField]
    private float height;

    [SerializeField]
    private float moveDistance;

    private Vector3 offset;
    private Vector3 velocity = Vector3.zero;

    void LateUpdate()
    {
        // The offset is rebuilt every frame, so ChangeZDistance takes effect on the next
        // LateUpdate.
        offset = -Vector3.forward * zDistance + Vector3.up * height;

        Vector3 offsetPosition = player.transform.position + offset;

        offsetPosition += player.GetCamDirection() * moveDistance;

        // speed is SmoothDamp's smooth time, so larger values lag more. velocity carries over
        // between frames.
        transform.position = Vector3.SmoothDamp(transform.position, offsetPosition, ref velocity, speed);
    }

    public void ChangeZDistance(float value)
    {
        zDistance = value;
    }
}
