/*
 * Holds one run of the game in a singleton made on first use of Instance. StartNewGame sets up a
 * run, and ResetScores clears the per-level counters and starts the level clock. Gameplay code
 * raises those public counters, and TallyLevelScore turns them into bonuses, penalties and a level
 * score, which it adds to GameScore and totalLoot. Save writes the run-wide fields, plus
 * playerDied, through BinaryFormatter to a file under Application.persistentDataPath, and Load
 * copies them back. The other per-level counters and the level clock are therefore not kept
 * between sessions.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The record that Save writes and Load reads; a field added here persists only if both methods
/// copy it.
/// </summary>
[System.Serializable]
class ScoreManagerData
{
    public Difficulty difficulty;
    public int levelsCompleted;
    public int lives;
    public int livesBought;
    public int levelStreak;
    public float totalLoot;
    public float gameScore;
    public bool inTheStore;
    public bool playerDied;
}

/// <summary>
/// The run in progress: difficulty, lives, loot and score, the counters of the level being played
/// and the end-of-level sum.
/// </summary>
public class ScoreManager
{
    const int STARTING_LIVES = 3;
    /// <summary>
    /// TallyLevelScore indexes this with (int)Difficulty, so a Difficulty whose integer value lies
    /// outside 0 to 3 throws IndexOutOfRangeException there.
    /// </summary>
    static readonly float[] DIFFICULTY_MULTIPLIERS = { 1f, 1.5f, 2f, 3f };

    static readonly Bonus ROBBED_ALL = new Bonus("Thorough", 500, "Robbed every passenger on the train.");
    static readonly Bonus ROBBED_FEW = new Bonus("Lazy", -250, "Robbed fewer than half the passengers.");
    static readonly Bonus SHOT_ALL = new Bonus("Exterminator", 500, "Shot every varmint on the train.");
    static readonly Bonus SHOT_FEW = new Bonus("Yellow Belly", -250, "Shot fewer than half the varmints.");
    static readonly Bonus GOOD_AIM = new Bonus("Sharpshooter", 500, "Hit with three of every four shots.");
    static readonly Bonus BAD_AIM = new Bonus("Trigger Happy", -250, "Missed more than half your shots.");
    static readonly Bonus FAST = new Bonus("Speedy", 500, "Robbed the train within its par time.");
    static readonly Bonus SLOW = new Bonus("Slowpoke", -250, "Took more than twice the par time.");
    static readonly Bonus DIED = new Bonus("Kicked the Bucket", -1000, "Lost a life on this train.");

    static ScoreManager instance;
    public static ScoreManager Instance
    {
        get
        {
            // Created on first access and never replaced, so its state lasts for the whole
            // process; StartNewGame or Load is what sets up a run.
            if (instance == null)
                instance = new ScoreManager();
            return instance;
        }
    }

    public Difficulty Difficulty { get; private set; }
    public int LevelsCompleted { get; private set; }
    public int Lives { get; private set; }
    public float GameScore { get; private set; }
    public int livesBought;
    public float totalLoot;
    /// <summary>
    /// When true, Save deletes the save file instead of writing it.
    /// </summary>
    public bool gameOver;
    public bool inTheStore;

    // Counters of the level being played, cleared by ResetScores
    public float lootScored;
    public int enemiesShot;
    public int shotsFired;
    public int shotsHit;
    public int peopleRobbed;
    /// <summary>
    /// When a level has no enemies (or no civilians), the matching "all" bonus cannot be earned and
    /// the "few" test (0 &lt; 0) fails, so neither applies.
    /// </summary>
    public int numberOfEnemies;
    public int numberOfCivs;
    /// <summary>
    /// Par time in seconds, compared with the time since ResetScores; left at 0, FAST needs no time
    /// to have passed and SLOW follows as soon as any has.
    /// </summary>
    public float levelClearTime;
    public bool playerDied;

    public Dictionary<string, string> Scores = new Dictionary<string, string>();
    public List<Bonus> Bonuses = new List<Bonus>();
    public List<Bonus> Penalties = new List<Bonus>();

    int levelStreak;
    float levelStartTime;

    string SavePath { get { return Application.persistentDataPath + "/ScoreManagerData.dat"; } }

    public void StartNewGame(Difficulty difficulty)
    {
        Difficulty = difficulty;
        LevelsCompleted = 0;
        Lives = STARTING_LIVES;
        livesBought = 0;
        levelStreak = 0;
        totalLoot = 0;
        GameScore = 0;
        gameOver = false;
        inTheStore = false;
        AdRewardsManager.ClearReward();
        ResetScores();
    }

    public void AddLives(int amount)
    {
        // No bounds: a negative amount subtracts, and Lives can go below zero.
        Lives += amount;
    }

    /// <summary>
    /// Called as a level is about to start (loading screen, end of the tutorial).
    /// </summary>
    public void ResetScores()
    {
        lootScored = 0;
        enemiesShot = 0;
        shotsFired = 0;
        shotsHit = 0;
        peopleRobbed = 0;
        numberOfEnemies = 0;
        numberOfCivs = 0;
        levelClearTime = 0;
        playerDied = false;
        Scores.Clear();
        Bonuses.Clear();
        Penalties.Clear();
        // Time.time is scaled game time, so time spent with Time.timeScale at 0 does not count
        // against the par time.
        levelStartTime = Time.time;
    }

    /// <summary>
    /// The end-of-level sum, run once on the EndLevel scene: the loot scored plus bonuses and
    /// penalties, times the streak and difficulty multipliers, goes into GameScore; the loot is
    /// banked for the store.
    /// </summary>
    public void TallyLevelScore()
    {
        // Only the lists are reset here; a second call would still add again to GameScore,
        // totalLoot, levelStreak and LevelsCompleted.
        Bonuses.Clear();
        Penalties.Clear();
        // With 10 civilians, robbing 10 earns ROBBED_ALL, 4 gives ROBBED_FEW (8 < 10), and 5 gives
        // neither (10 < 10 is false); the enemy line works the same way.
        Judge(numberOfCivs > 0 && peopleRobbed >= numberOfCivs, peopleRobbed * 2 < numberOfCivs, ROBBED_ALL, ROBBED_FEW);
        Judge(numberOfEnemies > 0 && enemiesShot >= numberOfEnemies, enemiesShot * 2 < numberOfEnemies, SHOT_ALL, SHOT_FEW);
        // Integer form of "three in four": 8 shots with 6 hits gives 24 >= 24 and GOOD_AIM, 3 hits
        // gives 6 < 8 and BAD_AIM, and no shots gives neither.
        Judge(shotsFired > 0 && shotsHit * 4 >= shotsFired * 3, shotsHit * 2 < shotsFired, GOOD_AIM, BAD_AIM);
        if (playerDied)
        {
            Penalties.Add(DIED);
            // A death breaks the streak and the level is not counted in LevelsCompleted, though
            // its loot is still banked below.
            levelStreak = 0;
        }
        else
        {
            // Time is judged only for a train that was cleared, from ResetScores (the loading
            // screen just before the level).
            float timeTaken = Time.time - levelStartTime;
            Judge(timeTaken <= levelClearTime, timeTaken > levelClearTime * 2, FAST, SLOW);
            levelStreak++;
            LevelsCompleted++;
        }

        int bonusScore = 0, penaltyScore = 0;
        foreach (Bonus b in Bonuses) bonusScore += b.pointValue;
        foreach (Bonus p in Penalties) penaltyScore += p.pointValue;
        // Streak 1 gives x1.0 and streak 3 gives x1.2; after a death the streak is 0 and Max keeps
        // the multiplier at 1.0.
        float streakMultiplier = 1f + 0.1f * Mathf.Max(0, levelStreak - 1);
        float difficultyMultiplier = DIFFICULTY_MULTIPLIERS[(int)Difficulty];
        // Loot 1000, two 500 bonuses and a -250 penalty, streak 3 and difficulty index 1 give 1750
        // × 1.2 × 1.5 = 3150; a negative sum is clamped to 0, so a level never lowers GameScore.
        float levelScore = Mathf.Max(0, (lootScored + bonusScore + penaltyScore) * streakMultiplier * difficultyMultiplier);

        GameScore += levelScore;
        // The raw loot, before any multiplier, is what gets banked.
        totalLoot += lootScored;

        Scores["baseScore"] = Format(lootScored);
        Scores["bonusScore"] = Format(bonusScore);
        Scores["penaltyScore"] = Format(penaltyScore);
        Scores["streakMultiplier"] = "x" + streakMultiplier.ToString("0.0");
        Scores["difficultyMultiplier"] = "x" + difficultyMultiplier.ToString("0.0");
        Scores["levelScore"] = Format(levelScore);
    }

    /// <summary>
    /// A bonus takes precedence over its penalty; when neither test holds, nothing is added.
    /// </summary>
    void Judge(bool earned, bool penalised, Bonus bonus, Bonus penalty)
    {
        if (earned)
            Bonuses.Add(bonus);
        else if (penalised)
            Penalties.Add(penalty);
    }

    /// <summary>
    /// Values between -1 and 1 exclusive print as "0"; others are rounded to whole units with the
    /// current culture's group separator, so 1250.6 gives "1,251" under an English culture.
    /// </summary>
    static string Format(float value)
    {
        // Thousands separators without a padding zero
        return ((int)value == 0) ? "0" : value.ToString("#,0");
    }

    /// <summary>
    /// After a game over the save is removed, so the main menu offers only a new game.
    /// </summary>
    public void Save()
    {
        if (gameOver)
        {
            // File.Delete does not throw when the file is absent.
            File.Delete(SavePath);
            return;
        }
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any earlier save.
        FileStream file = File.Create(SavePath);
        ScoreManagerData data = new ScoreManagerData();
        data.difficulty = Difficulty;
        data.levelsCompleted = LevelsCompleted;
        data.lives = Lives;
        data.livesBought = livesBought;
        data.levelStreak = levelStreak;
        data.totalLoot = totalLoot;
        data.gameScore = GameScore;
        data.inTheStore = inTheStore;
        data.playerDied = playerDied;
        bf.Serialize(file, data);
        file.Close();
    }

    /// <summary>
    /// A new game keeps what StartNewGame set; otherwise the saved run is read back.
    /// </summary>
    public void Load(bool isNewGame)
    {
        // A new game or a missing save leaves every field as it is.
        if (isNewGame || !File.Exists(SavePath))
            return;
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(SavePath, FileMode.Open);
        ScoreManagerData data;
        try
        {
            data = (ScoreManagerData)bf.Deserialize(file);
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            // On an unreadable file the error is logged and nothing is copied, so the current
            // state stands; the finally block still closes the stream.
            return;
        }
        finally
        {
            file.Close();
        }

        Difficulty = data.difficulty;
        LevelsCompleted = data.levelsCompleted;
        Lives = data.lives;
        livesBought = data.livesBought;
        levelStreak = data.levelStreak;
        totalLoot = data.totalLoot;
        GameScore = data.gameScore;
        inTheStore = data.inTheStore;
        playerDied = data.playerDied;
        // A save file exists only when gameOver was false at Save, so a loaded run is never over.
        gameOver = false;
    }
}
