/*
 * Drives the four train bosses through whole fights, and through a few single behaviours, on a
 * level built in code. Car must run first. It makes the player and the floor, and it keeps the
 * list that Floor.FixedUpdate holds at y 0. Boss<T> adds each boss body to that same list. Fight
 * then plays frames with scripted input and sends the animation events by hand until EndLevel is
 * the active scene. Each defeat is checked as a rise of exactly one in the boss's persistent stat,
 * which is read before the fight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests : WorldTest
{
	GameObject player;
	/// <summary>
	/// The same list object as the Floor component's bodies, so any body added here is held at y 0
	/// from the next physics step on; it stays null until Car runs, so Boss&lt;T&gt; throws before
	/// then.
	/// </summary>
	List<Rigidbody2D> standing;

	// The boss car: the level with a floor (Ground layer) under the player, who can take a beating.
	void Car()
	{
		player = Lvl.Level(Difficulty.Easy);
		// Set high so the player lasts a long fight; Fight only asserts that his health has
		// dropped below this 99.
		ItemsInventory.instance.startingHealth = 99;
		// Given gravity so he settles onto the floor, which Floor then holds at y 0.
		player.GetComponent<Rigidbody2D>().gravityScale = 1;
		var floor = Lvl.Obj("Floor", 0, -1);
		floor.layer = 8;
		Lvl.Box(floor, 40, 1, false);
		// Keeping the component's own list lets Boss<T> register bosses created after the floor.
		standing = floor.AddComponent<Floor>().bodies;
		standing.Add(player.GetComponent<Rigidbody2D>());
	}

	/// <summary>
	/// Builds a boss at (x, y) with a body, a hitbox, an 8 by 3 sight box and a ground check 0.9
	/// lower, and adds T only after these children exist; the body joins the floor's list, so Car
	/// must have run.
	/// </summary>
	T Boss<T>(float x, float y = 0, GameObject parent = null) where T : Boss
	{
		var b = Lvl.Obj(typeof(T).Name, x, y, parent, "Boss");
		b.AddComponent<SpriteRenderer>();
		b.AddComponent<Animator>();
		var rb = Lvl.Body(b);
		rb.gravityScale = 1;
		standing.Add(rb);
		Lvl.Box(b, 0.8f, 1.2f);
		var los = Lvl.Obj("LOSCollider", x, y, b);
		los.layer = LayerMask.NameToLayer("Sight");
		// The sight box sits on the Sight layer and is much wider than the 0.8 body.
		Lvl.Box(los, 8, 3);
		Lvl.Obj("GroundCheck", x, y - 0.9f, b);
		var boss = b.AddComponent<T>();
		// One two-element array of empty clips is shared as both the celebration and the hurt
		// sounds.
		boss.celebrationSounds = boss.hurtSounds = new AudioClip[2];
		boss.anim_HurtState = 5;
		return boss;
	}

	// The Undertaker floating into his arena, his coffin beside it.
	Undertaker_Master Undertaker()
	{
		var music = Lvl.Obj("Music");
		music.AddComponent<AudioSource>();
		// An empty track list, with an AudioSource beside it, on the object named Music.
		music.AddComponent<MainLevelMusic>().tracks = new AudioClip[0];
		var arena = Lvl.Obj("Arena");
		// The arena's centre is at x 2 between limits at 1 and 3; the Undertaker starts at 2.5,
		// one unit up, inside them.
		Lvl.Obj("CenterPoint", 2, 0, arena);
		Lvl.Obj("LeftLimit", 1, 0, arena);
		Lvl.Obj("RightLimit", 3, 0, arena);
		var ut = Boss<Undertaker_Master>(2.5f, 1, arena);
		var u = ut.gameObject;
		u.GetComponent<Rigidbody2D>().gravityScale = 0; // he floats in
		Lvl.Obj("ForwardCheck", 3, 0.1f, u);
		Lvl.Obj("Revolver_Standing", 2.1f, 1.2f, u);
		Lvl.Obj("Revolver_Crouching", 2.1f, 0.8f, u);
		// Both colliders are built at his position; only the standing one starts enabled.
		Lvl.Box(Lvl.Obj("StandingCollider", 2.5f, 1, u), 0.6f, 1.2f);
		Lvl.Box(Lvl.Obj("CrouchingCollider", 2.5f, 1, u), 0.6f, 0.8f).enabled = false;
		ut.smokePool = Lvl.Pool(EngineHost.CreatePrefab("Smoke"));
		// The coffin starts three units up and falls under gravity; it is not in the floor's list,
		// so Floor never holds it.
		var coffin = Lvl.Obj("Coffin", 2, 3, arena);
		coffin.AddComponent<Animator>();
		coffin.AddComponent<SpriteRenderer>();
		Lvl.Box(coffin, 0.6f, 1.2f);
		Lvl.Body(coffin).gravityScale = 1;
		// Linked both ways: the coffin knows its master and the master holds the coffin object.
		coffin.AddComponent<Coffin>().master = ut;
		ut.coffin = coffin;
		return ut;
	}

	/// <summary>
	/// Runs the fight, the player keeping the boss in range and shooting one second in two, until
	/// EndLevel loads. The stand-in's Animator plays nothing, so each animation event is sent 0.3 s
	/// into the state that carries it, as the clip would.
	/// </summary>
	void Fight(GameObject boss, float seconds, params (int state, string evt)[] events)
	{
		var anim = boss.GetComponent<Animator>();
		int last = -1;
		float since = 0;
		var input = InputController.inputController;
		var pc = player.GetComponent<PlayerController>();
		// Runs at most seconds / FrameTime frames, for example 2000 for 40 s at 0.02 s, and stops
		// early once EndLevel is active.
		for (int i = 0; i < seconds / EngineHost.FrameTime && SceneManager.GetActiveScene().name != "EndLevel"; i++)
		{
			float d = boss.transform.position.x - player.transform.position.x;
			// d is boss x minus player x. Right is held when the boss is more than 2.5 ahead, or
			// is ahead while the player faces left, so one press turns him. Left mirrors this, and
			// within 2.5 while facing the boss neither is held.
			input.right = d > 2.5f || d > 0 && !pc.facingRight;
			input.left = d < -2.5f || d < 0 && pc.facingRight;
			// Integer division gives blocks of 50 frames: 0–49 no shot, 50–99 shooting, 100–149 no
			// shot, and so on.
			input.shoot = i / 50 % 2 == 1;
			EngineHost.Frame();
			int state = anim.GetInteger("AnimState");
			// A new state resets the timer, and counting starts on the next frame. The
			// one-frame-wide window means the event fires in just one frame each time the state is
			// entered, about the fifteenth at 0.02 s. Every pair whose state matches is sent.
			if (state != last) { last = state; since = 0; }
			else if ((since += EngineHost.FrameTime) >= 0.3f && since < 0.3f + EngineHost.FrameTime)
				foreach (var e in events)
					if (e.state == state) boss.SendMessage(e.evt);
		}
		// Fails if the time ran out before the boss fell and EndLevel loaded.
		Assert.Equal("EndLevel", SceneManager.GetActiveScene().name);
		Assert.True(Lvl.Health(player) < 99);
	}

	[Fact]
	public void DonThrowsHisBoomerangJumpsWhenShotAndFallsAtLast()
	{
		Car();
		var don = Boss<Don_Master>(3);
		Lvl.Obj("BoomerangSpawn", 2.6f, 0.2f, don.gameObject);
		var boom = Lvl.Obj("Boomerang", 3, 0);
		Lvl.Box(boom, 0.4f, 0.4f);
		var bs = boom.AddComponent<Boomerang>();
		bs.range = 4; bs.speed = 6; bs.master = don;
		don.boomerang = boom;
		var knife = Lvl.Prefab<BowieKnife>("Knife");
		knife.GetComponent<BowieKnife>().speed = 3;
		don.knifePool = Lvl.Pool(knife);
		don.jumpForce = 300;
		// Read first so the assertion checks only this fight's change.
		int beaten = PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Don);

		// One frame lets Don see the player through his sight box before the engagement flag is
		// checked.
		EngineHost.Frame();
		Assert.True(player.GetComponent<PlayerHealth>().engagedWithBoss);
		// State 1 carries the boomerang throw and state 2 the jump.
		Fight(don.gameObject, 40, (1, "ThrowBoomerang"), (2, "Jump"));
		Assert.Equal(beaten + 1, PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Don));
	}

	[Fact]
	public void MoodyThrowsPickaxesSpinsWhenShotAndFallsAtLast()
	{
		Car();
		var moody = Boss<Moody_Master>(3);
		moody.moveSpeed = 2;
		Lvl.Obj("PickSpawn", 2.6f, 0.5f, moody.gameObject);
		var pick = Lvl.Prefab<Pickaxe>("Pickaxe");
		pick.GetComponent<Rigidbody2D>().gravityScale = 1;
		moody.pickaxes = Lvl.Pool(pick);
		int beaten = PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Moody);

		Fight(moody.gameObject, 40, (2, "ThrowPickaxe"));
		Assert.Equal(beaten + 1, PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Moody));
	}

	[Fact]
	public void MoodysPooledPickaxeFacesTheWayEachThrowSendsIt()
	{
		Car();
		// Placed at x 30, far from the player, so each throw is called directly rather than
		// through a fight.
		var moody = Boss<Moody_Master>(30);
		Lvl.Obj("PickSpawn", 29.6f, 0.5f, moody.gameObject);
		moody.pickaxes = Lvl.Pool(Lvl.Prefab<Pickaxe>("Pickaxe"));
		EngineHost.Frame();
		// He turns before each throw: right, left, right; the same pickaxe comes back each time.
		foreach (float scaleX in new[] { -1f, 1f, -1f })
		{
			moody.TurnAround();
			var pick = moody.pickaxes.GetPooledObject();
			moody.ThrowPickaxe();
			Assert.Equal(scaleX, pick.transform.localScale.x);
			// Gives the pickaxe time to come back to the pool before the next GetPooledObject.
			EngineHost.Run(2.1f);
		}
	}

	[Fact]
	public void ABossOnTheFloorDestroyerDiesOnce()
	{
		Car();
		var moody = Boss<Moody_Master>(30);
		var ut = Undertaker();
		int lives = ScoreManager.Instance.Lives, beaten = PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Moody);
		// Every collider of a boss meets the trigger.
		foreach (var boss in new Boss[] { moody, ut })
		{
			// One destroyer trigger at each boss's own position, so both overlap it at once.
			var destroyer = Lvl.Obj("FloorDestroyer", boss.transform.position.x, boss.transform.position.y, null, "FloorDestroyer");
			Lvl.Box(destroyer, 1, 1);
			destroyer.AddComponent<FloorDestroyer>();
		}
		// Moody's defeat must count exactly once, the player's lives must not change, and the
		// Undertaker's coffin must still be active.
		EngineHost.Run(3.8f);
		Assert.Equal(beaten + 1, PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Moody));
		Assert.Equal(lives, ScoreManager.Instance.Lives);
		Assert.True(ut.coffin.activeSelf);
	}

	[Fact]
	public void BillThrowsBombsRollsWhenShotAndFallsAtLast()
	{
		Car();
		// Starts 1.8 from the player, already inside the 2.5 range Fight keeps.
		var bill = Boss<Bill_Master>(1.8f);
		Lvl.Obj("BombSpawn", 1.5f, 0.5f, bill.gameObject);
		// The roll collider starts disabled.
		Lvl.Box(Lvl.Obj("RollCollider", 1.8f, 0, bill.gameObject), 0.8f, 0.8f, false).enabled = false;
		// A thin, tall wall tagged Barrier, two units left of the start.
		var barrier = Lvl.Obj("Barrier", -2, 0, null, "Barrier");
		Lvl.Box(barrier, 0.2f, 3, false);
		bill.explosion = Lvl.Blast(100);
		var bomb = Lvl.Prefab<Bomb>("Bomb");
		bomb.AddComponent<Animator>();
		bomb.GetComponent<Bomb>().explosion = Lvl.Blast(100);
		bill.bombPool = Lvl.Pool(bomb);
		int beaten = PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Bill);

		Fight(bill.gameObject, 40, (1, "ThrowBomb"), (4, "StartRolling"));
		Assert.Equal(beaten + 1, PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Bill));
	}

	[Fact]
	public void UndertakerFloatsInFightsAndRisesFromHisCoffinBeforeHeFalls()
	{
		Car();
		var u = Undertaker().gameObject;
		// Lives are read too, because this defeat is asserted to add one life.
		int lives = ScoreManager.Instance.Lives, beaten = PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Undertaker);

		// No events are passed, and 90 s are allowed for the longer fight.
		Fight(u, 90);
		Assert.Equal(beaten + 1, PermanentStatTracker.GetStat(Stats.TimesPlayerDefeated_Undertaker));
		Assert.Equal(lives + 1, ScoreManager.Instance.Lives);
	}
}

/// <summary>
/// The car's floor holding up the bodies that stand on it (y 0): the stand-in has no collision
/// response. Before each physics step it cancels the step's gravity for a body resting there.
/// </summary>
public class Floor : MonoBehaviour
{
	/// <summary>
	/// Filled through BossTests.standing; Car adds the player and each boss adds itself.
	/// </summary>
	public List<Rigidbody2D> bodies = new List<Rigidbody2D>();

	void FixedUpdate()
	{
		foreach (var rb in bodies)
		{
			// Destroyed bodies fail the bool check and are skipped; only bodies at or below y 0
			// that are not rising are caught.
			if (rb && rb.transform.position.y <= 0 && rb.velocity.y <= 0)
			{
				// Snaps the body to y 0 and also sets z to 0.
				rb.transform.position = new Vector3(rb.transform.position.x, 0, 0);
				// Gives exactly the upward speed this step's gravity removes. With gravity (0,
				// -9.81), scale 1 and a 0.02 step this is +0.1962, which the step brings back to
				// 0. A body with gravity scale 0 gets 0.
				rb.velocity = new Vector2(rb.velocity.x, -(Physics2D.gravity * rb.gravityScale * Time.fixedDeltaTime).y);
			}
		}
	}
}
