/*
 * Holds a jump direction and a power from 0 to 60. The getter scales the direction by the power.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class Trampoline : MonoBehaviour
{
    [Range(0,60)]
    public int jumpPower;

    public Vector3 jumpDirection;

    
    public Vector3 GetJumpDirection()
    {
        return this.jumpDirection * this.jumpPower;
    }
}
