/*
 * Holds a break direction and a strength from 0 to 20. The getter scales the direction by the
 * strength without normalizing it.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class BreakForce : MonoBehaviour
{
    [Range(0, 20)]
    public float breakPower;

    public Vector3 breakDirection;


    public Vector3 GetBreakDirection()
    {
        return breakDirection * this.breakPower;
    }
}
