/*
 * Tracks race standings on one level instance. Start gathers all Controllers and runs SlowUpdate,
 * which every 0.2 seconds asks movePath for each racer's RankData, sorts the results and gives
 * each Controller its 1-based place. RankData folds completed laps into a single progress index,
 * so racers on later laps sort ahead. The level also supplies the start position GameManager uses,
 * and OnEnable shows or hides its props according to the settings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class RankData
{
    public Controller playerMotor;
    public int closestIndex;
    /// <summary>
    /// Distance to the ranked path point. It is Infinity when no unblocked point ahead was found,
    /// and the gizmos skip such entries.
    /// </summary>
    public float indexDistance;

    public RankData(int index, float distance, Controller control, int pointCount)
    {
        // Progress equals the path point plus laps times the point count, so with 10 points a
        // racer on lap 2 at point 3 gets 23.
        closestIndex = index + control.GetLapCount()* pointCount;
        indexDistance = distance;
        playerMotor = control;
    }
}

public class Level : MonoBehaviour
{
    public List<Controller> players = new List<Controller>();
    public List<RankData> ranks = new List<RankData>();
    public GameObject startPosition;
    public Vector3 startDirection;
    public MovePath movePath;    
    public GameObject props;
    private bool isGamePlaying;

    // Start is called before the first frame update
    void Start()
    {
        players = FindObjectsOfType<Controller>().ToList();        
        isGamePlaying = true;
        StartCoroutine(SlowUpdate());
    }

    private void OnEnable()
    {
        // Props are hidden first, so they stay off when no SettingsManager exists.
        if (props != null)
            props.SetActive(false);

        if (props != null && SettingsManager.instance != null)
            props.SetActive(SettingsManager.instance.useProps);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator SlowUpdate()
    {
        while (isGamePlaying)
        {
            UpdateRanks();
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void UpdateRanks()
    {
        ranks.Clear();
        foreach (Controller player in players)
        {
            RankData data = movePath.GetRankData(player);            
            ranks.Add(data);
        }
        // Higher progress ranks first. At equal progress, the racer nearer its point ranks higher.
        ranks = ranks.OrderByDescending(p => p.closestIndex).ThenBy(p => p.indexDistance).ToList();
        for (int i = 0; i < ranks.Count; i++)
        {
            ranks[i].playerMotor.UpdateRank(i + 1);
        }
    }

    public Vector3 GetStartPosition()
    {
        return startPosition.transform.position;
    }

    private void OnDestroy()
    {
        isGamePlaying = false;
    }

    private void OnDrawGizmos()
    {
        foreach (RankData rd in ranks)
        {
            if (rd.indexDistance != Mathf.Infinity)
            {
                // The modulo undoes the lap offset, so 23 % 10 gives back point 3.
                int sweepIndex = rd.closestIndex % movePath.GetChildCount();
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(rd.playerMotor.transform.position,
                    movePath.transform.GetChild(sweepIndex).transform.position);
            }
        }
    }
}
