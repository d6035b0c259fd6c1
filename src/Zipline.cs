/*
 * Describes a zipline between two GameObjects' positions. It provides the normalized direction,
 * the end point, the speed multiplier, and the projection of a point onto the line through start
 * and finish.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class Zipline : MonoBehaviour
{
    public GameObject startPosition;
    public GameObject finishPosition;

    public float speedMultiplier;

    
    public Vector3 GetZiplineDirection()
    {
        return (this.finishPosition.transform.position - this.startPosition.transform.position).normalized;
    }

    public Vector3 GetFinishPosition()
    {
        return this.finishPosition.transform.position;
    }

    public float GetZiplineMultiplier()
    {
        return speedMultiplier;
    }

    public Vector3 GetClosestPoint(Vector3 target)
    {
        Vector3 line = this.finishPosition.transform.position - this.startPosition.transform.position;
        Vector3 vec = target - startPosition.transform.position;

        float len_A = vec.magnitude;
        // The cosine of the angle times the length of vec is the scalar projection onto the line.
        // It is not clamped, so the result can fall before the start or past the finish. For start
        // (0,0,0), finish (10,0,0) and target (3,4,0): the length of vec is 5, the cosine is 0.6,
        // length is 3, and the result is (3,0,0).
        float cosine_A = Mathf.Cos(Vector3.Angle(line, vec) * Mathf.Deg2Rad);
        
        float length = cosine_A * len_A;

        Vector3 dst_B = this.startPosition.transform.position + line.normalized * length;

        return dst_B;
    }
}
