/*
 * Fills one leaderboard row with the rank followed by a dot, the player's name and the earned XP
 * with a leading plus, such as +120. The marker is shown only on the local player's row.
 */
using UnityEngine;
using TMPro;

public class LeaderboardItem : MonoBehaviour
{
    public TextMeshProUGUI rank;
    public TextMeshProUGUI playerName;
    public GameObject marker;
    public TextMeshProUGUI earnedXP;

    public void SetItem(int rank, string name, bool isMyPlayer, int xp)
    {
        this.rank.text = rank.ToString() + ".";
        playerName.text = name;

        marker.SetActive(isMyPlayer);
        earnedXP.text = "+" + xp.ToString();
    }
}
