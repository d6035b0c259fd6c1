/*
 * Pairs a league's icon with its name for display in MainMenuPanel.
 */
using UnityEngine;

[System.Serializable]
public class LeagueInfo
{
    public Sprite leagueIcon;
    public string leagueName;
}
