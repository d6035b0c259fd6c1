/*
 * Switches between the main menu, searching, game and finish panels in response to GameManager's
 * static events, keeping exactly one of the four active. Start opens the menu and subscribes, and
 * OnDestroy unsubscribes. A search request runs SearchingPanel, whose callback starts the race.
 * When a race finishes, the user's score appears on the finish panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [SerializeField] private Text scoreText;
    public MainMenuPanel mainMenuPanel;
    public SearchingPanel searchingPanel;
    public InGamePanel gamePanel;
    public FinishPanel finishPanel;

    // Start is called before the first frame update
    void Start()
    {
        OpenStartPanel();
        GameManager.GameStartedEvent += OnGameStarted;
        GameManager.GameFinishedEvent += OnGameFinished;
        GameManager.StartSearchingEvent += OnStartSearching;
    }
    public void GoToMainMenu()
    {
        OpenStartPanel();
    }

    private void OnStartSearching()
    {
        mainMenuPanel.gameObject.SetActive(false);
        searchingPanel.gameObject.SetActive(true);

        // The callback runs after every slot is filled. The game panel opens at once and is opened
        // again when the countdown ends.
        searchingPanel.StartForSearching(() =>
        {
            GameManager.instance.StartGame();
            OpenGamePanel();
        });
    }

    private void OnGameFinished(GameManager.GameMode gameMode, int userScore)
    {
        scoreText.text = userScore.ToString();
        // The panel is activated before it is updated.
        OpenFinishPanel();
        finishPanel.UpdateFinishPanel(gameMode, userScore);
    }

    private void OnGameStarted(Level currentLevel)
    {
        OpenGamePanel();
    }

    private void OpenStartPanel()
    {
        mainMenuPanel.gameObject.SetActive(true);
        gamePanel.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(false);
        searchingPanel.gameObject.SetActive(false);
    }

    private void OpenGamePanel()
    {
        mainMenuPanel.gameObject.SetActive(false);
        gamePanel.gameObject.SetActive(true);
        finishPanel.gameObject.SetActive(false);
        searchingPanel.gameObject.SetActive(false);
    }

    private void OpenFinishPanel()
    {
        mainMenuPanel.gameObject.SetActive(false);
        gamePanel.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(true);
        searchingPanel.gameObject.SetActive(false);
    }

    public void ShowNewMapPopup()
    {
        mainMenuPanel.popupPanel.SetActive(true);
    }

    private void OnDestroy()
    {
        GameManager.GameStartedEvent -= OnGameStarted;
        GameManager.GameFinishedEvent -= OnGameFinished;
        GameManager.StartSearchingEvent -= OnStartSearching;
    }
}
