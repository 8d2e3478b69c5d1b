/*
 * Connects the game to platform services and drives several menu and in-game screens. Score and
 * achievement reports go through Unity's Social API after sign-in, and a static flag that a failed
 * sign-in clears stops further reports. Purchases, rating prompts and sharing call static methods
 * on an Android Java class. The end-of-level displays read ScoreManager.Instance, and they share
 * EndLevelManager.instance.buttonsCanBePressed: opening a detail panel clears it, and closing the
 * panel sets it again, so other buttons stay inert while a panel is up. The loading screen, debug
 * menu, heart display and touch buttons work on their own, each driven by Unity's Start, Update or
 * coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Public entry points check the reporting flag and then call private methods that sign the player
/// in before touching the Social API. Achievement progress can be queued with AddAchievementToBatch
/// and sent later with ProcessBatch, or sent at once with ReportAchievementImmediately.
/// </summary>
public static class AchievementsAndLeaderboardPlugin
{
	/// <summary>
	/// Pending achievement progress keyed by the game's achievement name. Each key holds one value,
	/// and a later add for the same name replaces the earlier value.
	/// </summary>
	private static Dictionary<string, float> batch = new Dictionary<string, float>();

	/// <summary>
	/// Cleared by a failed sign-in and set by a successful one. While it is false, ReportScore,
	/// AddAchievementToBatch, ProcessBatch and ReportAchievementImmediately do nothing, and
	/// anything already queued stays in the batch.
	/// </summary>
	private static bool reportHighscoresAndAchievements = true;

	private static void authenticateUser(Action whenSignedIn)
	{
		// Authentication is asynchronous: what the caller reports or opens runs once the player is
		// signed in.
		if (Social.localUser.authenticated)
		{
			whenSignedIn();
		}
		else
		{
			Social.localUser.Authenticate(delegate(bool success)
			{
				if (!success)
				{
					// A failed sign-in turns off score and achievement reporting, and the callback
					// is dropped.
					DisableReporting();
				}
				else
				{
					// Reporting is turned back on before the callback runs, so a later sign-in
					// through ShowLeaderboard or ShowAchievements restores reporting that an
					// earlier failure turned off.
					EnableReporting();
					whenSignedIn();
				}
			});
		}
	}

	private static void _showLeaderboard(string LeaderboardID)
	{
		AchievementsAndLeaderboardPlugin.authenticateUser(delegate
		{
			Social.Active.ShowLeaderboardUI();
		});
	}

	private static void _reportScore(string difficulty, float score)
	{
		AchievementsAndLeaderboardPlugin.authenticateUser(delegate
		{
			Social.ReportScore((long)score, AchievementsAndLeaderboardPlugin.GetLeaderboardID(difficulty), delegate(bool success)
			{
				if (!success)
				{
					UnityEngine.Debug.Log("Failed to report score to leaderbaord: " + difficulty);
				}
			});
		});
	}

	private static void _showAchievements()
	{
		AchievementsAndLeaderboardPlugin.authenticateUser(delegate
		{
			Social.Active.ShowAchievementsUI();
		});
	}

	private static void _addAchievementToBatch(string achievementID, float steps)
	{
		// Values below 1 are taken as fractions and scaled to a percentage: 0.5 becomes 50, and
		// 0.99 becomes 99. A value of 1 or more is kept as it is, so 1 stays 1 and 75 stays 75.
		steps = ((!(steps < 1f)) ? steps : (steps * 100f));
		// A second add for the same achievement before ProcessBatch overwrites the first value and
		// does not add to it. Adding 30 and then 40 sends 40.
		if (AchievementsAndLeaderboardPlugin.batch.ContainsKey(achievementID))
		{
			AchievementsAndLeaderboardPlugin.batch[achievementID] = steps;
		}
		else
		{
			AchievementsAndLeaderboardPlugin.batch.Add(achievementID, steps);
		}
	}

	private static void _processBatch()
	{
		// Every entry goes through the immediate path, so each one waits for sign-in on its own.
		// The batch is cleared at once, without waiting for those reports to finish.
		foreach (KeyValuePair<string, float> keyValuePair in AchievementsAndLeaderboardPlugin.batch)
		{
			AchievementsAndLeaderboardPlugin._reportAchievementImmediately(keyValuePair.Key, keyValuePair.Value);
		}
		AchievementsAndLeaderboardPlugin.batch.Clear();
	}

	private static void _reportAchievementImmediately(string achievementID, float steps)
	{
		AchievementsAndLeaderboardPlugin.authenticateUser(delegate
		{
			// The achievement is first reported at 0 with no callback, and then at the real step
			// value. A failure is logged only for the second report.
			Social.ReportProgress(AchievementsAndLeaderboardPlugin.ConvertAchievementName(achievementID), 0.0, null);
			Social.ReportProgress(AchievementsAndLeaderboardPlugin.ConvertAchievementName(achievementID), (double)steps, delegate(bool success)
			{
				if (!success)
				{
					UnityEngine.Debug.Log("Failed to report achievement progress: " + achievementID);
				}
			});
		});
	}

	private static void _resetAchievements()
	{
		UnityEngine.Debug.Log("Resetting achievements on Android must be done manually via Google Play");
	}

	public static void DisableReporting()
	{
		AchievementsAndLeaderboardPlugin.reportHighscoresAndAchievements = false;
	}

	public static void EnableReporting()
	{
		AchievementsAndLeaderboardPlugin.reportHighscoresAndAchievements = true;
	}

	public static void StartGameCenterHelper()
	{
	}

	/// <summary>
	/// With no difficulty given, the Normal name is passed on.
	/// </summary>
	public static void ShowLeaderboard()
	{
		AchievementsAndLeaderboardPlugin._showLeaderboard(Difficulty.Normal.ToString());
	}

	public static void ShowLeaderboard(Difficulty difficulty)
	{
		AchievementsAndLeaderboardPlugin._showLeaderboard(difficulty.ToString());
	}

	/// <summary>
	/// The score is truncated to a whole number when it is reported: 1234.9 is sent as 1234. The
	/// leaderboard ID comes from the difficulty's enum name.
	/// </summary>
	public static void ReportScore(Difficulty difficulty, float score)
	{
		if (AchievementsAndLeaderboardPlugin.reportHighscoresAndAchievements)
		{
			AchievementsAndLeaderboardPlugin._reportScore(difficulty.ToString(), score);
		}
	}

	public static void ShowAchievements()
	{
		AchievementsAndLeaderboardPlugin._showAchievements();
	}

	public static void AddAchievementToBatch(string achievement, float progress)
	{
		if (AchievementsAndLeaderboardPlugin.reportHighscoresAndAchievements)
		{
			AchievementsAndLeaderboardPlugin._addAchievementToBatch(achievement, progress);
		}
	}

	public static void ProcessBatch()
	{
		if (AchievementsAndLeaderboardPlugin.reportHighscoresAndAchievements)
		{
			AchievementsAndLeaderboardPlugin._processBatch();
		}
	}

	public static void ReportAchievementImmediately(string achievement, float progress)
	{
		if (AchievementsAndLeaderboardPlugin.reportHighscoresAndAchievements)
		{
			AchievementsAndLeaderboardPlugin._reportAchievementImmediately(achievement, progress);
		}
	}

	public static void ResetAchievements()
	{
		AchievementsAndLeaderboardPlugin._resetAchievements();
	}

	/// <summary>
	/// Maps the game's achievement names to the platform's achievement IDs. The match is exact and
	/// case-sensitive. An unknown name is logged and gives an empty ID.
	/// </summary>
	private static string ConvertAchievementName(string achievement)
	{
		switch (achievement)
		{
		case "Completed_Tutorial":
			return "ACHIEVEMENT_ID_COMPLETED_TUTORIAL";
		case "PeopleRobbed_100":
			return "ACHIEVEMENT_ID_PEOPLE_ROBBED_100";
		case "PeopleRobbed_1000":
			return "ACHIEVEMENT_ID_PEOPLE_ROBBED_1000";
		case "PeopleRobbed_10000":
			return "ACHIEVEMENT_ID_PEOPLE_ROBBED_10000";
		case "EnemiesKilled_100":
			return "ACHIEVEMENT_ID_ENEMIES_KILLED_100";
		case "EnemiesKilled_1000":
			return "ACHIEVEMENT_ID_ENEMIES_KILLED_1000";
		case "EnemiesKilled_10000":
			return "ACHIEVEMENT_ID_ENEMIES_KILLED_10000";
		case "StoleMoney_1M":
			return "ACHIEVEMENT_ID_STOLE_MONEY_1M";
		case "BeatDon_1":
			return "ACHIEVEMENT_ID_BEAT_DON_1";
		case "BeatDon_10":
			return "ACHIEVEMENT_ID_BEAT_DON_10";
		case "BeatDon_100":
			return "ACHIEVEMENT_ID_BEAT_DON_100";
		case "BeatMoody_1":
			return "ACHIEVEMENT_ID_BEAT_MOODY_1";
		case "BeatMoody_10":
			return "ACHIEVEMENT_ID_BEAT_MOODY_10";
		case "BeatMoody_100":
			return "ACHIEVEMENT_ID_BEAT_MOODY_100";
		case "BeatBill_1":
			return "ACHIEVEMENT_ID_BEAT_BILL_1";
		case "BeatBill_10":
			return "ACHIEVEMENT_ID_BEAT_BILL_10";
		case "BeatBill_100":
			return "ACHIEVEMENT_ID_BEAT_BILL_100";
		case "BeatUndertaker_1":
			return "ACHIEVEMENT_ID_BEAT_UNDERTAKER_1";
		case "BeatUndertaker_10":
			return "ACHIEVEMENT_ID_BEAT_UNDERTAKER_10";
		case "BeatUndertaker_100":
			return "ACHIEVEMENT_ID_BEAT_UNDERTAKER_100";
		case "PickedLocks_10":
			return "ACHIEVEMENT_ID_PICKED_LOCKS_10";
		case "PickedLocks_100":
			return "ACHIEVEMENT_ID_PICKED_LOCKS_100";
		case "PickedLocks_1000":
			return "ACHIEVEMENT_ID_PICKED_LOCKS_1000";
		case "ShotLamps_200":
			return "ACHIEVEMENT_ID_SHOT_LAMPS_200";
		case "KilledByKnife":
			return "ACHIEVEMENT_ID_KILLED_BY_KNIFE";
		case "KilledByCoffin":
			return "ACHIEVEMENT_ID_KILLED_BY_COFFIN";
		case "KilledBySafeExplosion":
			return "ACHIEVEMENT_ID_KILLED_BY_SAFE_EXPLOSION";
		case "ThrownOffTrainByMoody":
			return "ACHIEVEMENT_ID_THROWN_OFF_TRAIN_BY_MOODY";
		case "ThrownOffTrainByBill":
			return "ACHIEVEMENT_ID_THROWN_OFF_TRAIN_BY_BILL";
		case "FellOffTrain_100":
			return "ACHIEVEMENT_ID_FELL_OFF_TRAIN_100";
		case "Completed_Desert":
			return "ACHIEVEMENT_ID_COMPLETED_DESERT";
		case "Completed_Forest":
			return "ACHIEVEMENT_ID_COMPLETED_FOREST";
		case "Completed_Mountains":
			return "ACHIEVEMENT_ID_COMPLETED_MOUNTAINS";
		case "Completed_Plains":
			return "ACHIEVEMENT_ID_COMPLETED_PLAINS";
		case "Pacifist":
			return "ACHIEVEMENT_ID_PACIFIST";
		case "BoughtAllUpgrades":
			return "ACHIEVEMENT_ID_BOUGHT_ALL_UPGRADES";
		}
		UnityEngine.Debug.Log("Achievement not recognized: " + achievement);
		return string.Empty;
	}

	/// <summary>
	/// The case labels match Difficulty enum names as produced by ToString, so renaming an enum
	/// member breaks the lookup. An unknown name is logged and gives an empty ID.
	/// </summary>
	private static string GetLeaderboardID(string difficulty)
	{
		switch (difficulty)
		{
		case "Easy":
			return "LEADERBOARD_ID_EASY";
		case "Normal":
			return "LEADERBOARD_ID_NORMAL";
		case "Hard":
			return "LEADERBOARD_ID_HARD";
		case "Insane":
			return "LEADERBOARD_ID_INSANE";
		}
		UnityEngine.Debug.Log("Unkonwn difficulty: " + difficulty);
		return string.Empty;
	}
}

/// <summary>
/// Each call forwards to a static method of the Android Java plugin class and passes the product ID
/// as the only argument.
/// </summary>
public static class IAPPlugin
{
	/// <summary>
	/// Returns the plugin's string as it is. The caller must parse the product details out of it.
	/// </summary>
	public static string GetProductInfo(string productID)
	{
		string text = "#ERROR|#ERROR|#ERROR|#ERROR";
		text = IAPPlugin._getProductInformation(productID);
		return text;
	}

	public static void InitiatePaymentRequest(string productID)
	{
		IAPPlugin._initiatePaymentRequest(productID);
	}

	public static void FetchProductList()
	{
	}

	public static void RestorePurchases()
	{
	}

	public static void Log(string message)
	{
		IAPPlugin._log(message);
	}

	/// <summary>
	/// Builds a fresh AndroidJavaClass handle on every call.
	/// </summary>
	private static AndroidJavaClass GetPlugin()
	{
		return new AndroidJavaClass("com.qualaria.trr_plugin.trrPlugin");
	}

	private static string _getProductInformation(string productID)
	{
		return IAPPlugin.GetPlugin().CallStatic<string>("getProductInformation", new object[]
		{
			productID
		});
	}

	private static void _initiatePaymentRequest(string productID)
	{
		IAPPlugin.GetPlugin().CallStatic("initiatePaymentRequest", new object[]
		{
			productID
		});
	}

	/// <summary>
	/// Prefixes each message with "From Unity: " so that the native log shows where it came from.
	/// </summary>
	private static void _log(string message)
	{
		IAPPlugin.GetPlugin().CallStatic("log", new object[]
		{
			"From Unity: " + message
		});
	}
}

/// <summary>
/// Lives on a scene object so that the Android plugin can send the player's answer back to it by
/// name. The prompt itself is opened through a static call.
/// </summary>
public class RatingPromptPlugin : MonoBehaviour
{
    public static void PromptUserForAppRating()
    {
        _promptUserForAppRating();
    }
	
    public static void _promptUserForAppRating()
	{
		// The using block disposes the Java class handle after the call.
		using(AndroidJavaClass jc = new AndroidJavaClass("com.qualaria.trr_plugin.trrPlugin")){
			jc.CallStatic ("promptUserForRating");
		}
	}

	// The plugin sends the player's answer here by message: "true" to be reminded later.
	public void UserRespondedToRatingPrompt(string remindUserLater)
	{
		PermanentStatTracker.UserRespondedToRatingPrompt(remindUserLater);
	}
}

/// <summary>
/// Share asks the Android plugin to open its share action with no arguments.
/// </summary>
public abstract class SocialPlugin : MonoBehaviour
{
	protected SocialPlugin()
	{
	}

	private static void _share()
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.qualaria.trr_plugin.trrPlugin")) {
			androidJavaClass.CallStatic("share", new object[0]);
		}
	}

	public static void PostToTwitter(string fileName)
	{
	}

	public static void PostToFacebook(string fileName)
	{
	}

	public static void Share()
	{
		SocialPlugin._share();
	}
}

public partial class DetailDisplay : EndLevelDisplay
{
	public Text baseScoreText;

	public Text bonusTotalText;

	public Text penaltyTotalText;

	public Text streakMultiplierText;

	public Text difficultyMultiplierText;

	public Text levelScoreText;

	public List<GameObject> bonusStamps;

	public List<GameObject> penaltyStamps;

	public GameObject bonusDetailPanel;

	public Text titleText;

	public Text descriptionText;

	public Text valueText;

	public Image stamp;

	/// <summary>
	/// Copies preformatted score strings from ScoreManager. Each of the six keys must exist in
	/// Scores, or the dictionary indexer throws KeyNotFoundException.
	/// </summary>
	public override void LoadElements()
	{
		Dictionary<string, string> scores = ScoreManager.Instance.Scores;
		this.baseScoreText.text = scores["baseScore"];
		this.bonusTotalText.text = scores["bonusScore"];
		this.penaltyTotalText.text = scores["penaltyScore"];
		this.streakMultiplierText.text = scores["streakMultiplier"];
		this.difficultyMultiplierText.text = scores["difficultyMultiplier"];
		this.levelScoreText.text = scores["levelScore"];
	}

	public override void DisplayElements()
	{
		this.staticElements.SetActive(true);
		base.StartCoroutine(this.DisplayOnScreen());
	}

	/// <summary>
	/// Hides every element that the reveal sequence later turns on, including all bonus and penalty
	/// stamps and the detail panel.
	/// </summary>
	public override void HideElements()
	{
		this.staticElements.SetActive(false);
		this.buttons.SetActive(false);
		this.baseScoreText.enabled = false;
		this.bonusTotalText.enabled = false;
		this.penaltyTotalText.enabled = false;
		this.streakMultiplierText.enabled = false;
		this.difficultyMultiplierText.enabled = false;
		this.levelScoreText.enabled = false;
		this.bonusDetailPanel.SetActive(false);
		foreach (GameObject current in this.bonusStamps)
		{
			current.SetActive(false);
		}
		foreach (GameObject current2 in this.penaltyStamps)
		{
			current2.SetActive(false);
		}
	}

	/// <summary>
	/// A stamp object's name must equal a Bonus name for its title, value, description and sprite
	/// to be shown. The click is ignored while another panel holds the button lock.
	/// </summary>
	public void ShowDetail(GameObject callingObj)
	{
		if (!EndLevelManager.instance.buttonsCanBePressed)
		{
			return;
		}
		// A name found among the bonuses is not searched for among the penalties.
		bool flag = false;
		foreach (Bonus current in this.score.Bonuses)
		{
			if (current.name == callingObj.name)
			{
				flag = true;
				this.titleText.text = current.name;
				this.valueText.text = current.pointValue.ToString();
				this.descriptionText.text = current.description;
				this.stamp.sprite = callingObj.GetComponent<Image>().sprite;
				break;
			}
		}
		if (!flag)
		{
			foreach (Bonus current2 in this.score.Penalties)
			{
				if (current2.name == callingObj.name)
				{
					flag = false;
					this.titleText.text = current2.name;
					this.valueText.text = current2.pointValue.ToString();
					this.descriptionText.text = current2.description;
					this.stamp.sprite = callingObj.GetComponent<Image>().sprite;
					break;
				}
			}
		}
		// The panel opens and takes the button lock even when no name matched; in that case it
		// shows whatever text it held before. HideDetail releases the lock.
		EndLevelManager.instance.buttonsCanBePressed = false;
		this.bonusDetailPanel.SetActive(true);
	}

	public void HideDetail()
	{
		EndLevelManager.instance.buttonsCanBePressed = true;
		this.bonusDetailPanel.SetActive(false);
	}
}

public class EndLevel_NextButton : MonoBehaviour
{
	/// <summary>
	/// When the game is over the player goes to the main menu, and otherwise to the store before
	/// the next level.
	/// </summary>
	public void ButtonWasPressed()
	{
		if (ScoreManager.Instance.gameOver)
		{
			SceneManager.LoadScene("MainMenu");
		}
		else
		{
			SceneManager.LoadScene("Store");
		}
	}
}

/// <summary>
/// Each action is ignored while a detail panel holds the end-of-level button lock.
/// </summary>
public class SocialMediaButton : MonoBehaviour
{
	public void PostToTwitter()
	{
		if (!EndLevelManager.instance.buttonsCanBePressed)
		{
			return;
		}
		SocialMediaManager.instance.PostToTwitter();
	}

	public void PostToFacebook()
	{
		if (!EndLevelManager.instance.buttonsCanBePressed)
		{
			return;
		}
		SocialMediaManager.instance.PostToFacebook();
	}

	public void ShareOnAndroid()
	{
		if (!EndLevelManager.instance.buttonsCanBePressed)
		{
			return;
		}
		SocialPlugin.Share();
	}
}

public class SummaryDisplay : EndLevelDisplay
{
	public Text lootText;

	public Text enemiesText;

	public Text shotsText;

	public Text folksText;

	public Text bountyText;

	public GameObject backBtn;

	public GameObject adBtn;

	public GameObject adDetail;

	public Text adDetailText;

	/// <summary>
	/// lootText shows lootScored, and bountyText shows GameScore. Zero is formatted through an int
	/// cast so that it reads "$0".
	/// </summary>
	public override void LoadElements()
	{
		float gameScore = this.score.GameScore;
		float lootScored = this.score.lootScored;
		// Thousands separators without a padding zero: 5 becomes "$5", 1234567 becomes
		// "$1,234,567".
		string text = "$" + ((gameScore == 0f) ? ((int)gameScore).ToString() : gameScore.ToString("#,0"));
		string text2 = "$" + ((lootScored == 0f) ? ((int)lootScored).ToString() : lootScored.ToString("#,0"));
		// A non-integer score ending in a single decimal digit gets a trailing 0 so it reads as
		// cents. The "#,0" format has no decimals, so this check only fires if the text still
		// contains a point.
		if (Mathf.RoundToInt(gameScore) != gameScore && text.IndexOf(".") == text.Length - 2)
		{
			text += 0;
		}
		this.lootText.text = text2;
		this.enemiesText.text = this.score.enemiesShot.ToString();
		this.shotsText.text = this.score.shotsFired.ToString();
		this.folksText.text = this.score.peopleRobbed.ToString();
		this.bountyText.text = text;
	}

	public override void DisplayElements()
	{
		this.staticElements.SetActive(true);
		base.StartCoroutine(this.PrintToScreen());
	}

	public override void HideElements()
	{
		this.staticElements.SetActive(false);
		this.lootText.enabled = false;
		this.enemiesText.enabled = false;
		this.shotsText.enabled = false;
		this.folksText.enabled = false;
		this.bountyText.enabled = false;
		this.buttons.SetActive(false);
		this.backBtn.SetActive(false);
		this.adBtn.SetActive(false);
	}

	/// <summary>
	/// Reveals the five stat texts one waitTime apart, then the buttons after one more wait. With a
	/// waitTime of 0.5, the bounty appears at 2.5 s and the buttons at 3 s. The ad button appears
	/// only if an ad is available, and the rating prompt is asked for only after the buttons are
	/// showing.
	/// </summary>
	private IEnumerator PrintToScreen()
	{
		yield return new WaitForSeconds(this.waitTime);
		this.lootText.enabled = true;
		yield return new WaitForSeconds(this.waitTime);
		this.enemiesText.enabled = true;
		yield return new WaitForSeconds(this.waitTime);
		this.shotsText.enabled = true;
		yield return new WaitForSeconds(this.waitTime);
		this.folksText.enabled = true;
		yield return new WaitForSeconds(this.waitTime);
		this.bountyText.enabled = true;
		yield return new WaitForSeconds(this.waitTime);
		this.buttons.SetActive(true);
		this.backBtn.SetActive(true);
		if (EndLevelManager.instance.adIsAvailable)
		{
			this.adBtn.SetActive(true);
		}
		if (PermanentStatTracker.ShouldUserBePromptedForAppRating())
		{
			RatingPromptPlugin.PromptUserForAppRating();
		}
		yield break;
	}

	/// <summary>
	/// Holds the end-of-level button lock until HideAdRewardDetail releases it.
	/// </summary>
	public void DisplayAdRewardDetail(string description)
	{
		EndLevelManager.instance.buttonsCanBePressed = false;
		this.adDetail.SetActive(true);
		this.adDetailText.text = description;
	}

	public void HideAdRewardDetail()
	{
		EndLevelManager.instance.buttonsCanBePressed = true;
		this.adDetail.SetActive(false);
	}
}

/// <summary>
/// Shows a background and a random hint while the next scene loads in the background for at least
/// five seconds. In test mode it cycles through the hints instead of loading.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	public Text hintText;

	public TextAsset desertBG;

	public TextAsset forestBG;

	public TextAsset mountainBG;

	public TextAsset plainsBG;

	public bool testMode;

	private int testMsg;

	/// <summary>
	/// Hint text colours for the forest and plains backgrounds. The other backgrounds keep the
	/// colour set in the editor.
	/// </summary>
	private readonly Color COLOR_FOREST = new Color(0.15686275f, 0.15686275f, 0.15686275f);

	private readonly Color COLOR_PLAINS = new Color(0.21176471f, 0.21176471f, 0.21176471f);

	private void Start()
	{
		ScoreManager.Instance.ResetScores();
		this.LoadBG();
		this.PickHint();
		if (!this.testMode)
		{
			base.StartCoroutine(this.LoadNextLevel());
		}
		else
		{
			base.StartCoroutine(this.RunTest());
		}
	}

	private void LoadBG()
	{
		SpriteRenderer component = base.GetComponent<SpriteRenderer>();
		ImageLoader imageLoader = new ImageLoader();
		TextAsset background;
		// Every four completed levels the background moves to the next one, and the cycle repeats
		// every 16. For example, 9 % 16 / 4 = 2 gives mountains, and 17 gives desert. A negative
		// count below -3 reaches the default case.
		int num = ScoreManager.Instance.LevelsCompleted % 16 / 4;
		switch (num)
		{
		case 0:
			background = this.desertBG;
			break;
		case 1:
			background = this.forestBG;
			this.hintText.color = this.COLOR_FOREST;
			break;
		case 2:
			background = this.mountainBG;
			break;
		case 3:
			background = this.plainsBG;
			this.hintText.color = this.COLOR_PLAINS;
			break;
		default:
			background = this.desertBG;
			break;
		}
		component.sprite = imageLoader.SpriteFromTextAsset(background);
	}

	private void PickHint()
	{
		// The upper bound of Random.Range for ints is exclusive, so this picks one of the 11
		// hints, 0 to 10.
		int num = UnityEngine.Random.Range(0, 11);
		if (this.testMode)
		{
			num = this.testMsg;
		}
		switch (num)
		{
		case 0:
			this.hintText.text = "Health pickups don't disappear.  If you don't need it, you can leave 'em and go back for 'em later.";
			break;
		case 1:
			this.hintText.text = "Loot and invincibilty disappear if you don't pick 'em up.  Better not lolly gag!";
			break;
		case 2:
			this.hintText.text = "Duckin' can help you avoid some enemies, but not all of 'em!";
			break;
		case 3:
			this.hintText.text = "Beatin' the Undertaker gives you an extra life.  If you can survive that is. Heh, heh, heh";
			break;
		case 4:
			this.hintText.text = "Hobos drop all sorts of stuff, but them fellas never carry money.";
			break;
		case 5:
			this.hintText.text = "Don't forget to tell yer posse about Train Robber Rob!";
			break;
		case 6:
			this.hintText.text = "You can use TNT to blow up any safe you can't crack, but you only get half as much loot.";
			break;
		case 7:
			this.hintText.text = "Only folks carryin' loot on the train are the passengers.  Make sure you check every car!";
			break;
		case 8:
			this.hintText.text = "Tired of wearin' the same outfit? You can change it in the store!";
			break;
		case 9:
			this.hintText.text = "Watch ads to get special bonuses and power ups!";
			break;
		case 10:
			this.hintText.text = "Collect badges to win new outfits!";
			break;
		default:
			this.hintText.text = string.Empty;
			break;
		}
	}

	private IEnumerator LoadNextLevel()
	{
		string levelToLoad = "Main";
		if (Options.instance.PlayTutorial)
		{
			levelToLoad = "Tutorial";
		}
		AsyncOperation op = SceneManager.LoadSceneAsync(levelToLoad);
		// Holding back activation keeps the loading screen up while the scene loads. After the 5 s
		// wait activation is allowed, and yielding the operation waits until the scene switches.
		op.allowSceneActivation = false;
		yield return new WaitForSeconds(5f);
		op.allowSceneActivation = true;
		yield return op;
		yield break;
	}

	/// <summary>
	/// Shows the next hint every 3 s and wraps from 10 back to 0. Each pass starts a fresh
	/// coroutine, so the cycle runs until the object is destroyed.
	/// </summary>
	private IEnumerator RunTest()
	{
		yield return new WaitForSeconds(3f);
		this.testMsg++;
		if (this.testMsg > 10)
		{
			this.testMsg = 0;
		}
		this.PickHint();
		base.StartCoroutine(this.RunTest());
		yield break;
	}
}

/// <summary>
/// An editor-only pause menu. Awake disables the component in builds, so Update and OnGUI do not
/// run there.
/// </summary>
public class DebugMenu : MonoBehaviour
{
	private bool showOptions;

	private bool resumeGame;

	private float xCenter;

	private float yCenter;

	private GUIStyle btnStyle;

	private float btnX;

	private float btnY;

	private float btnHeight = 50f;

	private float btnWidth = 200f;

	private void Awake()
	{
		if (!Application.isEditor)
		{
			base.enabled = false;
		}
	}

	private void Start()
	{
		// Screen sizes are halved with integer division before the cast, so a width of 1025 gives
		// 512.
		this.xCenter = (float)(Screen.width / 2);
		this.yCenter = (float)(Screen.height / 2);
		this.btnX = this.xCenter - this.btnWidth / 2f;
		this.btnY = this.yCenter - this.btnHeight / 2f;
	}

	private void Update()
	{
		// Opening the menu freezes game time by setting timeScale to 0.
		if (Input.GetButton("Options") && !this.showOptions)
		{
			this.showOptions = true;
			Time.timeScale = 0f;
		}
		// A button click only sets resumeGame. The next Update restores time and clears both
		// flags.
		if (this.showOptions && this.resumeGame)
		{
			this.showOptions = false;
			Time.timeScale = 1f;
			this.resumeGame = false;
		}
	}

	private void OnGUI()
	{
		if (!this.showOptions)
		{
			return;
		}
		// Buttons are stacked around the centre. With a height of 50 their tops sit 30 px above
		// btnY, and 30 and 90 px below it, which leaves 10 px gaps.
		if (GUI.Button(new Rect(this.btnX, this.btnY - this.btnHeight * 0.6f, this.btnWidth, this.btnHeight), "Restart Game"))
		{
			// The reload destroys this menu before its Update could restore the time scale.
			Time.timeScale = 1f;
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			this.resumeGame = true;
		}
		if (GUI.Button(new Rect(this.btnX, this.btnY + this.btnHeight * 0.6f, this.btnWidth, this.btnHeight), "One Up"))
		{
			// The coroutine's wait uses scaled time, so it counts only after Update restores
			// timeScale. The extra life arrives about 3 s after the menu closes.
			base.StartCoroutine(this.GiveOneUp());
			this.resumeGame = true;
		}
		if (GUI.Button(new Rect(this.btnX, this.btnY + this.btnHeight * 1.8f, this.btnWidth, this.btnHeight), "Resume Game"))
		{
			this.resumeGame = true;
		}
	}

	private IEnumerator GiveOneUp()
	{
		yield return new WaitForSeconds(3f);
		ScoreManager.Instance.AddLives(1);
		UIController.instance.GetOneUp();
		yield break;
	}
}

/// <summary>
/// Builds one heart image per point of maximum health at start, then repaints them when the
/// player's health changes.
/// </summary>
public class DisplayHealth : MonoBehaviour
{
	public Sprite fullHeart;

	public Sprite emptyHeart;

	public PlayerHealth playerHealth;

	public GameObject healthDisplayContentPanel;

	private List<Image> hearts = new List<Image>();

	private int maxHealth;

	private int previousHealth;

	private void Start()
	{
		this.maxHealth = ItemsInventory.instance.maxHealth;
		this.previousHealth = this.playerHealth.currentHealth;
		// The number of hearts is fixed at Start from ItemsInventory's maxHealth, so a later
		// change to max health adds or removes no hearts.
		for (int i = 0; i < this.maxHealth; i++)
		{
			GameObject gameObject = new GameObject();
			gameObject.transform.localScale = Vector3.one;
			gameObject.AddComponent<LayoutElement>();
			gameObject.GetComponent<LayoutElement>().preferredWidth = 60f;
			gameObject.AddComponent<Image>();
			Image component = gameObject.GetComponent<Image>();
			component.preserveAspect = true;
			component.sprite = this.fullHeart;
			gameObject.name = "Heart " + (i + 1);
			gameObject.transform.SetParent(this.healthDisplayContentPanel.transform);
			// SetParent keeps the world transform, which rescales the heart under a scaled parent.
			// Resetting the local scale afterwards brings it back to 1.
			gameObject.transform.localScale = Vector3.one;
			this.hearts.Add(component);
		}
	}

	private void Update()
	{
		// Sprites are reassigned only in frames where health differs from the previous frame.
		if (this.playerHealth.currentHealth != this.previousHealth)
		{
			for (int i = 0; i < this.hearts.Count; i++)
			{
				// Heart i is full while i is below current health. With 5 hearts and 3 health,
				// hearts 0 to 2 are full and 3 and 4 are empty.
				this.hearts[i].sprite = ((i >= this.playerHealth.currentHealth) ? this.emptyHeart : this.fullHeart);
			}
		}
		this.previousHealth = this.playerHealth.currentHealth;
	}
}

/// <summary>
/// Gives a touch button a visual press state: pressing shades it grey and releasing brings it back
/// to white, both fading over a short time.
/// </summary>
public class InputButton : MonoBehaviour
{
	private static readonly Color SHADED = new Color(0.5f, 0.5f, 0.5f);

	private static readonly float TRANSITION_TIME = 0.2f;

	public Image childImage;

	public InputButtons value;

	private bool imageIsShaded;

	private bool transitioning;

	private float transitionEnd;

	/// <summary>
	/// While the image is fading, each frame moves its colour 20% of the way to the target. After
	/// 0.2 s it snaps to the exact target and the fade ends.
	/// </summary>
	private void Update()
	{
		if (this.transitioning && Time.time >= this.transitionEnd)
		{
			this.childImage.color = ((!this.imageIsShaded) ? Color.white : InputButton.SHADED);
			this.transitioning = false;
		}
		else if (this.imageIsShaded && this.childImage.color != InputButton.SHADED)
		{
			// TRANSITION_TIME serves as the lerp fraction here. Starting from white, the grey
			// channels go 1, 0.9, 0.82 and so on toward 0.5.
			this.childImage.color = Color.Lerp(this.childImage.color, InputButton.SHADED, InputButton.TRANSITION_TIME);
		}
		else if (!this.imageIsShaded && this.childImage.color != Color.white)
		{
			this.childImage.color = Color.Lerp(this.childImage.color, Color.white, InputButton.TRANSITION_TIME);
		}
	}

	/// <summary>
	/// Re-enabling the button always shows it unshaded, whatever state it was in when disabled.
	/// </summary>
	private void OnEnable()
	{
		this.imageIsShaded = false;
		this.childImage.color = Color.white;
	}

	/// <summary>
	/// A press is dropped entirely while input is locked: the controller is not told and the image
	/// is not shaded.
	/// </summary>
	public void ButtonPressed()
	{
		if (InputController.inputController.InputIsLocked)
		{
			return;
		}
		this.transitionEnd = Time.time + InputButton.TRANSITION_TIME;
		InputController.inputController.ButtonPressed(this.value);
		this.transitioning = true;
		this.imageIsShaded = true;
	}

	/// <summary>
	/// A release is not checked against the input lock, so the controller always gets it, even for
	/// a press it never received.
	/// </summary>
	public void ButtonReleased()
	{
		this.transitionEnd = Time.time + InputButton.TRANSITION_TIME;
		InputController.inputController.ButtonReleased(this.value);
		this.transitioning = true;
		this.imageIsShaded = false;
	}
}
