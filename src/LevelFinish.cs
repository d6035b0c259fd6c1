/*
 * Holds a finish direction vector and returns it unchanged.
 */
using UnityEngine;

public class LevelFinish : MonoBehaviour
{
    public Vector3 finishDirection;
    
    public Vector3 GetFinishDirection()
    {
        return finishDirection;
    }
}
