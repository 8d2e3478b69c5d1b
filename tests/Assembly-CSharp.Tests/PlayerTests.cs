/*
 * Drives the player's scene in play-mode style: most tests build a level by hand with Obj and Box,
 * step the engine with EngineHost.Run, Frames or Frame, and then assert on component state. Level
 * must run before Hud, EnemyShot, FloorDestroyerAt and the asserts, because it fills rob, body,
 * cam, bullets, input and health, which the others read; Hud also needs health. The tests cover
 * the hand-off from Harley, the input buttons, ladders, damage and death, falls after a bounce,
 * the tutorial, HUD animation and outfit frames.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : WorldTest
{
	/// <summary>
	/// Level sets the first six of these fields and Hud sets hud and hearts; xUnit builds a new
	/// instance for each test, so they start empty every time.
	/// </summary>
	InputController input;
	PlayerController rob;
	PlayerHealth health;
	Rigidbody2D body;
	CameraScript cam;
	ObjectPool bullets;
	UIController hud;
	DisplayHealth hearts;

	/// <summary>
	/// The parent is set before the position, and the position is in world space, so the object
	/// lands at (x, y, 0) wherever the parent is.
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		if (parent) go.transform.SetParent(parent.transform);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static void Box(GameObject go, float w, float h, bool trigger)
	{
		var c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
	}

	/// <summary>
	/// A solid strip 20 wide and 0.2 thick. Level puts one at y -0.5, so it spans -0.6 to -0.4 and
	/// the player's GroundCheck at -0.55 lies inside it.
	/// </summary>
	static void Ground(float y) { var g = Obj("Ground", 0, y); g.layer = 8; Box(g, 20, 0.2f, false); }

	// What the level scene holds around the player, who stands on a floor at (x, 0).
	void Level(float x = 0, float gravity = 0)
	{
		// A fresh Normal game is started before any component exists, so the score, lives and
		// counters that the HUD and health code read begin from known values.
		ScoreManager.Instance.StartNewGame(Difficulty.Normal);
		Obj("Inventory").AddComponent<ItemsInventory>();
		var audio = Obj("Audio").AddComponent<AudioController>();
		audio.fxSource = audio.gameObject.AddComponent<AudioSource>();
		var opts = Obj("Options");
		// The object stays inactive while Options is added, so masterMix is assigned before the
		// component's Awake runs on activation.
		opts.SetActive(false);
		opts.AddComponent<Options>().masterMix = new AudioMixer();
		opts.SetActive(true);
		// The pool holds exactly one bullet, so the shooting step can take that object beforehand
		// and expect the shot to activate the very same one.
		var bullet = EngineHost.CreatePrefab("Bullet");
		bullet.layer = LayerMask.NameToLayer("Bullet");
		bullet.AddComponent<SpriteRenderer>();
		Box(bullet, 0.1f, 0.1f, true);
		bullet.AddComponent<BulletScript>();
		bullets = Obj("BulletPool").AddComponent<ObjectPool>();
		bullets.pooledObject = bullet;
		bullets.pooledAmount = 1;
		Obj("Pools").AddComponent<PoolManager>().bulletPool = bullets;
		input = Obj("Input").AddComponent<InputController>();
		// The safe button needs a child Image. The up button starts hidden; the ladder test
		// expects it to show near a ladder and hide again at the top.
		input.openSafeButton = Obj("SafeButton");
		Obj("ChildImage", parent: input.openSafeButton).AddComponent<Image>();
		input.upButton = Obj("UpButton");
		input.upButton.SetActive(false);

		// The player stands at (x, 0) with GroundCheck 0.55 below and the gun 0.3 to the right.
		// His child trigger, tagged Player and as big as his 0.5 by 1 body, carries the
		// LadderDetector.
		var p = Obj("Rob", x, 0, tag: "PlayerObj");
		Obj("GroundCheck", x, -0.55f, p);
		var gun = Obj("Gun", x + 0.3f, 0, p);
		var t = Obj("Trigger", x, 0, p, "Player");
		Box(t, 0.5f, 1, true);
		t.AddComponent<LadderDetector>();
		body = p.AddComponent<Rigidbody2D>();
		// The stand-in has no collision response: a floor can't hold up a falling body.
		body.gravityScale = gravity;
		Box(p, 0.5f, 1, false);
		p.AddComponent<SpriteRenderer>();
		p.AddComponent<Animator>();
		rob = p.AddComponent<PlayerController>();
		rob.state = PlayerState.Standing;
		rob.gun = gun.transform;
		health = p.AddComponent<PlayerHealth>();
		Ground(-0.5f);
		var camera = Obj("Camera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		cam = camera.AddComponent<CameraScript>();
		// The camera starts on the player; tests check its target moving to Harley and back, and
		// to BossStart.
		cam.target = cam.player = p;
		rob.camScript = cam;
	}

	void Hud()
	{
		hud = Obj("HUD").AddComponent<UIController>();
		// Each counter display gets a RectTransform and one child Text, and the asserts read that
		// text as GetComponentsInChildren<Text>()[0].
		GameObject Display(string n) { var d = Obj(n); d.AddComponent<RectTransform>(); Obj("Text", parent: d).AddComponent<Text>(); return d; }
		hud.tntDisplay = Display("TNT");
		hud.livesDisplay = Display("Lives");
		hud.lootDisplay = Display("Loot");
		hud.badgeDisplay = Display("Badges");
		hud.healthDisplay = Display("Health");
		hud.livesImage = Obj("LivesImage").AddComponent<Image>();
		// These timings are what the slide test measures: an element is fully in at x 0 after 1 s,
		// and after displayTime it is hidden back at -200.
		hud.speedIn = hud.speedOut = 20;
		hud.displayTime = 2;
		hud.offscreenXPosition = 200;
		hearts = Obj("Hearts").AddComponent<DisplayHealth>();
		hearts.playerHealth = health;
		hearts.healthDisplayContentPanel = Obj("HeartPanel");
		// Both sprites are empty because FullHearts tells them apart only by reference to
		// fullHeart.
		hearts.fullHeart = Sprite.Create(null, new Rect(), Vector2.zero);
		hearts.emptyHeart = Sprite.Create(null, new Rect(), Vector2.zero);
	}

	/// <summary>
	/// The button stays inactive while childImage and value are set, so its Awake sees them when it
	/// is switched on.
	/// </summary>
	static InputButton Button(InputButtons value)
	{
		var go = Obj(value.ToString());
		go.SetActive(false);
		var b = go.AddComponent<InputButton>();
		b.childImage = go.AddComponent<Image>();
		b.value = value;
		go.SetActive(true);
		return b;
	}

	/// <summary>
	/// Counts heart images under the panel that show fullHeart: five at full health, four after one
	/// hit.
	/// </summary>
	int FullHearts()
	{
		int n = 0;
		foreach (var h in hearts.healthDisplayContentPanel.GetComponentsInChildren<Image>())
			if (h.sprite == hearts.fullHeart) n++;
		return n;
	}

	/// <summary>
	/// Fires the pooled bullet one unit left of the player, with "Gus" as the shooter name; each
	/// such hit in the health test costs one heart.
	/// </summary>
	void EnemyShot() =>
		PoolManager.instance.GetBullet(rob.transform.position + Vector3.left, Quaternion.identity, true, "Gus", 1).SetActive(true);

	[Fact]
	public void HarleyHandsThePlayerToTheTrainAndTheButtonsDriveHim()
	{
		Level(-3);
		Hud();
		// The player starts parented to Harley at x -3 and riding, with the camera on Harley.
		var harley = Obj("Harley", -3).AddComponent<Harley>();
		harley.rob = rob;
		harley.camScript = cam;
		cam.target = harley.gameObject;
		rob.transform.SetParent(harley.transform);
		rob.state = PlayerState.RidingHorse;
		rob.trainJumpForce = Vector2.zero;

		// One second is enough for Harley to let the player go: he is unparented, standing and the
		// camera target again.
		EngineHost.Run(1f);
		Assert.Null(rob.transform.parent);
		Assert.Equal(PlayerState.Standing, rob.state);
		Assert.Same(rob.gameObject, cam.target);
		Assert.Equal(new Vector2(10, -8), hud.healthDisplay.GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal(5, FullHearts());
		Assert.Equal("2", hud.livesDisplay.GetComponentsInChildren<Text>()[0].text);

		var right = Button(InputButtons.Right);
		float x = rob.transform.position.x;
		right.ButtonPressed();
		EngineHost.Run(0.5f);
		Assert.Equal(PlayerState.Running, rob.state);
		// Half a second of running must carry him more than 0.8 units to the right.
		Assert.True(rob.transform.position.x > x + 0.8f);
		right.ButtonReleased();
		var left = Button(InputButtons.Left);
		left.ButtonPressed();
		EngineHost.Frames(2);
		Assert.False(rob.facingRight);
		left.ButtonReleased();

		var down = Button(InputButtons.Down);
		down.ButtonPressed();
		EngineHost.Frame();
		Assert.Equal(PlayerState.Ducking, rob.state);
		down.ButtonReleased();

		// The pool has a single bullet, so this is the object the shot must fire. ShotsFired is
		// read first because the check is relative to it.
		var shot = bullets.GetPooledObject();
		int fired = PermanentStatTracker.GetStat(Stats.ShotsFired);
		var shoot = Button(InputButtons.Shoot);
		shoot.ButtonPressed();
		EngineHost.Frame();
		shoot.ButtonReleased();
		Assert.True(shot.activeSelf);
		Assert.Equal("Player", shot.GetComponent<BulletScript>().whoFired);
		Assert.Equal(ItemsInventory.instance.bulletDmg, shot.GetComponent<BulletScript>().dmgAmt);
		Assert.Equal(1, ScoreManager.Instance.shotsFired);
		Assert.Equal(fired + 1, PermanentStatTracker.GetStat(Stats.ShotsFired));

		var jump = Button(InputButtons.Jump);
		jump.ButtonPressed();
		// Jump is held for two frames before the Jumping state and the upward velocity are
		// checked.
		EngineHost.Frames(2);
		jump.ButtonReleased();
		Assert.Equal(PlayerState.Jumping, rob.state);
		Assert.True(body.velocity.y > 0);

		// Velocity is zeroed so that leftover jump motion cannot move him. With input locked, a
		// held right button must leave input.right false and x unchanged.
		body.velocity = Vector2.zero;
		x = rob.transform.position.x;
		input.InputIsLocked = true;
		right.ButtonPressed();
		EngineHost.Run(0.3f);
		Assert.False(input.right);
		Assert.Equal(x, rob.transform.position.x);
	}

	[Fact]
	public void LadderOffersUpAndThePlayerClimbsOutAtTheTopAndBackDownIntoTheCarThenMeetsTheBoss()
	{
		// The upper floor at 1.5 is where the climb ends. The ladder spans y -0.2 to 2.2 and x 0
		// to 0.4, so it overlaps the player's trigger, which spans x -0.25 to 0.25, from the
		// start.
		Level();
		Ground(1.5f);
		var ladder = Obj("Ladder", 0.2f, 1, tag: "Ladder");
		Box(ladder, 0.4f, 2.4f, true);
		Obj("UpperClimbOutPoint", 0.2f, 2, ladder);
		Obj("LowerClimbOutPoint", 0.2f, 0, ladder);

		// Two frames let the trigger contact register before ladderAvailable and the up button are
		// checked.
		EngineHost.Frames(2);
		Assert.True(rob.ladderAvailable);
		Assert.True(input.upButton.activeSelf);
		input.ButtonPressed(InputButtons.Up);
		EngineHost.Frame();
		Assert.Equal(PlayerState.Climbing, rob.state);
		// Two seconds of climbing end with him placed exactly at UpperClimbOutPoint (0.2, 2), and
		// upstairs.
		EngineHost.Run(2f);
		Assert.Equal(new Vector3(0.2f, 2, 0), rob.transform.position);
		Assert.Equal(PlayerState.Standing, rob.state);
		Assert.False(input.upButton.activeSelf);
		Assert.False(cam.playerIsDownstairs);

		// Pressing down from the top takes him back to the lower point's height, 0, and marks the
		// camera downstairs.
		input.ButtonPressed(InputButtons.Down);
		EngineHost.Run(2f);
		Assert.Equal(0f, rob.transform.position.y);
		Assert.True(cam.playerIsDownstairs);

		// BossStart overlaps the player at the lower point, so one frame of contact moves the
		// camera onto it.
		var bossStart = Obj("BossStart", 0.2f, 0, tag: "BossStart");
		Box(bossStart, 1, 1, true);
		EngineHost.Frame();
		Assert.Same(bossStart, cam.target);
	}

	[Fact]
	public void HitsCostHeartsAndDeathCostsALifeAndEndsTheLevel()
	{
		Level();
		Hud();
		int celebrations = 0;
		// Because the player is engaged with the boss, a hit invokes BossCelebration, which is
		// counted here.
		health.engagedWithBoss = true;
		health.BossCelebration = () => celebrations++;
		EngineHost.Frame();
		// This is a baseline, since the cause-of-death count is compared relative to it.
		int gusKills = PermanentStatTracker.GetCauseOfDeath("Gus");

		// The first hit takes health from 5 to 4, empties one heart, vibrates once and celebrates
		// once.
		EnemyShot();
		EngineHost.Run(0.3f);
		Assert.Equal(4, health.currentHealth);
		Assert.Equal(4, FullHearts());
		Assert.Equal(1, EngineHost.VibrateCount);
		Assert.Equal(1, celebrations);
		// Still blinking: the next hit is ignored.
		EnemyShot();
		EngineHost.Run(0.3f);
		Assert.Equal(4, health.currentHealth);

		// Another 1.5 s ends the blinking, so the next hit counts. Health is forced to 1 so that
		// this hit kills.
		EngineHost.Run(1.5f);
		health.currentHealth = 1;
		// With vibration switched off, the count stays at 1 through the fatal hit.
		Options.instance.ToggleVibration();
		EnemyShot();
		EngineHost.Run(0.3f);
		Assert.False(rob.alive);
		Assert.Equal(1, EngineHost.VibrateCount);
		Assert.Equal(gusKills + 1, PermanentStatTracker.GetCauseOfDeath("Gus"));
		Assert.Equal(2, ScoreManager.Instance.Lives);
		Assert.True(ScoreManager.Instance.playerDied);
		Assert.False(ScoreManager.Instance.gameOver);
		// Because lives remain, the level then ends in EndLevel rather than GameOver.
		EngineHost.Run(2f);
		Assert.Equal("EndLevel", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// A trigger band 20 wide and 1 high at height y, with FollowPlayer pointed at the player;
	/// reaching it counts as falling off.
	/// </summary>
	GameObject FloorDestroyerAt(float y)
	{
		var fd = Obj("FloorDestroyer", 0, y);
		Box(fd, 20, 1, true);
		fd.AddComponent<FollowPlayer>().player = rob.transform;
		fd.AddComponent<FloorDestroyer>();
		return fd;
	}

	[Fact]
	public void AFallAfterABounceBlamesAKnownThrowerAndTheLastLifeEndsTheGame()
	{
		// These are baselines, compared after both runs.
		int fell = PermanentStatTracker.GetCauseOfDeath("Fall"), thrown = PermanentStatTracker.GetCauseOfDeath("Moody_Thrown");
		// Thrown up and past the end of the floor: by a safe's blast, a thrower the stats don't know,
		// it is a plain fall; by Moody, on the last life, his throw.
		foreach (string thrower in new[] { "Explosion_Safe", "Moody" })
		{
			// Gravity 1 is used here so that the bounced player actually falls.
			Level(0, 1);
			// Adding 1 - Lives leaves exactly one life for the Moody run (from 3 it adds -2); the
			// safe run adds 0.
			ScoreManager.Instance.AddLives(thrower == "Moody" ? 1 - ScoreManager.Instance.Lives : 0);
			FloorDestroyerAt(-5);
			EngineHost.Frame();
			// The bounce throws him up and to the right, past the floor's end at x 10, and down to
			// the band at y -5.
			rob.BouncePlayer(new Vector3(600, 300), thrower);
			EngineHost.Run(4.5f);
			Assert.Equal(thrower == "Moody" ? "GameOver" : "EndLevel", SceneManager.GetActiveScene().name);
		}
		Assert.Equal(fell + 1, PermanentStatTracker.GetCauseOfDeath("Fall"));
		Assert.Equal(0, PermanentStatTracker.GetCauseOfDeath("Explosion_Safe_Thrown"));
		Assert.Equal(thrown + 1, PermanentStatTracker.GetCauseOfDeath("Moody_Thrown"));
		Assert.True(ScoreManager.Instance.gameOver);
	}

	/// <summary>
	/// Registers a Tutorial scene whose builder runs Level and puts a Tutorial on the player, then
	/// loads it. The closure fills tutorial while the scene is built, so the value is read only
	/// after the two frames.
	/// </summary>
	Tutorial TutorialScene()
	{
		Tutorial tutorial = null;
		EngineHost.RegisterScene("Tutorial", () =>
		{
			Level();
			tutorial = rob.gameObject.AddComponent<Tutorial>();
			tutorial.msgPanel = Obj("MessagePanel");
			tutorial.msgText = Obj("MessageText").AddComponent<Text>();
			tutorial.enemy = Obj("Guard");
			tutorial.enemy.SetActive(false);
		});
		SceneManager.LoadScene("Tutorial");
		EngineHost.Frames(2);
		return tutorial;
	}

	[Fact]
	public void TheTutorialSavesAFallingPlayer()
	{
		var tutorial = TutorialScene();
		// He is dropped into the floor destroyer band; in the tutorial he is put back at the
		// origin alive, a message opens and time stops.
		rob.transform.position = new Vector3(0, -5, 0);
		FloorDestroyerAt(-5);
		EngineHost.Frame();
		Assert.Equal(Vector3.zero, rob.transform.position);
		Assert.True(rob.alive);
		Assert.True(tutorial.msgPanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void TutorialSectionsShowOnceAndCongratsEndsIt()
	{
		var tutorial = TutorialScene();
		int tnt = ItemsInventory.instance.tntCount;
		// Welcome appears twice, and its second entry expects 0 pages, which proves each section
		// shows only once. Each page count is the number of CloseMessage calls that empty that
		// message.
		string[] sections = { "Welcome", "SuccesfulJump", "Climbing", "Robbing", "Fighting", "Healing", "Safes", "Welcome" };
		int[] pages = { 3, 1, 1, 1, 3, 4, 5, 0 };
		for (int i = 0; i < sections.Length; i++)
		{
			// Each section is a trigger at the player's spot, so one frame of overlap opens it.
			Obj(sections[i], 0, 0).AddComponent<BoxCollider2D>().isTrigger = true;
			EngineHost.Frame();
			int shown = 0;
			// Closes pages until the panel hides; while any page shows, input is locked and
			// timeScale is 0.
			for (; tutorial.msgPanel.activeSelf; shown++)
			{
				Assert.True(input.InputIsLocked);
				Assert.Equal(0f, Time.timeScale);
				tutorial.CloseMessage();
			}
			Assert.Equal(pages[i], shown);
			Assert.Equal(1f, Time.timeScale);
		}
		// Some section along the way switches on the guard and grants one TNT.
		Assert.True(tutorial.enemy.activeSelf);
		Assert.Equal(tnt + 1, ItemsInventory.instance.tntCount);

		// Congrats has a single page. Closing it loads MainMenu, clears PlayTutorial and writes
		// Options.dat under this test's data path.
		Obj("Congrats", 0, 0).AddComponent<BoxCollider2D>().isTrigger = true;
		EngineHost.Frame();
		tutorial.CloseMessage();
		EngineHost.Frame();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.False(Options.instance.PlayTutorial);
		Assert.True(System.IO.File.Exists(dataPath + "/Options.dat"));
	}

	[Fact]
	public void HudCountersSlideInAndOutOneUpFlashesAndTheTimerCounts()
	{
		Level();
		Hud();
		var timer = Obj("Timer").AddComponent<Text>();
		timer.gameObject.AddComponent<Timer>();
		EngineHost.Frame();
		var loot = hud.lootDisplay.GetComponent<RectTransform>();

		// Loot slides in to x 0 within 1 s showing "$0". After the 2 s displayTime it is hidden at
		// -200.
		hud.DisplayElement(MainLevelUI.Loot);
		EngineHost.Run(1f);
		Assert.Equal(0f, loot.anchoredPosition.x);
		Assert.Equal("$0", hud.lootDisplay.GetComponentsInChildren<Text>()[0].text);
		EngineHost.Run(2f);
		Assert.False(hud.lootDisplay.activeSelf);
		Assert.Equal(-200f, loot.anchoredPosition.x);

		// The one-up flash hides the lives display within three frames and shows it again within a
		// second.
		hud.GetOneUp();
		EngineHost.Frames(3);
		Assert.False(hud.livesDisplay.activeSelf);
		EngineHost.Run(1f);
		Assert.True(hud.livesDisplay.activeSelf);

		// About 65 s have now passed since the Timer started, shown as minutes and seconds,
		// "1:05".
		EngineHost.Run(61f);
		Assert.Equal("1:05", timer.text);
	}

	[Fact]
	public void AWornOutfitsSheetReplacesThePlayersFrames()
	{
		// Owns and wears Rob_Black; the finally block puts Normal back even if an assert fails.
		OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Black);
		OutfitManager.ChangeOutfit(Outfits.Rob_Black);
		try
		{
			var p = Obj("Rob");
			p.AddComponent<SpriteRenderer>();
			var frames = p.AddComponent<AnimationReceiver>();
			frames.spriteSheet = Resources.Load("Outfits/Normal") as TextAsset;
			frames.frameSize = new Vector2(80, 80);
			p.AddComponent<OutfitController>();
			EngineHost.Frame();
			// With Rob_Black worn, frame 31 must come out as the sprite named Rob_Black_31 even
			// though the Normal sheet was assigned.
			frames.currentFrame = 31;
			EngineHost.Frame();
			Assert.Equal("Rob_Black_31", p.GetComponent<SpriteRenderer>().sprite.name);
		}
		finally
		{
			OutfitManager.ChangeOutfit(Outfits.Normal);
		}
	}
}
