// Example host: does the engine's part of starting the game. It builds the MainMenu scene from the
// game's classes as the scene file holds them (other scenes load empty), runs the frames and reads
// clicks from standard input, one "<objectName> <Method>" a line, delivered by SendMessage as the
// engine's UI delivers them; after each it prints the active scene and the texts and buttons shown.
// Saves go to persistentDataPath: the PERSISTENT_DATA_PATH environment variable sets it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the main menu through local helpers that record every created object in made, then loads
// the scene, runs the intro frames and turns each input line into a SendMessage to a recorded
// object, printing the result with Show. The list made is shared by the scene builder, the input
// loop and Show, so only objects built here can be clicked or shown. The builder is registered
// before MainMenu is loaded.
var made = new List<GameObject>();

// Sets the active flag before parenting, and records the object so it can be found by name later;
// a null parent leaves it at the root.
GameObject Make(string name, GameObject parent = null, bool active = true)
{
	var go = new GameObject(name);
	go.SetActive(active);
	if (parent) go.transform.SetParent(parent.transform);
	made.Add(go);
	return go;
}

GameObject Button(string name, GameObject parent = null)
{
	var go = Make(name, parent);
	go.AddComponent<Button>();
	return go;
}

// Gives the object a Text holding the given string, then adds T beside it and returns that
// component, so callers get a RectTransform or a display script.
T Text<T>(string name, GameObject parent, string text = "") where T : Component
{
	var go = Make(name, parent);
	go.AddComponent<Text>().text = text;
	return go.AddComponent<T>();
}

EngineHost.RegisterScene("MainMenu", () =>
{
	Make("Options").AddComponent<Options>().masterMix = new AudioMixer();
	Make("ItemsInventory").AddComponent<ItemsInventory>();

	var menu = Make("MainMenu").AddComponent<MainMenu>();
	menu.rob = Make("Rob").AddComponent<Animator>();
	menu.title = Make("Title").AddComponent<Animator>();
	menu.newGameButton = Button("NewGame");
	menu.newButton = Button("New");
	menu.loadButton = Button("Continue");
	menu.optionsButton = Button("OptionsButton");
	menu.optionsButton.AddComponent<Animator>();
	menu.otherbuttons = new[] { Button("StatsButton"), Button("HighScores"), Button("Achievements") };

	// The background panels start inactive, so their children stay out of Show until the menu
	// activates the panel.
	menu.newGameBG = Make("NewGameBG", active: false);
	menu.newGamePanel = Make("NewGamePanel", menu.newGameBG).AddComponent<Animator>();
	// One NewGameButton per Difficulty value, named after that value, which is the name an input
	// line must use to click it.
	foreach (Difficulty d in Enum.GetValues(typeof(Difficulty)))
	{
		var b = Button(d.ToString(), menu.newGamePanel.gameObject).AddComponent<NewGameButton>();
		b.difficulty = d;
		b.mainMenu = menu;
	}

	menu.optionsBG = Make("OptionsBG", active: false);
	var panel = Make("OptionsPanel", menu.optionsBG);
	menu.optionsPanel = panel.AddComponent<Animator>();
	var layout = panel.AddComponent<MainMenu_OptionsPanel>();
	layout.panel = panel.AddComponent<RectTransform>();
	var rows = new Dictionary<OptionVals, OptionsBtn>();
	var labels = new Dictionary<OptionVals, RectTransform>();
	foreach (OptionVals o in Enum.GetValues(typeof(OptionVals)))
	{
		var b = rows[o] = Button(o.ToString(), panel).AddComponent<OptionsBtn>();
		// Only the Tutorial label is placed under its own button; the others sit directly on the
		// panel.
		labels[o] = Text<RectTransform>(o + "Label", o == OptionVals.Tutorial ? b.gameObject : panel, o.ToString());
		b.optionVal = o;
		b.tickSource = b.gameObject.AddComponent<AudioSource>();
		// Show marks a button "[x]" when any Image on it or below it is enabled, so this check
		// mark is what reports a ticked option.
		b.checkMark = Make(o + "Check", b.gameObject).AddComponent<Image>();
	}
	rows[OptionVals.Tutorial].gameObject.AddComponent<PlayTutorial>().mainMenu = menu;
	(layout.musicText, layout.sfxText, layout.vibrationText) = (labels[OptionVals.Music], labels[OptionVals.SFX], labels[OptionVals.Vibration]);
	layout.musicChk = rows[OptionVals.Music].GetComponent<RectTransform>();
	layout.sfxChk = rows[OptionVals.SFX].GetComponent<RectTransform>();
	layout.vibrationChk = rows[OptionVals.Vibration].GetComponent<RectTransform>();
	layout.tutorialButton = rows[OptionVals.Tutorial].gameObject;

	menu.statsBG = Make("StatsBG", active: false);
	var stats = Make("StatsPanel", menu.statsBG);
	menu.statsPanel = stats.AddComponent<Animator>();
	foreach (Stats s in Enum.GetValues(typeof(Stats)))
		Text<StatDisplay>(s.ToString(), stats).stat = s;
	// Find searches direct children by name, which works because each stat text was named after
	// its Stats value.
	stats.transform.Find(nameof(Stats.AllTimeLoot)).GetComponent<StatDisplay>().displayAsCurrency = true;
	Text<CODDisplay>("CommonCauseOfDeath", stats);
	Text<CODDisplay>("RecentCauseOfDeath", stats).allTimeCOD = false;

	var smoke = EngineHost.CreatePrefab("Smoke");
	smoke.AddComponent<SpriteRenderer>();
	smoke.AddComponent<MainMenu_SmokePoof>();
	var pool = Make("SmokePool").AddComponent<ObjectPool>();
	pool.pooledObject = smoke;
	var train = Make("MenuTrain").AddComponent<MainMenu_Train>();
	train.transform.position = new Vector3(-12, -3, 0);
	train.smokePool = pool;
	train.smokeSpawn = Make("SmokeStack", train.gameObject).transform;
	train.caboose = Make("Caboose", train.gameObject).transform;
	// The caboose trails the engine by 6 units, and the train starts at x -12 while its stop point
	// is at x 12.
	train.caboose.localPosition = new Vector3(-6, 0, 0);
	train.start = Make("TrainStart").transform;
	train.start.position = new Vector3(-12, 0, 0);
	train.stop = Make("TrainStop").transform;
	train.stop.position = new Vector3(12, 0, 0);
});

SceneManager.LoadScene("MainMenu");
EngineHost.Run(9); // the intro
Show();
for (string line; (line = Console.ReadLine()) != null;)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// Blank lines and lines without exactly two words are skipped without output.
	if (words.Length != 2) continue;
	// The last match wins when names repeat; destroyed objects test false and are passed over.
	var target = made.LastOrDefault(g => g && g.name == words[0]);
	if (target) target.SendMessage(words[1]);
	else Console.WriteLine("no object " + words[0]);
	// Two frames let the message take effect before the state is printed.
	EngineHost.Run(2);
	Show();
}

void Show()
{
	// A child of an inactive panel counts as hidden even if its own flag is on.
	var shown = made.Where(g => g && g.activeInHierarchy).ToList();
	Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
	Console.WriteLine("buttons: " + string.Join(" ", shown.Where(g => g.GetComponent<Button>()).Select(g =>
		g.GetComponentsInChildren<Image>().Any(i => i.enabled) ? g.name + "[x]" : g.name)));
	// Texts holding an empty string are left out of the listing.
	foreach (var g in shown.Where(g => g.GetComponent<Text>() && g.GetComponent<Text>().text != ""))
		Console.WriteLine("  " + g.name + ": " + g.GetComponent<Text>().text);
}
