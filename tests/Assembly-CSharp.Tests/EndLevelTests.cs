/*
 * Plays the EndLevel scene, built in code by BuildEndLevel whenever it loads, and checks its score
 * detail, summary, next-scene choice, saving, online reports, ad reward and rating prompt. Level
 * fills ScoreManager with one level's numbers, PlayEndLevel loads the scene and waits out the
 * detail display, and ToSummary moves to the summary. The detail, summary, next, share and manager
 * fields are reassigned on each build, so after every load they refer to the new scene's objects.
 * The ad reward and the reporting switch are static, so the constructor and Dispose both reset
 * them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EndLevelTests : WorldTest, System.IDisposable
{
	/// <summary>
	/// These names become the stamp objects' names, in this order, so assertions can read which
	/// stamps are active.
	/// </summary>
	static readonly string[] bonusNames = { "Thorough", "Exterminator", "Sharpshooter", "Speedy" };
	static readonly string[] penaltyNames = { "Lazy", "Yellow Belly", "Trigger Happy", "Slowpoke", "Kicked the Bucket" };

	EndLevelManager manager;
	DetailDisplay detail;
	SummaryDisplay summary;
	EndLevel_NextButton next;
	SocialMediaButton share;
	/// <summary>
	/// The shared ScoreManager; each test sets it up with StartNewGame and Level.
	/// </summary>
	ScoreManager score = ScoreManager.Instance;

	public EndLevelTests()
	{
		AchievementsAndLeaderboardPlugin.EnableReporting();
		AdRewardsManager.Initialize();
		// From here on, loading the EndLevel scene runs BuildEndLevel.
		EngineHost.RegisterScene("EndLevel", BuildEndLevel);
	}

	// The reward and the reporting switch are static: leave them as a new run finds them.
	void System.IDisposable.Dispose()
	{
		AdRewardsManager.Initialize();
		AchievementsAndLeaderboardPlugin.EnableReporting();
		// This is the Dispose reached by its plain name; it runs after the static state is
		// restored.
		Dispose();
	}

	static GameObject Go(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	// The EndLevel scene: detail first, then the summary; ItemsInventory comes from earlier scenes.
	void BuildEndLevel()
	{
		// Only made when no earlier scene left an instance.
		if (ItemsInventory.instance == null)
			Add<ItemsInventory>("Inventory");
		Add<SocialMediaManager>("Social");
		Add<RatingPromptPlugin>("RatingPromptPlugin");
		detail = Add<DetailDisplay>("Detail");
		detail.waitTime = 0.5f;
		detail.staticElements = Go("DetailStatic");
		detail.buttons = Go("DetailButtons");
		detail.baseScoreText = Add<Text>("Base");
		detail.bonusTotalText = Add<Text>("Bonus");
		detail.penaltyTotalText = Add<Text>("Penalty");
		detail.streakMultiplierText = Add<Text>("Streak");
		detail.difficultyMultiplierText = Add<Text>("Difficulty");
		detail.levelScoreText = Add<Text>("Level");
		// Bonus stamps first, then penalty stamps, each in its array's order; the tests
		// concatenate them in this order.
		detail.bonusStamps = new List<GameObject>();
		foreach (string name in bonusNames)
			detail.bonusStamps.Add(Add<Image>(name).gameObject);
		detail.penaltyStamps = new List<GameObject>();
		foreach (string name in penaltyNames)
			detail.penaltyStamps.Add(Add<Image>(name).gameObject);
		detail.bonusDetailPanel = Go("BonusDetail");
		detail.titleText = Add<Text>("Title", detail.bonusDetailPanel);
		detail.descriptionText = Add<Text>("Description", detail.bonusDetailPanel);
		detail.valueText = Add<Text>("Value", detail.bonusDetailPanel);
		detail.stamp = Add<Image>("Stamp", detail.bonusDetailPanel);

		summary = Add<SummaryDisplay>("Summary");
		summary.waitTime = 0.5f;
		summary.staticElements = Go("SummaryStatic");
		summary.buttons = Go("SummaryButtons");
		next = Add<EndLevel_NextButton>("Next", summary.buttons);
		share = Add<SocialMediaButton>("Share", summary.buttons);
		summary.lootText = Add<Text>("Loot");
		summary.enemiesText = Add<Text>("Enemies");
		summary.shotsText = Add<Text>("Shots");
		summary.folksText = Add<Text>("Folks");
		summary.bountyText = Add<Text>("Bounty");
		summary.backBtn = Go("Back");
		summary.adBtn = Go("Ad");
		summary.adDetail = Go("AdDetail");
		summary.adDetailText = Add<Text>("AdDetailText", summary.adDetail);

		manager = Add<EndLevelManager>("EndLevelManager");
		// Display order matters: NextDisplay goes from detail to summary, and PreviousDisplay goes
		// back.
		manager.displays = new EndLevelDisplay[] { detail, summary };
		manager.summary = summary;
	}

	// Loads the EndLevel scene and runs the detail display to its end.
	void PlayEndLevel()
	{
		SceneManager.LoadScene("EndLevel");
		// One frame loads and starts the scene; 6 s then lets every detail line appear, with 0.5 s
		// waits.
		EngineHost.Frame();
		EngineHost.Run(6f);
	}

	void ToSummary()
	{
		manager.NextDisplay();
		// 3.5 s lets the summary reveal its stats and buttons.
		EngineHost.Run(3.5f);
	}

	void Level(int civs, int robbed, int enemies, int shot, int fired, int hit)
	{
		// Clears the previous level's numbers before setting this one's; the clear time is always
		// 100 s.
		score.ResetScores();
		score.numberOfCivs = civs;
		score.peopleRobbed = robbed;
		score.numberOfEnemies = enemies;
		score.enemiesShot = shot;
		score.shotsFired = fired;
		score.shotsHit = hit;
		score.levelClearTime = 100f;
	}

	[Fact]
	public void ClearedLevelShowsDetailStampsAndSummary()
	{
		score.StartNewGame(Difficulty.Normal);
		Level(4, 4, 4, 1, 4, 3);
		score.lootScored = 1234f;
		SceneManager.LoadScene("EndLevel");
		EngineHost.Frame();
		EngineHost.Run(2.9f);
		// At 2.9 s the lines are still appearing: the difficulty multiplier is shown but not yet
		// the level score.
		Assert.True(detail.difficultyMultiplierText.enabled);
		Assert.False(detail.levelScoreText.enabled);
		EngineHost.Run(3f);

		Text[] texts = { detail.baseScoreText, detail.bonusTotalText, detail.penaltyTotalText, detail.streakMultiplierText, detail.difficultyMultiplierText, detail.levelScoreText };
		// The level score is (1,234 base + 1,500 bonus - 250 penalty) × 1.0 streak × 1.5
		// difficulty = 2,484 × 1.5 = 3,726.
		Assert.Equal(new[] { "1,234", "1,500", "-250", "x1.0", "x1.5", "3,726" }, System.Array.ConvertAll(texts, t => t.text));
		Assert.All(texts, t => Assert.True(t.enabled));
		Assert.Equal(new[] { "Thorough", "Sharpshooter", "Speedy", "Yellow Belly" },
			detail.bonusStamps.Concat(detail.penaltyStamps).Where(s => s.activeSelf).Select(s => s.name));
		Assert.True(detail.buttons.activeSelf);
		Assert.Equal(1, score.LevelsCompleted);

		// Opening the first stamp, Thorough, shows its 500 value in the detail panel.
		detail.ShowDetail(detail.bonusStamps[0]);
		Assert.True(detail.bonusDetailPanel.activeSelf);
		Assert.Equal("Thorough", detail.titleText.text);
		Assert.Equal("500", detail.valueText.text);
		// With the detail panel open, NextDisplay does not leave the detail display.
		manager.NextDisplay();
		Assert.True(detail.staticElements.activeSelf);
		detail.HideDetail();
		ToSummary();
		Assert.False(detail.staticElements.activeSelf);
		Text[] stats = { summary.lootText, summary.enemiesText, summary.shotsText, summary.folksText, summary.bountyText };
		// The summary's bounty repeats the level score of 3,726; its loot is the base 1,234.
		Assert.Equal(new[] { "$1,234", "1", "4", "4", "$3,726" }, System.Array.ConvertAll(stats, t => t.text));
		Assert.True(summary.buttons.activeSelf && summary.backBtn.activeSelf);
		Assert.False(summary.adBtn.activeSelf);
		manager.PreviousDisplay();
		Assert.True(detail.staticElements.activeSelf);
	}

	[Fact]
	public void DeathAndGameOverCountNoLevelAndLeadToStoreOrMainMenu()
	{
		score.StartNewGame(Difficulty.Easy);
		// An empty level: the only penalty left is the death, shown as -1,000 with the Kicked the
		// Bucket stamp.
		Level(0, 0, 0, 0, 0, 0);
		score.playerDied = true;
		score.AddLives(-1);
		PlayEndLevel();
		Assert.Equal(0, score.LevelsCompleted);
		Assert.Equal("-1,000", detail.penaltyTotalText.text);
		Assert.True(detail.penaltyStamps.Find(s => s.name == "Kicked the Bucket").activeSelf);
		// dataPath comes from WorldTest; after a death that is not game over the save file still
		// exists.
		string save = Path.Combine(dataPath, "ScoreManagerData.dat");
		Assert.True(File.Exists(save));
		ToSummary();
		next.ButtonWasPressed();
		EngineHost.Frame();
		Assert.Equal("Store", SceneManager.GetActiveScene().name);

		score.playerDied = true;
		score.gameOver = true;
		PlayEndLevel();
		ToSummary();
		// After game over the save file is gone by the time the summary shows, and the next button
		// leads to MainMenu instead of the Store.
		Assert.False(File.Exists(save));
		next.ButtonWasPressed();
		EngineHost.Frame();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ScoreAndAchievementsReachTheSignInPlatformOnceUntilSignInFails()
	{
		PlayGamesPlatform.SignInWaits = true;
		PlayGamesPlatform.Activate();
		score.StartNewGame(Difficulty.Hard);
		// Three tallied levels plus this one make four, so this level clears the desert.
		for (int i = 0; i < 3; i++)
			score.TallyLevelScore();
		// Two enemies and none shot gives the pacifist progress of 100.
		Level(0, 0, 2, 0, 0, 0);
		PlayEndLevel();
		List<string> reports = PlayGamesPlatform.Reports;
		// Nothing is sent before the sign-in has answered.
		Assert.Empty(reports);
		PlayGamesPlatform.SignInWaits = false;
		// Finishing the sign-in lets the held score and achievement progress go out.
		PlayGamesPlatform.FinishSignIn();
		Assert.Contains("score LEADERBOARD_ID_HARD " + (long)score.GameScore, reports);
		Assert.Contains("progress ACHIEVEMENT_ID_COMPLETED_DESERT 100", reports);
		Assert.Contains("progress ACHIEVEMENT_ID_PACIFIST 100", reports);

		// Shooting one enemy reports pacifist 0; the earlier 100 stays the only other pacifist
		// line.
		Level(0, 0, 2, 1, 1, 1);
		PlayEndLevel();
		// One more score line, two in all, for the second level.
		Assert.Equal(2, reports.Count(r => r.StartsWith("score ")));
		Assert.Equal(new[] { "progress ACHIEVEMENT_ID_PACIFIST 0", "progress ACHIEVEMENT_ID_PACIFIST 100" }, reports.Where(r => r.Contains("PACIFIST")));

		// A fresh platform whose sign-in fails: the first end of level after it is played, its
		// reports are cleared, and a second one must send nothing.
		PlayGamesPlatform.Reset();
		PlayGamesPlatform.AuthenticateSucceeds = false;
		PlayGamesPlatform.Activate();
		PlayEndLevel();
		reports.Clear();
		PlayEndLevel();
		Assert.Empty(reports);
	}

	[Fact]
	public void WatchedAdMakesBulletsHurtBossesTwice()
	{
		score.StartNewGame(Difficulty.Easy);
		// With an ad ready, the summary offers the ad button.
		Advertisement.ReadyAd();
		Level(0, 0, 0, 0, 0, 0);
		PlayEndLevel();
		ToSummary();
		Assert.True(summary.adBtn.activeSelf);
		manager.WatchAd();
		Assert.True(AdRewardsManager.bulletsDoExtraDamage);
		Assert.True(summary.adDetail.activeSelf);
		Assert.NotEmpty(summary.adDetailText.text);
		// After watching, the ad button is hidden and the manager takes no more button presses.
		Assert.False(summary.adBtn.activeSelf || manager.buttonsCanBePressed);

		// Don on Easy has 3 health: two doubled hits kill him. He can be hit again once his
		// throw animation's event has sent the boomerang out.
		AudioController audio = Add<AudioController>("Audio");
		audio.loopSource = Add<AudioSource>("Loop");
		audio.bossVoxSource = Add<AudioSource>("BossVox");
		GameObject don = Go("Don");
		Animator anim = don.AddComponent<Animator>();
		don.AddComponent<SpriteRenderer>();
		don.AddComponent<Rigidbody2D>();
		don.AddComponent<BoxCollider2D>();
		// The sight box on the Sight layer, and a ground check and boomerang spawn as children.
		Add<BoxCollider2D>("LOSCollider", don).gameObject.layer = LayerMask.NameToLayer("Sight");
		Go("GroundCheck", don);
		Go("BoomerangSpawn", don);
		Don_Master boss = don.AddComponent<Don_Master>();
		boss.boomerang = Add<Boomerang>("Boomerang").gameObject;
		boss.hurtSounds = new AudioClip[1];
		// One frame so Don starts up before he is hit.
		EngineHost.Frame();
		GameObject shot = Go("Bullet");
		shot.layer = LayerMask.NameToLayer("Bullet");
		shot.AddComponent<SpriteRenderer>();
		shot.AddComponent<BoxCollider2D>();
		BulletScript bullet = shot.AddComponent<BulletScript>();
		// A doubled hit takes 2 of his 3 health, which does not yet reach state 6.
		boss.TakeDamage(1, bullet, "Player");
		Assert.NotEqual(6, anim.GetInteger("AnimState"));
		don.SendMessage("ThrowBoomerang");
		boss.TakeDamage(1, bullet, "Player");
		// After the boomerang is thrown, the second doubled hit finishes him and he enters state
		// 6.
		Assert.Equal(6, anim.GetInteger("AnimState"));

		// The ad is used up: no button on the next end of level.
		PlayEndLevel();
		// A new end of level with the reward already used must not offer the ad again.
		ToSummary();
		Assert.False(summary.adBtn.activeSelf);
	}

	[Fact]
	public void RatingPromptComesWhenDueRemindLaterWaitsFifteenTrainsAndNoEndsIt()
	{
		score.StartNewGame(Difficulty.Normal);
		Add<RatingPromptPlugin>("RatingPromptPlugin");
		PermanentStatTracker.EndLevel(false);
		// Clears any prompt already due from earlier play by answering true until none is due.
		while (PermanentStatTracker.ShouldUserBePromptedForAppRating())
			JavaPluginStandIn.AnswerRatingPrompt(true);
		// Ends levels until a prompt is due, then answers true.
		while (!PermanentStatTracker.ShouldUserBePromptedForAppRating())
			PermanentStatTracker.EndLevel(false);
		JavaPluginStandIn.AnswerRatingPrompt(true);
		// Fourteen levels after that answer, no prompt is due yet.
		for (int i = 0; i < 14; i++)
			PermanentStatTracker.EndLevel(false);
		Assert.False(PermanentStatTracker.ShouldUserBePromptedForAppRating());

		Level(0, 0, 0, 0, 0, 0);
		// The fifteenth end of level, played in the scene, shows the prompt exactly once.
		PlayEndLevel();
		ToSummary();
		Assert.Equal(1, JavaPluginStandIn.RatingPrompts);
		// Answering false stops the prompts: thirty more levels bring none.
		JavaPluginStandIn.AnswerRatingPrompt(false);
		for (int i = 0; i < 30; i++)
			PermanentStatTracker.EndLevel(false);
		Assert.False(PermanentStatTracker.ShouldUserBePromptedForAppRating());
		share.ShareOnAndroid();
		Assert.Equal(1, JavaPluginStandIn.Shares);
	}

	[Fact]
	public void GameOverWaitsTenSecondsThenLoadsEndLevel()
	{
		score.StartNewGame(Difficulty.Normal);
		score.gameOver = true;
		Add<GameOver>("GameOver");
		EngineHost.Run(9.9f);
		// Before 10 s the active scene is still the unnamed one the test starts in.
		Assert.Equal("", SceneManager.GetActiveScene().name);
		EngineHost.Run(0.2f);
		Assert.Equal("EndLevel", SceneManager.GetActiveScene().name);
		// The manager built by this load is the singleton instance.
		Assert.Same(manager, EndLevelManager.instance);
	}

	[Fact]
	public void EachAreaIsCompletedOnceByClearingItsLastLevel()
	{
		PlayGamesPlatform.Activate();
		score.StartNewGame(Difficulty.Normal);
		bool died = false;
		// Four levels per area make sixteen, and each pass loads EndLevel once and runs one frame.
		while (score.LevelsCompleted < 16)
		{
			Level(0, 0, 1, 1, 1, 1);
			// A death after the desert's last level counts no level and completes nothing.
			score.playerDied = score.LevelsCompleted == 4 && !died;
			// died lets the death happen only once; otherwise LevelsCompleted would stay at 4 and
			// the loop would never end.
			died |= score.playerDied;
			SceneManager.LoadScene("EndLevel");
			EngineHost.Frame();
		}
		// Each area's completion progress must appear exactly twice among the reports.
		foreach (string area in new[] { "DESERT", "FOREST", "MOUNTAINS", "PLAINS" })
			Assert.Equal(2, PlayGamesPlatform.Reports.Count(r => r.StartsWith("progress ACHIEVEMENT_ID_COMPLETED_" + area)));
	}
}
