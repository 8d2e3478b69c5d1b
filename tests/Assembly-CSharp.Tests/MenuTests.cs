/*
 * Wires the menu, options, stats and loading scenes' components in code and checks saving, loading
 * and scene changes through ScoreManager, Options, AdRewardsManager and the saved files under
 * dataPath. Kit builds objects inactive where their fields must be set before Awake, then
 * activates them. Tests advance frames with EngineHost, read the active scene name through
 * Kit.Scene, and use EngineHost.RegisterScene to rebuild a menu when its scene loads.
 * PlayGamesPlatform's AuthenticateSucceeds and Reports fields control and record sign-in and
 * reporting.
 */
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene pieces shared by the menu and store tests, wired as the scenes hold them.</summary>
static class Kit
{
	public static ScoreManager SM => ScoreManager.Instance;
	/// <summary>
	/// The loading test expects an empty name before any scene has been loaded.
	/// </summary>
	public static string Scene => SceneManager.GetActiveScene().name;

	/// <summary>
	/// The active flag is set after parenting; Unity delays Awake on an inactive object until it is
	/// activated, so callers can wire its fields first.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

	public static Options Opts()
	{
		var o = Obj("Options", null, false).AddComponent<Options>();
		// The mixer is assigned while the object is inactive, so it is in place when Options
		// wakes.
		o.masterMix = new AudioMixer();
		o.gameObject.SetActive(true);
		return o;
	}

	/// <summary>A blank image of the given size: only the PNG header that Texture2D.LoadImage reads.</summary>
	public static TextAsset Png(string name, byte size)
	{
		// The first four bytes are the PNG signature's opening, and bytes 19 and 23 are the low
		// bytes of the big-endian width (bytes 16 to 19) and height (20 to 23), so a size of 64
		// reads as 64 by 64; sizes are limited to 255.
		var bytes = new byte[24];
		bytes[0] = 0x89;
		bytes[1] = (byte)'P';
		bytes[2] = (byte)'N';
		bytes[3] = (byte)'G';
		bytes[19] = bytes[23] = size;
		return new TextAsset(name, bytes);
	}

	public static ItemsInventory Inventory()
	{
		var inv = Add<ItemsInventory>("ItemsInventory");
		// One frame lets the inventory run Awake and Start before it is used.
		EngineHost.Frame();
		return inv;
	}
}

public class MenuTests : WorldTest
{
	static MainMenu Menu()
	{
		// The menu stays inactive until every field is set, then is activated at the end.
		var m = Kit.Obj("MainMenu", null, false).AddComponent<MainMenu>();
		m.newGameButton = Kit.Obj("NewGame");
		m.newButton = Kit.Obj("New");
		m.loadButton = Kit.Obj("Load");
		m.optionsButton = Kit.Add<Animator>("Options").gameObject;
		m.otherbuttons = new[] { Kit.Obj("Stats") };
		m.newGameBG = Kit.Obj("NewGameBG", null, false);
		m.optionsBG = Kit.Obj("OptionsBG", null, false);
		m.statsBG = Kit.Obj("StatsBG", null, false);
		// A single Animator serves rob, the title and all three panels.
		m.rob = m.title = m.newGamePanel = m.optionsPanel = m.statsPanel = Kit.Add<Animator>("Anim");
		m.gameObject.SetActive(true);
		return m;
	}

	[Fact]
	public void MenuOffersLoadOnlyWithSaveAndPlaysIntroOnce()
	{
		PlayGamesPlatform.AuthenticateSucceeds = false;
		Kit.Opts();
		Kit.Inventory();
		var m = Menu();
		// The new-game button is still hidden at 7.9 s and shown by 8.1 s.
		EngineHost.Run(7.9f);
		Assert.False(m.newGameButton.activeSelf);
		EngineHost.Run(0.2f);
		Assert.True(m.newGameButton.activeSelf);
		// With no save, neither New nor Load is offered.
		Assert.False(m.loadButton.activeSelf || m.newButton.activeSelf);
		// The failed sign-in turned reporting off.
		PlayGamesPlatform.AuthenticateSucceeds = true;
		// Although sign-in now succeeds, no score is reported; EnableReporting then turns
		// reporting back on for later tests.
		AchievementsAndLeaderboardPlugin.ReportScore(Difficulty.Normal, 100);
		Assert.DoesNotContain(PlayGamesPlatform.Reports, r => r.StartsWith("score"));
		AchievementsAndLeaderboardPlugin.EnableReporting();

		Kit.SM.StartNewGame(Difficulty.Normal);
		// A saved run makes the next menu offer New and Load and keep the intro's new-game button
		// hidden.
		Kit.SM.Save();
		MainMenu again = null;
		EngineHost.RegisterScene("MainMenu", () => again = Menu());
		SceneManager.LoadScene("MainMenu");
		EngineHost.Frames(2);
		Assert.True(again.newButton.activeSelf && again.loadButton.activeSelf);
		Assert.False(again.newGameButton.activeSelf);
	}

	[Fact]
	public void NewGameButtonStartsRunAtItsDifficulty()
	{
		var difficulty = Difficulty.Insane;
		Kit.Opts();
		var inv = Kit.Inventory();
		// A damage of 3 is saved, along with a Hard run at two lives fewer and a granted reward;
		// the new game must reset all of them.
		inv.bulletDmg = 3;
		inv.Save(false);
		Kit.SM.StartNewGame(Difficulty.Hard);
		Kit.SM.AddLives(-2);
		AdRewardsManager.GrantReward();
		var button = Kit.Add<NewGameButton>("Button");
		button.difficulty = difficulty;
		button.mainMenu = Menu();
		EngineHost.Frame();

		button.OnButtonPressed();
		EngineHost.Frame();
		Assert.Equal(difficulty, Kit.SM.Difficulty);
		Assert.Equal(3, Kit.SM.Lives);
		Assert.Equal(1, inv.bulletDmg);
		Assert.False(AdRewardsManager.bulletsDoExtraDamage);
		Assert.Equal("CharIntros", Kit.Scene);
	}

	[Theory]
	[InlineData(1, false, false, "CharIntros")]
	[InlineData(3, false, false, "Loading")]
	[InlineData(16, false, false, "Loading")]
	[InlineData(1, true, false, "Loading")]
	[InlineData(3, false, true, "Store")]
	public void ContinueResumesSavedRunInItsScene(int levels, bool died, bool inStore, string scene)
	{
		// Levels, death and store flags, and loot are saved on a Hard run; the Easy run started in
		// memory must then be replaced by LoadGame.
		Kit.SM.StartNewGame(Difficulty.Hard);
		for (int i = 0; i < levels; i++)
			Kit.SM.TallyLevelScore();
		Kit.SM.playerDied = died;
		Kit.SM.inTheStore = inStore;
		Kit.SM.totalLoot = 1234;
		Kit.SM.Save();
		Kit.SM.StartNewGame(Difficulty.Easy);
		// The reward is granted and its flag cleared, so the first assertion shows that loading
		// sets the flag again.
		AdRewardsManager.GrantReward();
		AdRewardsManager.bulletsDoExtraDamage = false;
		Kit.Opts();
		Kit.Inventory();
		var m = Menu();
		EngineHost.Frame();

		m.LoadGame();
		EngineHost.Frame();
		Assert.True(AdRewardsManager.bulletsDoExtraDamage);
		// The flag is static, so it is cleared to keep it from carrying into later tests.
		AdRewardsManager.bulletsDoExtraDamage = false;
		Assert.Equal(scene, Kit.Scene);
		Assert.Equal(Difficulty.Hard, Kit.SM.Difficulty);
		Assert.Equal(levels, Kit.SM.LevelsCompleted);
		Assert.Equal(1234f, Kit.SM.totalLoot);
	}

	[Fact]
	public void UnreadableSavesLeaveTheStartingOutfitsAndTheRunInMemory()
	{
		// Text that can't be read back as a save.
		File.WriteAllText(dataPath + "/Outfits.dat", "torn");
		// OutfitManager reads its save once a process: a fresh copy of the game's assembly reads it.
		var game = new AssemblyLoadContext("fresh", true).LoadFromAssemblyPath(typeof(OutfitManager).Assembly.Location);
		Assert.Equal("Normal", game.GetType("OutfitManager").GetProperty("OutfitCurrentlyWorn").GetValue(null).ToString());

		// Hard is set in memory before the saves are torn, and it must survive LoadGame, which
		// then goes to CharIntros.
		Kit.SM.StartNewGame(Difficulty.Hard);
		File.WriteAllText(dataPath + "/ScoreManagerData.dat", "torn");
		File.WriteAllText(dataPath + "/AdRewards.dat", "torn");
		Kit.Opts();
		Kit.Inventory();
		var m = Menu();
		EngineHost.Frame();
		m.LoadGame();
		EngineHost.Frame();
		Assert.Equal(Difficulty.Hard, Kit.SM.Difficulty);
		Assert.Equal("CharIntros", Kit.Scene);
	}

	/// <summary>
	/// Clears the level scores, fills in one level's counts and par time, then lets one second pass
	/// as the level's play time.
	/// </summary>
	static void Level(float loot, int civs, int robbed, int enemies, int shot, int fired, int hit, float par)
	{
		var sm = Kit.SM;
		sm.ResetScores();
		sm.lootScored = loot;
		sm.numberOfCivs = civs;
		sm.peopleRobbed = robbed;
		sm.numberOfEnemies = enemies;
		sm.enemiesShot = shot;
		sm.shotsFired = fired;
		sm.shotsHit = hit;
		sm.levelClearTime = par;
		EngineHost.Run(1f);
	}

	[Fact]
	public void LevelSumGivesBonusesPenaltiesAndMultipliers()
	{
		var sm = Kit.SM;
		sm.StartNewGame(Difficulty.Hard);
		// Hard: 1000 loot, all civilians robbed, every enemy shot, 6 of 8 hits, par 100; the
		// scores read 1,000 loot, 2,000 bonus, 0 penalty, x1.0 streak, x2.0 difficulty, and (1000
		// + 2000) × 1.0 × 2.0 = 6,000.
		Level(1000, 4, 4, 3, 3, 8, 6, 100);
		sm.TallyLevelScore();
		Assert.Equal(new[] { "Thorough", "Exterminator", "Sharpshooter", "Speedy" }, sm.Bonuses.Select(b => b.name));
		Assert.Empty(sm.Penalties);
		Assert.Equal(new[] { "1,000", "2,000", "0", "x1.0", "x2.0", "6,000" }, sm.Scores.Values);

		// Few robbed, few shot, 4 of 10 hits and a par of 0.4 earn the four penalties and leave
		// the streak at x1.1.
		Level(2000, 4, 1, 4, 1, 10, 4, 0.4f);
		sm.TallyLevelScore();
		Assert.Empty(sm.Bonuses);
		Assert.Equal(new[] { "Lazy", "Yellow Belly", "Trigger Happy", "Slowpoke" }, sm.Penalties.Select(b => b.name));
		Assert.Equal("x1.1", sm.Scores["streakMultiplier"]);
		Assert.Equal("2,200", sm.Scores["levelScore"]);
		Assert.Equal(2, sm.LevelsCompleted);

		// A death: only its penalty, no level counted, the streak starts over, the loot is banked.
		Level(500, 0, 0, 0, 0, 0, 0, 0.4f);
		sm.playerDied = true;
		sm.TallyLevelScore();
		Assert.Equal("Kicked the Bucket", sm.Penalties.Single().name);
		Assert.Equal("0", sm.Scores["levelScore"]);
		// After the death, a clean level has its streak back at x1.0 and counts as the third
		// level; the 3500 total is 1000 + 2000 + 500, including the death's loot.
		Level(0, 0, 0, 0, 0, 0, 0, 100);
		sm.TallyLevelScore();
		Assert.Equal("x1.0", sm.Scores["streakMultiplier"]);
		Assert.Equal(3, sm.LevelsCompleted);
		Assert.Equal(3500f, sm.totalLoot);
		Assert.Equal(9200f, sm.GameScore);
	}

	static OptionsBtn Toggle(OptionVals value)
	{
		// The check mark Image and the tick AudioSource sit on the button's own object.
		var b = Kit.Add<OptionsBtn>(value.ToString());
		b.optionVal = value;
		b.checkMark = b.gameObject.AddComponent<Image>();
		b.tickSource = b.gameObject.AddComponent<AudioSource>();
		return b;
	}

	static MainMenu_OptionsPanel OptionsPanel()
	{
		var p = Kit.Obj("OptionsPanel", null, false).AddComponent<MainMenu_OptionsPanel>();
		p.panel = p.gameObject.AddComponent<RectTransform>();
		// One RectTransform serves all three texts, and another all three check marks.
		p.musicText = p.sfxText = p.vibrationText = Kit.Add<RectTransform>("Text");
		p.musicChk = p.sfxChk = p.vibrationChk = Kit.Add<RectTransform>("Check");
		p.tutorialButton = Kit.Obj("Tutorial");
		return p;
	}

	[Fact]
	public void OptionTogglesSetMixerAndMarksAndAreReadBackOnNextStart()
	{
		// With the tutorial completed, the panel first opens 640 tall with the tutorial button;
		// once the tutorial is chosen, reopening gives 480 and hides the button.
		Kit.Opts().TutorialHasBeenCompleted = true;
		OptionsBtn[] toggles = { Toggle(OptionVals.Music), Toggle(OptionVals.SFX), Toggle(OptionVals.Vibration) };
		var tutorial = Toggle(OptionVals.Tutorial);
		var panel = OptionsPanel();
		EngineHost.Frame();
		foreach (var t in toggles)
		{
			Assert.True(t.checkMark.enabled);
			t.ButtonWasPressed();
			Assert.False(t.checkMark.enabled);
		}
		panel.gameObject.SetActive(true);
		Assert.Equal(640, panel.panel.sizeDelta.y);
		Assert.True(panel.tutorialButton.activeSelf);
		tutorial.ButtonWasPressed();
		Assert.True(Options.instance.PlayTutorial);
		panel.gameObject.SetActive(false);
		panel.gameObject.SetActive(true);
		Assert.Equal(480, panel.panel.sizeDelta.y);
		Assert.False(panel.tutorialButton.activeSelf);

		// After the reset, the new Options reads the saved toggles: every mark off, vibration and
		// tutorial off, and both mixer volumes at -80.
		EngineHost.Reset();
		var options = Kit.Opts();
		toggles = new[] { Toggle(OptionVals.Music), Toggle(OptionVals.SFX), Toggle(OptionVals.Vibration) };
		EngineHost.Frame();
		Assert.All(toggles, t => Assert.False(t.checkMark.enabled));
		Assert.False(options.VibrationIsEnabled || options.PlayTutorial);
		options.masterMix.GetFloat("musicVol", out float music);
		options.masterMix.GetFloat("sfxVol", out float sfx);
		Assert.Equal(-80f, music);
		Assert.Equal(-80f, sfx);
	}

	[Fact]
	public void StatsPanelShowsTrackerFigures()
	{
		PlayGamesPlatform.Activate();
		// A million in loot must show as dollars with comma groups, and ten deaths by
		// "Moody_Thrown" as "Thrown by Moody".
		PermanentStatTracker.StoleLoot(1000000);
		for (int i = 0; i < 10; i++)
			PermanentStatTracker.ReportDeath("Moody_Thrown");
		var loot = Kit.Add<Text>("Loot");
		loot.gameObject.AddComponent<StatDisplay>().displayAsCurrency = true;
		loot.GetComponent<StatDisplay>().stat = Stats.AllTimeLoot;
		var shots = Kit.Add<Text>("Shots");
		shots.gameObject.AddComponent<StatDisplay>().stat = Stats.ShotsFired;
		var cod = Kit.Add<Text>("COD");
		cod.gameObject.AddComponent<CODDisplay>().allTimeCOD = false;
		EngineHost.Frame();
		Assert.Matches(new Regex(@"^\$\d{1,3}(,\d{3})+$"), loot.text);
		Assert.Equal(PermanentStatTracker.GetStat(Stats.ShotsFired).ToString(), shots.text);
		Assert.Equal("Thrown by Moody", cod.text);
	}

	[Theory]
	[InlineData(false, "Main")]
	[InlineData(true, "Tutorial")]
	public void LoadingScreenPicksBackgroundByLevelsAndLoadsAfterFiveSeconds(bool tutorial, string scene)
	{
		// Four completed levels pick the forest background; the screen clears lootScored, stays in
		// no scene until at least 4.8 s, and by 5.2 s has loaded Main, or Tutorial when the
		// tutorial is not completed.
		Kit.SM.StartNewGame(Difficulty.Normal);
		for (int i = 0; i < 4; i++)
			Kit.SM.TallyLevelScore();
		Kit.SM.lootScored = 50;
		Kit.Opts().TutorialHasBeenCompleted = !tutorial;
		// Built inactive so the renderer, hint text and backgrounds are set before it wakes.
		var screen = Kit.Obj("Loading", null, false).AddComponent<LoadingScreen>();
		screen.gameObject.AddComponent<SpriteRenderer>();
		screen.hintText = Kit.Add<Text>("Hint");
		screen.desertBG = Kit.Png("DesertBG", 64);
		screen.forestBG = Kit.Png("ForestBG", 64);
		screen.mountainBG = Kit.Png("MountainBG", 64);
		screen.plainsBG = Kit.Png("PlainsBG", 64);
		screen.gameObject.SetActive(true);
		EngineHost.Frame();
		Assert.Equal("ForestBG", screen.GetComponent<SpriteRenderer>().sprite.name);
		Assert.NotEqual("", screen.hintText.text);
		Assert.Equal(0f, Kit.SM.lootScored);
		EngineHost.Run(4.8f);
		Assert.Equal("", Kit.Scene);
		EngineHost.Run(0.4f);
		Assert.Equal(scene, Kit.Scene);
	}
}
