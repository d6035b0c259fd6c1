using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the finished racers best rank first with the XP of each rank, and adds the user's XP.
/// </summary>
public class FinishPanel : MonoBehaviour
{
    public List<LeaderboardItem> items = new List<LeaderboardItem>();

    public void UpdateFinishPanel(GameManager.GameMode gameMode, int userScore)
    {
        List<Controller> finishedPlayers = GameManager.instance.GetFinishedPlayers();
        for (int i = 0; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(i < finishedPlayers.Count);
            if (i >= finishedPlayers.Count)
                continue;

            // Lap mode lists racers in finishing order; battle royale in knock-out order with the
            // user last, so it is read backwards from the user's place.
            Controller player = finishedPlayers[i];
            int rank = i + 1;
            if (gameMode == GameManager.GameMode.battleRoyale)
            {
                player = finishedPlayers[finishedPlayers.Count - 1 - i];
                rank = userScore + i;
            }
            items[i].SetItem(rank, player.GetPlayerName(), !player.isAIPlayer, XpManager.instance.GetXPForRank(rank));
        }

        int levelBefore = XpManager.instance.GetCurrentLevel();
        XpManager.instance.RaceFinished(userScore);
        if (XpManager.instance.GetCurrentLevel() > levelBefore)
            GameManager.instance.showMapPopup = true;
    }
}
