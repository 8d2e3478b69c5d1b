/*
 * Runs the main menu. At start it hides every button, initializes the ad, purchase, outfit and
 * stat managers, and signs in to Google Play Games. The buttons are revealed after an intro
 * animation. Whether a save file exists decides between a single new-game button and separate new
 * and load buttons. Starting or loading a game loads score and inventory data before choosing a
 * scene. The new-game, options and stats panels slide out before a shared delayed coroutine hides
 * their backgrounds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject newGameButton;
    public GameObject newButton;
    public GameObject loadButton;
    public GameObject optionsButton;

    public GameObject[] otherbuttons;
    public GameObject newGameBG;
    public GameObject optionsBG;
    public GameObject statsBG;

    public Animator rob;
    public Animator title;
    public Animator newGamePanel;
    public Animator optionsPanel;
    public Animator statsPanel;

    bool newGameOnly;
    Animator optionsButtonAnimator;

    private void Start()
    {
        Application.targetFrameRate = 60;

        optionsButtonAnimator = optionsButton.GetComponent<Animator>();


        optionsButton.SetActive(false);
        newButton.SetActive(false);
        loadButton.SetActive(false);
        newGameButton.SetActive(false);

        foreach (GameObject tempButton in otherbuttons)
            tempButton.SetActive(false);

        // If ScoreManagerData.dat is missing from persistent data, there is no saved game, so only
        // the new-game button will be offered.
        newGameOnly = (!File.Exists(Application.persistentDataPath + "/ScoreManagerData.dat"));

        AdRewardsManager.Initialize();
        IAPManager.Initialize();
        OutfitManager.Initialize();

        PermanentStatTracker.Initialize();

        GooglePlayGames.PlayGamesPlatform.Activate();
        // Leaderboard and achievement reporting is switched on or off according to whether sign-in
        // succeeded.
        Social.localUser.Authenticate((bool success) =>
        {
            if (!success)
                AchievementsAndLeaderboardPlugin.DisableReporting();
            else
                AchievementsAndLeaderboardPlugin.EnableReporting();
        });

        StartCoroutine(SetupMenu(Options.instance.mainMenuHasAlreadyDisplayed));
    }

    /// <summary>
    /// The full intro (8 seconds of waits with slide animations) plays only the first time the menu
    /// is shown. The flag is set at once, so on a later return the robot and title pop in
    /// immediately.
    /// </summary>
    IEnumerator SetupMenu(bool returningToMainMenu)
    {
        if (!returningToMainMenu)
        {
            Options.instance.mainMenuHasAlreadyDisplayed = true;

            yield return new WaitForSeconds(2);

            rob.SetTrigger("Slide");

            yield return new WaitForSeconds(3);

            title.SetTrigger("Slide");

            yield return new WaitForSeconds(3);
        }
        else
        {
            rob.SetTrigger("Pop");
            title.SetTrigger("Pop");
        }

        if (newGameOnly)
            newGameButton.SetActive(true);
        else
        {
            newButton.SetActive(true);
            loadButton.SetActive(true);
        }

        optionsButton.SetActive(true);

        foreach (GameObject tempButton in otherbuttons)
            tempButton.SetActive(true);
    }

    public void StartNewGame(Difficulty difficulty)
    {
        ScoreManager.Instance.StartNewGame(difficulty);

        LoadData(true);

        SceneManager.LoadScene("CharIntros");
    }

    public void LoadGame()
    {
        LoadData(false);

        int levelsCompleted = ScoreManager.Instance.LevelsCompleted;
        string levelToLoad;

        if (ScoreManager.Instance.inTheStore)
            levelToLoad = "Store";
        else if (levelsCompleted != 3 && levelsCompleted != 7 && levelsCompleted != 11 && levelsCompleted < 16 && !ScoreManager.Instance.playerDied)
            levelToLoad = "CharIntros";
        else
            levelToLoad = "Loading";

        SceneManager.LoadScene(levelToLoad);
    }

    void LoadData(bool isNewGame)
    {
        // Ad reward data is loaded only when continuing a game. Score and inventory are loaded in
        // both cases, with isNewGame passed on.
        if (isNewGame)
        { }
        else
            AdRewardsManager.Load();

        ScoreManager.Instance.Load(isNewGame);
        ItemsInventory.instance.Load(isNewGame);
    }

    public void OpenNewGamePanel()
    {
        // With the tutorial flag set, the Loading scene is requested, but the rest of this method
        // still runs and activates the background.
        if (Options.instance.PlayTutorial)
            SceneManager.LoadScene("Loading");

        newGameBG.SetActive(true);
    }

    public void CloseNewGamePanel()
    {
        newGamePanel.SetTrigger("Slide");

        StartCoroutine(DeactivateBackground(newGameBG));
    }

    public void OpenOptionsPanel()
    {
        optionsButtonAnimator.SetTrigger("Rotate");

        optionsBG.SetActive(true);
    }

    public void CloseOptionsPanel()
    {
        optionsButtonAnimator.SetTrigger("Rotate");

        optionsPanel.SetTrigger("Slide");

        StartCoroutine(DeactivateBackground(optionsBG));
    }

    public void OpenStatsPanel()
    {
        statsBG.SetActive(true);
    }

    public void CloseStatsPanel()
    {
        statsPanel.SetTrigger("Slide");

        StartCoroutine(DeactivateBackground(statsBG));
    }

    /// <summary>
    /// The 0.6 second delay lets the panel's slide animation play before its background is turned
    /// off.
    /// </summary>
    IEnumerator DeactivateBackground(GameObject background)
    {
        yield return new WaitForSeconds(0.6f);

        background.SetActive(false);
    }

    public void ShowHighScores()
    {
        AchievementsAndLeaderboardPlugin.ShowLeaderboard(ScoreManager.Instance.Difficulty);
    }

    public void ShowAchievements()
    {
        AchievementsAndLeaderboardPlugin.ShowAchievements();
    }

}
