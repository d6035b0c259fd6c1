/*
 * Marks a trigger object with two flags, isOptional and isDelayedJump.
 */
using UnityEngine;

public class TriggerInfo : MonoBehaviour
{
    public bool isOptional;
    public bool isDelayedJump;
}
