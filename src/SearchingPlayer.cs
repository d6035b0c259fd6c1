/*
 * One matchmaking slot. SetPlayer shows a name and icon and passes the color and name to the
 * linked Controller, while ResetImage clears only the displayed name and icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SearchingPlayer : MonoBehaviour
{
    public TextMeshProUGUI playerName;
    public Image playerIcon;
    public Controller playerMotor;

    public void SetPlayer(string pName, Sprite icon, Color color)
    {
        playerName.text = pName;
        playerIcon.sprite = icon;
        playerMotor.SetPlayer(color, pName);
    }

    public void ResetImage()
    {
        playerIcon.sprite = null;
        playerName.text = string.Empty;
    }
}
