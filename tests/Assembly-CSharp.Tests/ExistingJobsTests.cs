/*
 * Checks game parts that need no new code: the camera and its screen sizing, the floor trigger
 * that follows the player, sprite sheets and their cache, help pages, the cameo animator, touch
 * buttons and the store options. Small builders make each scene from bare GameObjects. Rob sets up
 * the input controller, inventory and a new Normal game before the player. Objects whose
 * components read their fields on start are created inactive and switched on after those fields
 * are set.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs whose code was whole once the build ran: camera, sprite sheets, help pages, cameos, touch
/// buttons and the store's options.
/// </summary>
public class ExistingJobsTests : WorldTest
{
	/// <summary>
	/// The colour a touch button's image takes while it is pressed.
	/// </summary>
	static readonly Color Shaded = new Color(0.5f, 0.5f, 0.5f);

	static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// Set before parenting. When active is false, components added later are not started until
		// the object is switched on, which gives callers time to fill their fields.
		go.SetActive(active);
		if (parent) go.transform.SetParent(parent.transform);
		return go;
	}

	// The level's input controller with its safe button.
	static InputController Controls()
	{
		var input = Go("InputController").AddComponent<InputController>();
		input.openSafeButton = Go("OpenSafe");
		Go("ChildImage", input.openSafeButton).AddComponent<Image>();
		return input;
	}

	// The player as the level holds him (still on Harley), with his hitbox child tagged "Player".
	static PlayerController Rob()
	{
		// The input controller and inventory must exist before the player's components are added.
		Controls();
		Go("ItemsInventory").AddComponent<ItemsInventory>();
		ScoreManager.Instance.StartNewGame(Difficulty.Normal);
		var rob = Go("Rob");
		rob.tag = "PlayerObj";
		rob.AddComponent<Rigidbody2D>();
		rob.AddComponent<Animator>();
		rob.AddComponent<SpriteRenderer>();
		Go("GroundCheck", rob);
		var hitbox = Go("Hitbox", rob);
		hitbox.tag = "Player";
		// The trigger hitbox is a child tagged Player, while the root carries the PlayerObj tag.
		hitbox.AddComponent<BoxCollider2D>().isTrigger = true;
		rob.AddComponent<PlayerHealth>();
		return rob.AddComponent<PlayerController>();
	}

	static Camera MainCamera()
	{
		var cam = Go("Main Camera");
		cam.tag = "MainCamera";
		// Ten units back along z, the depth the camera assertions expect; the MainCamera tag makes
		// it the scene's main camera.
		cam.transform.position = new Vector3(0, 0, -10);
		return cam.AddComponent<Camera>();
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Within 0.01 in any direction; the message shows both vectors.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
	}

	[Fact]
	public void CameraLeadsThePlayerWithinItsBoundsAndLocksWhenHeDies()
	{
		var rob = Rob();
		var cam = MainCamera();
		var script = rob.camScript = cam.gameObject.AddComponent<CameraScript>();
		script.target = Go("Harley");
		script.target.transform.position = new Vector3(-3, 1, 0);
		script.player = rob.gameObject;
		EngineHost.Frame();
		// Following the train, the camera sits 1.5 above its target: Harley is at y 1 and the
		// camera at 2.5.
		Near(new Vector3(-3, 2.5f, -10), cam.transform.position);

		script.TargetPlayer();
		rob.transform.position = new Vector3(10, 20, 0);
		EngineHost.Run(5);
		// Facing right it leads 0.8 ahead of him, 10.8. His y of 20 is held to the upper bound,
		// 5.5.
		Near(new Vector3(10.8f, 5.5f, -10), cam.transform.position);
		rob.facingRight = false;
		EngineHost.Run(5);
		// Facing left the lead flips to 0.8 behind, 9.2.
		Near(new Vector3(9.2f, 5.5f, -10), cam.transform.position);

		rob.KillPlayer("Fall");
		EngineHost.Frame();
		rob.transform.position = new Vector3(30, 0, 0);
		EngineHost.Frame();
		// After death the camera stops at x 10 with no lead and ignores his later move to x 30.
		Near(new Vector3(10, 5.5f, -10), cam.transform.position);
	}

	// A 4:3 screen keeps its own size, a lower bound below the train and a wider, raised boss view.
	[Theory]
	[InlineData(1920, 1080, 2.8125f, 2.5f, 3.28f, 0f)]
	[InlineData(1024, 768, 2.6f, 0f, 3.7f, 0.25f)]
	public void CamerasTakeTheirSizeFromTheScreenAndEaseToTheBossArena(int width, int height, float size, float y, float bossZoom, float bossRaise)
	{
		EngineHost.SetScreen(width, height);
		var cam = MainCamera();
		cam.gameObject.AddComponent<CamAdjustment>();
		var script = cam.gameObject.AddComponent<CameraScript>();
		script.target = Go("Harley");
		var bg = Go("BGCamera");
		bg.transform.position = new Vector3(0, 3, -10);
		var bgCam = bg.AddComponent<Camera>();
		bg.AddComponent<BGCam>();
		EngineHost.Frame();
		// Three decimal places; for 1920×1080 the size is 2.8125.
		Assert.Equal(size, cam.orthographicSize, 3);
		// The background camera copies the main camera's size.
		Assert.Equal(cam.orthographicSize, bgCam.orthographicSize);
		Near(new Vector3(0, y, -10), cam.transform.position);

		var arena = Go("BossStart");
		arena.transform.position = new Vector3(30, 4, 0);
		script.ChangeTarget(arena);
		EngineHost.Run(5);
		// After 5 s the camera has reached the arena point, raised by bossRaise, and both cameras
		// share the boss zoom.
		Near(new Vector3(30, 4 + bossRaise, -10), cam.transform.position);
		Assert.Equal(bossZoom, cam.orthographicSize, 2);
		Assert.Equal(bossZoom, bgCam.orthographicSize, 2);
		// The background camera moves from y 3 to 7 plus the raise.
		Assert.Equal(7 + bossRaise, bg.transform.position.y, 2);
	}

	// The trigger under the train that follows the player.
	static GameObject Floor(PlayerController rob)
	{
		var floor = Go("FloorDestroyer");
		floor.transform.position = new Vector3(0, -5, 0);
		var box = floor.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		// 40 wide and 1 tall, five units below the track.
		box.size = new Vector2(40, 1);
		floor.AddComponent<FollowPlayer>().player = rob.transform;
		floor.AddComponent<FloorDestroyer>();
		return floor;
	}

	[Fact]
	public void FloorFollowsThePlayerAndStaysWhereHeFellToHisDeath()
	{
		var rob = Rob();
		var floor = Floor(rob);
		var enemy = Go("Enemy");
		enemy.tag = "Enemy";
		enemy.AddComponent<BoxCollider2D>();
		enemy.transform.position = new Vector3(3, -5, 0);
		rob.transform.position = new Vector3(7, 0, 0);
		// Two frames: the floor moves to his x of 7, and the enemy at (3, -5) inside the trigger
		// is switched off.
		EngineHost.Frames(2);
		Assert.Equal(7, floor.transform.position.x);
		Assert.False(enemy.activeSelf);

		// Dropping him into the trigger kills him; the floor then stays at x 7 even after he moves
		// to x 20.
		rob.transform.position = new Vector3(8, -5, 0);
		EngineHost.Frame();
		rob.transform.position = new Vector3(20, -5, 0);
		EngineHost.Frame();
		Assert.False(rob.alive);
		Assert.Equal(7, floor.transform.position.x);
		// About two seconds after his death, EndLevel loads.
		EngineHost.Run(2.1f);
		Assert.Equal("EndLevel", SceneManager.GetActiveScene().name);
	}

	// A blank PNG: signature and IHDR width and height are all that LoadImage reads.
	static TextAsset Sheet(string name, int width, int height)
	{
		var png = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 0, 0, 0, 0, 0 };
		// Width and height are written high byte first, for example 250 as 0 then 250, and 128 as
		// 0 then 128.
		png[18] = (byte)(width >> 8); png[19] = (byte)width;
		png[22] = (byte)(height >> 8); png[23] = (byte)height;
		return new TextAsset(name, png);
	}

	static T Drawn<T>(string name) where T : Component
	{
		var go = Go(name);
		go.AddComponent<SpriteRenderer>();
		return go.AddComponent<T>();
	}

	[Fact]
	public void SpriteSheetsShowTheirSpriteOrAnimationFrameFromTheSharedCache()
	{
		var sheet = Sheet("TrainCarSheet", 250, 128);
		var whole = Drawn<SpriteLoader>("Car");
		whole.spriteSheet = sheet;
		whole.useWholeSheet = true;
		var part = Drawn<SpriteLoader>("CarWheel");
		part.spriteSheet = sheet;
		// An empty sprite name plus a frame rect picks that part of the sheet.
		part.spriteName = "";
		part.frame = new Rect(10, 20, 30, 40);
		// The copy sets no frame of its own yet gets the very same Sprite as part, so the sprite
		// comes from the shared cache.
		var copy = Drawn<SpriteLoader>("CarWheel");
		copy.spriteSheet = sheet;
		copy.spriteName = "";
		var smoke = Drawn<AnimationReceiver>("CarSmoke");
		smoke.spriteSheet = sheet;
		smoke.frameSize = new Vector2(64, 64);
		EngineHost.Frame();
		Sprite sheetSprite = whole.GetComponent<SpriteRenderer>().sprite, wheel = part.GetComponent<SpriteRenderer>().sprite;
		Assert.Equal(new Rect(0, 0, 250, 128), sheetSprite.rect);
		Assert.Equal(new Rect(10, 20, 30, 40), wheel.rect);
		Assert.Same(wheel, copy.GetComponent<SpriteRenderer>().sprite);
		// Animation frames are named after the sheet with the frame number; it starts at frame 0.
		Assert.Equal("TrainCarSheet_0", smoke.GetComponent<SpriteRenderer>().sprite.name);

		// 3 whole columns by 2 rows: frame 4 is the second of the bottom row.
		smoke.currentFrame = 4.7f;
		EngineHost.Frame();
		Sprite frame = smoke.GetComponent<SpriteRenderer>().sprite;
		Assert.Equal("TrainCarSheet_4", frame.name);
		Assert.Equal(new Rect(64, 0, 64, 64), frame.rect);
		// Every sprite cut from the sheet shares one texture.
		Assert.Same(sheetSprite.texture, frame.texture);
	}

	static PageController Pages(bool roll)
	{
		// Built inactive and switched on only after pages and buttons are assigned, so the
		// controller starts with them.
		var go = Go("HelpPages", active: false);
		var pages = go.AddComponent<PageController>();
		pages.pagesRoll = roll;
		pages.nextButton = Go("Next", go);
		pages.previousButton = Go("Previous", go);
		pages.pages = new[] { Go("Page1", go), Go("Page2", go), Go("Page3", go) };
		go.SetActive(true);
		return pages;
	}

	/// <summary>
	/// The index of the first shown page, or -1 if none is shown.
	/// </summary>
	static int Shown(PageController p) => System.Array.FindIndex(p.pages, page => page.activeSelf);

	[Fact]
	public void HelpPagesTurnForwardAndBackHidingTheButtonsAtTheEnds()
	{
		var p = Pages(false);
		// At the first page only Next is shown; at the last only Previous; going back restores the
		// start.
		Assert.Equal((0, true, false), (Shown(p), p.nextButton.activeSelf, p.previousButton.activeSelf));
		p.GoToNextPage();
		p.GoToNextPage();
		Assert.Equal((2, false, true), (Shown(p), p.nextButton.activeSelf, p.previousButton.activeSelf));
		p.GoToPreviousPage();
		p.GoToPreviousPage();
		Assert.Equal((0, true, false), (Shown(p), p.nextButton.activeSelf, p.previousButton.activeSelf));
	}

	[Fact]
	public void RollingHelpPagesWrapRoundAndKeepBothButtons()
	{
		var p = Pages(true);
		// Rolling pages wrap from the first back to the third and forward again to the first,
		// keeping both buttons.
		p.GoToPreviousPage();
		Assert.Equal(2, Shown(p));
		p.GoToNextPage();
		Assert.Equal((0, true, true), (Shown(p), p.nextButton.activeSelf, p.previousButton.activeSelf));
	}

	[Fact]
	public void CameoPlaysARandomStateEveryFiveToTenSecondsNeverThreeTimesRunning()
	{
		// A fixed seed makes the random picks repeat from run to run.
		Random.InitState(7);
		var anim = Go("Cameo").AddComponent<Animator>();
		anim.gameObject.AddComponent<Cameos>();
		var picks = new List<(float time, int state)>();
		for (int i = 0; i < 12000; i++)
		{
			EngineHost.Frame();
			int state = anim.GetInteger("AnimState");
			// Gaps of at least 5 s between recorded frames mean each pick holds a nonzero state
			// for a single frame.
			if (state != 0) picks.Add((Time.time, state));
		}
		// 12000 frames must give at least 26 picks.
		Assert.True(picks.Count > 25);
		for (int i = 1; i < picks.Count; i++)
		{
			Assert.InRange(picks[i].time - picks[i - 1].time, 5, 10.1f);
			Assert.InRange(picks[i].state, 1, 3);
			// The same state may come twice in a row but never three times.
			Assert.False(i > 1 && picks[i].state == picks[i - 1].state && picks[i].state == picks[i - 2].state);
		}
	}

	[Fact]
	public void TouchButtonShadesWhilePressedAndWhileInputIsLockedPassesOnlyTheRelease()
	{
		var input = Controls();
		// Built inactive so the button starts with its value and image already set.
		var go = Go("JumpButton", active: false);
		var button = go.AddComponent<InputButton>();
		button.value = InputButtons.Jump;
		var image = button.childImage = Go("ChildImage", go).AddComponent<Image>();
		go.SetActive(true);
		EngineHost.Frame();

		go.SendMessage("ButtonPressed");
		EngineHost.Run(0.5f);
		// Half a second pressed: jump is held and the image is shaded.
		Assert.True(input.jump);
		Assert.Equal(Shaded, image.color);

		input.InputIsLocked = true;
		// While input is locked the release still gets through and unshades the image, but the
		// next press sets no jump and leaves it white.
		go.SendMessage("ButtonReleased");
		EngineHost.Run(0.5f);
		Assert.Equal(Color.white, image.color);
		go.SendMessage("ButtonPressed");
		EngineHost.Run(0.5f);
		Assert.False(input.jump);
		Assert.Equal(Color.white, image.color);
	}

	[Fact]
	public void StoreOptionsShowTheAndroidControlsWhoseButtonsOnlyLogHere()
	{
		var panel = Go("StoreOptions").AddComponent<StoreOptionsPanel>();
		var restore = Go("RestorePurchases");
		restore.AddComponent<Store_Restore>();
		var reset = Go("ResetAchievements", active: false);
		reset.AddComponent<ResetAchievementsButton>();
		panel.iOSInterface = new[] { restore };
		panel.androidInterface = new[] { reset };
		// One frame lets the panel show the Android controls and hide the iOS ones.
		EngineHost.Frame();
		Assert.False(restore.activeSelf);
		Assert.True(reset.activeSelf);

		// Debug.Log writes to the console when UNITY_LOG is 1.
		var log = new System.IO.StringWriter();
		var stdout = System.Console.Out;
		System.Environment.SetEnvironmentVariable("UNITY_LOG", "1");
		System.Console.SetOut(log);
		// The finally block puts back the console writer and clears UNITY_LOG even if a message
		// throws.
		try
		{
			restore.SendMessage("RestorePurchases");
			reset.SendMessage("ResetAchievements");
		}
		finally
		{
			System.Console.SetOut(stdout);
			System.Environment.SetEnvironmentVariable("UNITY_LOG", null);
		}
		// Only the reset button logs, this single line; restore logs nothing, and neither button
		// sends a payment or a report.
		Assert.Equal("Resetting achievements on Android must be done manually via Google Play", log.ToString().Trim());
		Assert.Empty(JavaPluginStandIn.Payments);
		Assert.Empty(PlayGamesPlatform.Reports);
	}
}
