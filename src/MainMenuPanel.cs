/*
 * Drives the main menu. Each time it opens, it shows XP progress and the league from XpManager. It
 * lets the user step through character colors and edit a nickname, and it serves these choices to
 * SearchingPanel. GetRandomColors returns every color except the user's, shuffled, so opponents
 * drawn from it never repeat or match the user. Start sets the static instance, selects the first
 * color and loads the saved nickname.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class MainMenuPanel : MonoBehaviour
{
    public TextMeshProUGUI xpBarText;
    public TextMeshProUGUI leagueNameText;
    public Image xpBarFillImage;
    public Image leagueIcon;
    public Image characterIcon;
    public List<ColorData> colors = new List<ColorData>();

    private ColorData currentColor;

    public TMP_InputField nameInput;

    public GameObject popupPanel;

    // Start is called before the first frame update
    public static MainMenuPanel instance;
    void Start()
    {
        instance = this;

        // The colors list must hold at least one entry.
        currentColor = colors[0];
        UpdateColor();

        nameInput.text = PlayerPrefs.GetString("nickname", "Player1");
    }

    private void OnEnable()
    {
        UpdateXPBar();
        UpdateLeagueIcon();

        if (GameManager.instance.showMapPopup)
        {
            popupPanel.SetActive(true);
            GameManager.instance.showMapPopup = false;
        }
    }

    public void UpdateXPBar()
    {
        int currentXP = XpManager.instance.CurrentXP;
        int currentLevel = XpManager.instance.GetCurrentLevel();
        int xpForNextLevel = XpManager.instance.GetXPForNextLevel();
        int xpForCurrentLevel = XpManager.instance.GetXPForCurrentLevel();
        Debug.Log("current level: " + currentLevel);
        // Progress is measured within the current level: 150 XP with thresholds of 100 and 200
        // shows 50/100 and fills half the bar.
        xpBarText.text = (currentXP - xpForCurrentLevel) + "/" + (xpForNextLevel - xpForCurrentLevel);
        xpBarFillImage.fillAmount = (float)(currentXP - xpForCurrentLevel) / (xpForNextLevel - xpForCurrentLevel);
    }

    public void UpdateLeagueIcon()
    {
        LeagueInfo leagueInfo = XpManager.instance.GetCurrentLeagueInfo();
        leagueNameText.text = leagueInfo.leagueName;
        leagueIcon.sprite = leagueInfo.leagueIcon;
    }

    public void SelectColor(int nextIndex)
    {
        int currentIndex = colors.IndexOf(currentColor);
        currentIndex += nextIndex;
        // C# % keeps the sign, so stepping -1 from index 0 gives -1, which is then moved to the
        // last color. Stepping +1 from the last color wraps to 0.
        currentIndex %= colors.Count;
        if (currentIndex < 0)
            currentIndex = colors.Count - 1;

        currentColor = colors[currentIndex];
        UpdateColor();
    }

    
    private void UpdateColor()
    {
        characterIcon.sprite = currentColor.image;
    }

    public Color GetUserColor()
    {
        return currentColor.color;
    }

    public string GetUserName()
    {
        return nameInput.text;
    }

    public Sprite GetUserIcon()
    {
        return currentColor.image;
    }

    public Sprite GetColorSprite(Color color)
    {
        // Matches by exact color against the list entries.
        return colors.Find(c => c.color == color).image;
    }

    public List<Color> GetRandomColors()
    {
        List<Color> randomColors = new List<Color>();

        for (int i = 0; i < colors.Count; i++)
        {
            if (colors[i].color != GetUserColor())
                randomColors.Add(colors[i].color);
        }

        randomColors = ShuffleList(randomColors);

        return randomColors;
    }

    /// <summary>
    /// Each round takes a random remaining element and removes it, so the input list ends empty and
    /// each element appears exactly once in the result.
    /// </summary>
    private List<E> ShuffleList<E>(List<E> inputList)
    {
        List<E> randomList = new List<E>();

        System.Random r = new System.Random();
        int randomIndex = 0;
        while (inputList.Count > 0)
        {
            randomIndex = r.Next(0, inputList.Count); //Choose a random object in the list
            randomList.Add(inputList[randomIndex]); //add it to the new, random list
            inputList.RemoveAt(randomIndex); //remove to avoid duplicates
        }

        return randomList; //return the new random list
    }
}

[System.Serializable]
public class ColorData
{
    public Sprite image;
    public Color color;
}
