/*
 * Treats its child transforms as a closed loop of path points and works out where a racer is along
 * it. GetRankData first finds the nearest point whose line from the racer has no groundLayer hit.
 * It then takes the direction from that point to the next one and picks the nearest unblocked
 * point lying ahead in that direction; Level uses the result for ranking. Point positions are
 * re-read from the children on every call, and the gizmos draw the loop including its closing
 * segment.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovePath : MonoBehaviour
{
    public LayerMask groundLayer;   
    private void OnDrawGizmos()
    {
        var childPositions = GetChilds();
        for (int i = 0; i < childPositions.Count - 1; i++)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(childPositions[i], .5f);
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(childPositions[i], childPositions[i + 1]);
        }
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(childPositions[childPositions.Count - 1], .5f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(childPositions[childPositions.Count - 1], childPositions[0]);
    }
    
    public RankData GetRankData(Controller player)
    {
        List<Vector3> childPositions = GetChilds();
        float closestDistance = Mathf.Infinity;
        // Stays 0 when every point is blocked.
        int closestIndex = 0;

        foreach (Vector3 child in childPositions)
        {           
            float distance = Vector3.Distance(player.transform.position, child);
            Vector3 distanceVector = child - player.transform.position;
            bool hasRaycastHit = CheckRaycast(player.transform.position, child, distanceVector.magnitude);
            if (distance < closestDistance && hasRaycastHit == false)
            {
                closestDistance = distance;
                // IndexOf returns the first equal position, so two children at the same spot share
                // an index.
                closestIndex = childPositions.IndexOf(child);
            }
        }

        // Wraps around, so the point after the last one is the first.
        int nextIndex = (closestIndex + 1)%childPositions.Count;
        // Assigning to a Vector2 drops z, so the direction is compared in the x-y plane.
        Vector2 pathVector = childPositions[nextIndex] - childPositions[closestIndex];

        // The nearest visible point ahead along that direction is the one the racer ranks by.
        closestDistance = Mathf.Infinity;
        foreach (Vector3 child in childPositions)
        {
            float distance = Vector3.Distance(player.transform.position, child);
            Vector3 vector = child - player.transform.position;
            bool hasRaycastHit = CheckRaycast(player.transform.position, child, vector.magnitude);
            var v2a = GetV2(vector.normalized);
            var v2b = GetV2(pathVector);
            float dotProduct = Vector2.Dot(v2a, v2b);
            // A positive dot product means the point lies less than 90 degrees off the path
            // direction. If no point qualifies, the first pass's index is kept with a distance of
            // Infinity.
            if (distance < closestDistance && dotProduct > 0 && hasRaycastHit == false)
            {
                closestDistance = distance;
                closestIndex = childPositions.IndexOf(child);
            }
        }

        return new RankData(closestIndex, closestDistance, player, childPositions.Count);
    }

    private Vector2 GetV2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }

    /// <summary>
    /// Returns true when the straight line to the target hits groundLayer before reaching it; such
    /// a point is not counted.
    /// </summary>
    private bool CheckRaycast(Vector3 player, Vector3 target, float distance)
    {
        Vector3 direction = target - player;
        return Physics.Raycast(player, direction, distance, groundLayer);
    }

    public int GetChildCount()
    {
        return GetChilds().Count;
    }

    private List<Vector3> GetChilds()
    {
        List<Vector3> positions = new List<Vector3>();
        for (int i = 0; i < transform.childCount; i++)
        {
            positions.Add(transform.GetChild(i).position);
        }
        return positions;
    }
}
