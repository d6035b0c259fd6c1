/*
 * Keeps the player's XP in PlayerPrefs, adds XP after each race according to finishing place, and
 * turns that total into a level. Levels come from the ascending thresholds in levelXPs, and each
 * level selects an entry in leagueInfos. Awake publishes the component as a static instance that
 * other code reads. The threshold getters give the lower and upper XP bounds of a level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XpManager : MonoBehaviour
{
    public List<LeagueInfo> leagueInfos;
    public static XpManager instance;

    /// <summary>
    /// Must stay ascending: levelXPs[i] is the XP needed to reach level i+2, so 11 entries give
    /// levels 1 to 12.
    /// </summary>
    List<int> levelXPs = new List<int> { 20, 50, 95, 140, 185, 220, 310, 400, 500, 600, 700 };

    const int fifthPlaceXP = 2;
    const int fourthPlaceXP = 4;
    const int thirdPlaceXP = 7;
    const int secondPlaceXP = 10;
    const int firstPlaceXP = 15;

    private void Awake()
    {
        // If several of these components wake, the last one to run Awake becomes the instance.
        instance = this;
    }


    public LeagueInfo GetCurrentLeagueInfo()
    {
        // Level 1 maps to index 0, so leagueInfos needs one entry per level, up to 12.
        return leagueInfos[instance.GetCurrentLevel() - 1];
    }

    public LeagueInfo GetLeagueInfo(int level)
    {
        // Levels above 12 are clamped to the last league entry.
        if (level > levelXPs.Count + 1)
        {
            return leagueInfos[leagueInfos.Count - 1];
        }
        else
        {
            return leagueInfos[level - 1];
        }
    }

    public int CurrentXP
    {
        get
        {
            // Returns 0 when no XP has been saved yet.
            return PlayerPrefs.GetInt("currentXP", 0);
        }

        set
        {
            PlayerPrefs.SetInt("currentXP", value);
        }
    }

    /// <summary>
    /// Any place other than 1 to 4, including 0 or a negative number, earns fifth-place XP.
    /// </summary>
    public void RaceFinished(int place)
    {
        if (place == 1)
        {
            CurrentXP += firstPlaceXP;
        }
        else if (place == 2)
        {
            CurrentXP += secondPlaceXP;
        }
        else if (place == 3)
        {
            CurrentXP += thirdPlaceXP;
        }
        else if (place == 4)
        {
            CurrentXP += fourthPlaceXP;
        }
        else
        {
            CurrentXP += fifthPlaceXP;
        }
    }

    public int GetCurrentLevel()
    {
        int currentXP = CurrentXP;

        if (currentXP < levelXPs[0])
        {
            return 1;
        }

        if (currentXP >= levelXPs[levelXPs.Count - 1])
        {
            return levelXPs.Count + 1;
        }

        // Example: with 100 XP, i=2 matches because 95 <= 100 < 140, so the method returns level
        // 4.
        for (int i = 0; i < levelXPs.Count - 1; i++)
        {
            if (currentXP >= levelXPs[i] && currentXP < levelXPs[i + 1])
            {
                return i + 2;
            }
        }

        return 1;
    }

    public int GetXPForCurrentLevel()
    {
        int level = GetCurrentLevel();

        // Level 1 starts at 0 XP; level 4 starts at levelXPs[2] = 95.
        if (level <= 1)
        {
            return 0;
        }
        else
        {
            return levelXPs[level - 2];
        }
    }

    public int GetXPForNextLevel()
    {
        int level = GetCurrentLevel();

        if (level > levelXPs.Count)
        {
            // returns the xp needed for the new level
            // so because we always need one more in this case to complete, we take it again
            return levelXPs[levelXPs.Count - 1];
        }
        else
        {
            // Level 4 gives levelXPs[3] = 140, the XP that ends the current level.
            return levelXPs[level - 1];
        }
    }

    /// <summary>
    /// Returns the same amounts that RaceFinished adds; ranks outside 1 to 4 give fifth-place XP.
    /// </summary>
    public int GetXPForRank(int rank)
    {
        if (rank == 1)
        {
            return firstPlaceXP;
        }
        if (rank == 2)
        {
            return secondPlaceXP;
        }
        if (rank == 3)
        {
            return thirdPlaceXP;
        }
        if (rank == 4)
        {
            return fourthPlaceXP;
        }
        if (rank == 5)
        {
            return fifthPlaceXP;
        }

        return fifthPlaceXP;
    }

    /// <summary>
    /// Level 2 returns 50, the XP at which level 2 ends, while level 1 returns 0 rather than
    /// levelXPs[0].
    /// </summary>
    public int GetXpByLevel(int level)
    {
        Debug.Log("level: " + level);
        if (level == 1)
        {
            return 0;
        }
        else if (level > levelXPs.Count)
        {
            // returns the xp needed for the new level
            // so because we always need one more in this case to complete, we take it again
            return levelXPs[levelXPs.Count - 1];
        }
        else
        {
            return levelXPs[level - 1];
        }
    }

    public int GetMaximumLevel()
    {
        // With 11 thresholds, this is 12.
        return levelXPs.Count + 1;
    }

    public int GetMaximumXP()
    {
        // XP still accumulates past this value, but the level stays at the maximum.
        return levelXPs[levelXPs.Count - 1];
    }
}
