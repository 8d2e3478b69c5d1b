using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Runs the end of a level once when the EndLevel scene starts (score sum, stats, leaderboard,
/// achievements, saves), then shows its displays one after the other.
/// </summary>
public class EndLevelManager : MonoBehaviour
{
	public static EndLevelManager instance;

	// Shown in this order; the buttons of each display move to the next or back.
	public EndLevelDisplay[] displays;

	public SummaryDisplay summary;

	[HideInInspector]
	public bool buttonsCanBePressed = true;

	[HideInInspector]
	public bool adIsAvailable;

	private static readonly string[] areas = { "Desert", "Forest", "Mountains", "Plains" };

	private int current;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		ScoreManager score = ScoreManager.Instance;
		score.TallyLevelScore();
		if (!score.playerDied)
		{
			// Four levels make an area; clearing the fourth completes it.
			if (score.LevelsCompleted % 4 == 0)
			{
				AchievementsAndLeaderboardPlugin.AddAchievementToBatch("Completed_" + areas[(score.LevelsCompleted - 1) % 16 / 4], 100f);
			}
			if (score.enemiesShot == 0)
			{
				AchievementsAndLeaderboardPlugin.AddAchievementToBatch("Pacifist", 100f);
			}
		}
		PermanentStatTracker.EndLevel(score.playerDied);
		AchievementsAndLeaderboardPlugin.ReportScore(score.Difficulty, score.GameScore);
		score.Save();
		ItemsInventory.instance.Save(score.gameOver);
		this.adIsAvailable = Advertisement.IsReady();
		foreach (EndLevelDisplay display in this.displays)
		{
			display.HideElements();
		}
		this.Show(0);
	}

	/// <summary>
	/// The summary's ad button: a finished ad grants its reward, shown on the summary.
	/// </summary>
	public void WatchAd()
	{
		if (!this.buttonsCanBePressed)
		{
			return;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = delegate(ShowResult result)
		{
			this.adIsAvailable = Advertisement.IsReady();
			this.summary.adBtn.SetActive(this.adIsAvailable);
			if (result == ShowResult.Finished)
			{
				this.summary.DisplayAdRewardDetail(AdRewardsManager.GrantReward());
			}
		};
		Advertisement.Show(options);
	}

	public void NextDisplay()
	{
		this.Show(this.current + 1);
	}

	public void PreviousDisplay()
	{
		this.Show(this.current - 1);
	}

	private void Show(int index)
	{
		if (!this.buttonsCanBePressed || index < 0 || index >= this.displays.Length)
		{
			return;
		}
		this.displays[this.current].HideElements();
		this.current = index;
		this.displays[index].LoadElements();
		this.displays[index].DisplayElements();
	}
}
