/*
 * Plays a matchmaking screen. On enable it sets the title and a random tip for the current game
 * mode, and StartForSearching fills the player slots one by one before calling back. Slot 0 takes
 * the local player's name, icon and color from MainMenuPanel. The coroutine fills the other slots
 * after short random waits, using random names and distinct opponent colors and advancing the
 * loading bar each time. Each filled slot also configures its linked Controller, so the race's
 * opponents carry these names and colors.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SearchingPanel : MonoBehaviour
{
    public List<SearchingPlayer> players;
    public TextMeshProUGUI tipText;
    public Image loadingBar;
    public TextMeshProUGUI titleText;


    /// <summary>
    /// Tips are picked at random on enable. Random.Range with ints excludes its upper bound, so
    /// every entry can come up.
    /// </summary>
    List<string> tipsForBattleRoyaleMode = new List<string> { "The last one is eliminated" , "The last one is eliminated" };
    List<string> tipsForFixedLapMode = new List<string> { "gla gla gla", "hla hla hla" };

    string battleRoyaleTitle = "BATTLE ROYALE\nMODE";
    string fixedLapTitle = "LAP MODE";

    System.Action searchFinished;
    /// <summary>
    /// Pool of opponent display names. Draws are made with replacement, so two opponents can share
    /// a name.
    /// </summary>
    string[] names = new string[] {"Des", "Troy", "Er", "Lol12", "KamToMe", "OMG", "Trelele", "Porvi", "Korti", "Posssssssss1", "20PR12PS", "qweasd", "Qryua", "llllls", "Kalsdm", "plaplanla", "AaAaaaAAa", "vverlo", "PPPR", "Asdasccccc", "10skasdm", "canyourise",
    "vertigo", "supertap", "dontgothere", "liker", "lover", "suicideking23", "_LOLbehind", "Chris", "lolly", "2056", "rase", "folloutt2090", "reachthegate", "authentic", "swallow_black", "johnsnow", "khalesi", "open the gates", "run you fools",
        "follow me", "don’t push me", "can you push me", "MeH", "Jack-Johnson", "Dokimatobs", "Yurie_Komachow_201", "1984", "56aBnoKar", "SevillaKing", "RealMoscow", "Rofroot", "no problem", "fishenmock", "Poor_Follower", "isoco",
    "come with me", "HaHaHa!", "Join me", "Diceralkow", "M_epitar", "Moon_Sky", "PeopleOff", "Kill meeeee", "come onnnnnnn…", "see what you see", "oMg_clash", "1826_sogood", "Looper_king", "favorite", "iceCream", "LipStick", "Jully",
    "Jane28", "GirlsPower", "JohnyBoy", "Rose_00", "Lost :)", "Look at the _Mirror", "Sooooo Goood"};

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.battleRoyale)
        {
            titleText.text = battleRoyaleTitle;
            tipText.text = tipsForBattleRoyaleMode[UnityEngine.Random.Range(0, tipsForBattleRoyaleMode.Count)];
        }
        else
        {
            titleText.text = fixedLapTitle;
            tipText.text = tipsForFixedLapMode[UnityEngine.Random.Range(0, tipsForFixedLapMode.Count)];
        }
    }

    public void StartForSearching(System.Action callback)
    {
        foreach (var player in players)
        {
            player.ResetImage();
        }

        // The callback is stored before the coroutine starts, because the coroutine invokes it at
        // the end.
        searchFinished = callback;
        SetLocalPlayer();
        StartCoroutine(SetOtherPlayers());
    }

    IEnumerator FakeSearching()
    {
        yield return new WaitForSeconds(2f);
        if (searchFinished != null)
            searchFinished();
    }

    private void SetLocalPlayer()
    {
        string name = MainMenuPanel.instance.GetUserName();
        Sprite icon = MainMenuPanel.instance.GetUserIcon();
        Color color = MainMenuPanel.instance.GetUserColor();
        players[0].SetPlayer(name, icon, color);
        loadingBar.fillAmount = (0.2f);
    }

    private IEnumerator SetOtherPlayers()
    {
        List<Color> randomColors = MainMenuPanel.instance.GetRandomColors();
        // randomColors must hold at least players.Count - 1 entries. Slot i takes entry i - 1, so
        // no two opponents share a color.
        for (int i = 1; i < players.Count; i++)
        {
            float randomWait = UnityEngine.Random.Range(0.3f, 0.5f);
            yield return new WaitForSeconds(randomWait);
            string userName = GetRandomName();
            Color userColor = randomColors[i - 1];
            Sprite userIcon = MainMenuPanel.instance.GetColorSprite(userColor);
            players[i].SetPlayer(userName, userIcon, userColor);
            // The bar assumes five slots: the local player sets it to 0.2, and slot 4 gives 5/5 =
            // 1.
            loadingBar.fillAmount = ((i + 1) / 5f);
        }
        // One more second passes before the callback, which UIManager uses to start the race.
        yield return new WaitForSeconds(1f);
        if (searchFinished != null)
            searchFinished();
    }

    private string GetRandomName()
    {
        int randomIndex = Random.Range(0, names.Length);
        return names[randomIndex];
    }
}
