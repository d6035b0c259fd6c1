/*
 * Only holds a move direction vector set on the component.
 */
using UnityEngine;

public class DirectionCheck : MonoBehaviour
{
    public Vector3 MoveDirection;
}
