/*
 * Runs one race from level setup to result. Start collects every Controller in the scene, builds a
 * level and subscribes to lap completions. StartGame then re-themes, rebuilds the level and runs a
 * countdown before raising GameStartedEvent. Each lap completion is routed by gameMode to either a
 * battle-royale elimination check or a fixed-lap finish check, and either check can raise
 * GameFinishedEvent with the user's placing. Both paths share the players and finishedPlayers
 * lists. The map arrows move currentLevelIndex, which CreateLevel reads only when the custom-map
 * setting is on.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

public class GameManager : MonoBehaviour
{
    public enum GameMode { battleRoyale, fixedLap }
    public GameMode gameMode;
    /// <summary>
    /// Laps a racer must reach in fixedLap mode. FixedLapFinish compares with ==, so only the
    /// completion that equals this count counts as finishing.
    /// </summary>
    [SerializeField] private int lapCount;

    [SerializeField] private List<Level> levels = new List<Level>();
    private Level currentLevel;
    /// <summary>
    /// Map picked with GoToNextMap and GoToPreviousMap, always kept between 0 and levels.Count - 1.
    /// </summary>
    private int currentLevelIndex;
    
    private List<Controller> players = new List<Controller>();
    /// <summary>
    /// Racers recorded as finished or eliminated. StartGame clears this list, and
    /// GetFinishedPlayers hands it out by reference.
    /// </summary>
    private List<Controller> finishedPlayers = new List<Controller>();

    public static System.Action StartSearchingEvent;
    public static System.Action<Level> GameStartedEvent;
    public static System.Action<GameMode, int> GameFinishedEvent;

    public Image countDownImage;
    public Sprite count3;
    public Sprite count2;
    public Sprite count1;
    public Sprite countGO;

    /// <summary>
    /// MainMenuPanel reads this flag when it opens and clears it, so the map popup appears once
    /// each time the flag is set.
    /// </summary>
    public bool showMapPopup;
    public int currentMapIndex;

    public static GameManager instance;

    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Players must be collected before CreateLevel, because CreateLevel moves each of them to
        // the start position.
        players = FindObjectsOfType<Controller>().ToList();
        CreateLevel();
        Controller.LapFinishedEvent += OnPlayerFinished;
        currentLevelIndex = 0;
        mapID.text = "Map 0";
    }

    private void OnDestroy()
    {
        // The static event outlives this object, as UIManager's do.
        Controller.LapFinishedEvent -= OnPlayerFinished;
    }

    private void OnPlayerFinished(Controller player)
    {
        switch (gameMode)
        {
            case GameMode.battleRoyale:
                BattleRoyaleFinish(player);
                break;
            case GameMode.fixedLap:
                FixedLapFinish(player);
                break;
            default:
                break;
        }
    }

    private void FixedLapFinish(Controller collisionPlayer)
    {
        if(collisionPlayer.GetLapCount() == lapCount)
            finishedPlayers.Add(collisionPlayer);

        if (collisionPlayer.isAIPlayer == false && collisionPlayer.GetLapCount() == lapCount)
        {
            // The user's place is one more than the number of AI racers already on the final lap
            // count, so with two of them there the user scores 1 + 2 = 3.
            int aiCount = players.FindAll(p => p.isAIPlayer == true && p.GetLapCount() == lapCount).Count;
            int userScore = aiCount + 1;
            print(gameMode + " " + userScore);
            GameFinishedEvent(gameMode, userScore);
            if (TimerTalbelix.instance != null)
                TimerTalbelix.instance.EndTimer();
        }
    }

    private void BattleRoyaleFinish(Controller collisionPlayer)
    {
        int playerLapCount = collisionPlayer.GetLapCount();
        //if elimination of all competitors is complete
        List<Controller> otherPlayers = players.FindAll(p => p != collisionPlayer && p.IsPlayerAlive() == true && p.GetLapCount() < playerLapCount);
        if (otherPlayers.Count != 1)
            return;
        Controller deadPlayer = otherPlayers[0];
        deadPlayer.Die();
        finishedPlayers.Add(deadPlayer);
        int alivePlayerCount = players.FindAll(p => p.IsPlayerAlive() == true).Count;
        if (deadPlayer.isAIPlayer == false)
        {
            // An eliminated user places behind every survivor, so with two racers still alive the
            // score is 3.
            int userScore = alivePlayerCount + 1;
            print(gameMode + " " + userScore);
            GameFinishedEvent(gameMode, userScore);
        }
        else
        { //check if all opponents are dead or not
            // The user wins with a score of 1 only when the user caused the last AI elimination
            // and is the sole survivor.
            if (collisionPlayer.isAIPlayer == false && alivePlayerCount == 1)
            {
                int userScore = 1;
                print(gameMode + " " + userScore);
                finishedPlayers.Add(collisionPlayer);
                GameFinishedEvent(gameMode, userScore);
            }
        }
    }

    private void CreateLevel()
    {
        // The old level is destroyed first, so only one level instance exists at a time.
        if (currentLevel)
            Destroy(currentLevel.gameObject);

        int userLevel = XpManager.instance.GetCurrentLevel();

        // With the custom-map setting on, the map chosen in the menu is used. Otherwise user
        // levels 1 to 7 map to indexes 0 to 6, and later levels pick a random index from 3 up to
        // levels.Count - 1, because the int overload of Range excludes its upper bound.
        if (SettingsManager.instance != null && SettingsManager.instance.useCustomMap)
        {
            currentMapIndex = currentLevelIndex;
            currentLevel = Instantiate(levels[currentLevelIndex]);
        }
        else if (userLevel <= 7)
        {
            currentMapIndex = XpManager.instance.GetCurrentLevel() - 1;
            currentLevel = Instantiate(levels[XpManager.instance.GetCurrentLevel() - 1]);
        }
        else             
        {
            currentMapIndex = UnityEngine.Random.Range(3, levels.Count);
            currentLevel = Instantiate(levels[currentMapIndex]);
        }

            // Every player gets the same start point.
            foreach (Controller player in players)
        {
            var pos = currentLevel.GetStartPosition();
            player.transform.position = pos;
        }
    }

    public int GetLivePlayerCount()
    {
        return players.FindAll(p => p.IsPlayerAlive() == true).Count;
    }

    public void StartSearching()
    {
        if (StartSearchingEvent != null)
            StartSearchingEvent();
    }

    public void StartGame()
    {
        // The theme advances each race unless the custom-theme setting is on; a missing
        // SettingsManager counts as off.
        if (SettingsManager.instance == null || !SettingsManager.instance.useCustomTheme)
        {
            ThemeManager.instance.ChangeTheme();
        }

        finishedPlayers.Clear();
        CreateLevel();
        // The countdown shows 3, 2 and 1 for a second each and GO for half a second, so
        // GameStartedEvent fires 3.5 seconds after StartGame.
        StartCoroutine(nameof(CountdownToStart));
    }

    IEnumerator CountdownToStart()
    {
        countDownImage.gameObject.SetActive(true);
        countDownImage.sprite = count3;
        yield return new WaitForSeconds(1f);
        countDownImage.sprite = count2;
        yield return new WaitForSeconds(1f);
        countDownImage.sprite = count1;
        yield return new WaitForSeconds(1f);
        countDownImage.sprite = countGO;
        yield return new WaitForSeconds(.5f);
        countDownImage.gameObject.SetActive(false);

        // Listeners such as UIManager learn of the start only here, after the countdown image is
        // hidden.
        GameStartedEvent(currentLevel);

        if (TimerTalbelix.instance != null)
            TimerTalbelix.instance.StartTimer();
    }

    public List<Controller> GetFinishedPlayers()
    {
        // Returns the live list, so any change a caller makes also changes this manager's record.
        return finishedPlayers;
    }

    public void ChangeScene(int levelIndex)
    {
        SceneManager.LoadScene(levelIndex);
    }

    public GameMode GetCurrentGameMode()
    {
        return gameMode;
    }

    public TextMeshProUGUI mapID;

    public void GoToNextMap()
    {
        if (currentLevelIndex >= levels.Count - 1)
            return;

        currentLevelIndex++;
        // The index never leaves 0 to levels.Count - 1 here, so the label always shows the index
        // itself.
        mapID.text = "Map " + currentLevelIndex % levels.Count;

    }

    public void GoToPreviousMap()
    {
        if (currentLevelIndex == 0)
            return;

        currentLevelIndex--;
        mapID.text = "Map " + currentLevelIndex % levels.Count;
    }

    public void SavePlayerName(string name)
    {
        // MainMenuPanel reads the same key and falls back to Player1 when it is absent.
        PlayerPrefs.SetString("nickname", name);
    }
}
