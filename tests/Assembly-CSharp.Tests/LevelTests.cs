/*
 * Builds level scenes in code (sound, pools, inventory, input, HUD and a player at x 0) and checks
 * what the game's components do to scores, stats, health and the inventory as frames run.
 * Lvl.Level must come first in each test, because it starts a new game and seeds the random
 * generator before anything is built. The test then advances time with EngineHost.Frame, Frames or
 * Run and reads ScoreManager, PermanentStatTracker and ItemsInventory. Tally records each marked
 * object's name in a static list from Awake, so the train test can count how many copies of each
 * car and spawnable were made.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds level objects the way the level scene holds them.
/// </summary>
static class Lvl
{
	/// <summary>
	/// The parent is set before the position, and transform.position is a world position, so x and
	/// y are world coordinates even for children; z is always 0 and the tag is left unchanged when
	/// none is given.
	/// </summary>
	public static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.transform.position = new Vector3(x, y, 0);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>
	/// The offset moves the box only along x, which lets a sight trigger reach ahead of its owner;
	/// for example w 6 with offsetX 3 covers local x 0 to 6.
	/// </summary>
	public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = true, float offsetX = 0)
	{
		var b = go.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		b.isTrigger = trigger;
		b.offset = new Vector2(offsetX, 0);
		return b;
	}

	public static Rigidbody2D Body(GameObject go)
	{
		var rb = go.AddComponent<Rigidbody2D>();
		// These scenes build no ground collider, so zero gravity keeps every body at the height it
		// was placed.
		rb.gravityScale = 0;
		return rb;
	}

	/// <summary>
	/// A HUD display is a RectTransform whose child, named Text, holds the Text component.
	/// </summary>
	static GameObject Display(string name, GameObject parent)
	{
		var d = Obj(name, 0, 0, parent);
		d.AddComponent<RectTransform>();
		Obj("Text", 0, 0, d).AddComponent<Text>();
		return d;
	}

	// A pooled object's prefab: a small trigger, a body and its script.
	public static GameObject Prefab<T>(string name, string tag = null) where T : Component
	{
		// The 0.3 by 0.3 trigger is small enough that only an overlap with the player's 1 by 1.6
		// hitbox touches it.
		var p = EngineHost.CreatePrefab(name);
		if (tag != null) p.tag = tag;
		p.AddComponent<SpriteRenderer>();
		Box(p, 0.3f, 0.3f);
		Body(p);
		p.AddComponent<T>();
		return p;
	}

	public static ObjectPool Pool(GameObject prefab)
	{
		// The pool is named after its prefab with "Pool" appended and is given three objects.
		var pool = Obj(prefab.name + "Pool").AddComponent<ObjectPool>();
		pool.pooledObject = prefab;
		pool.pooledAmount = 3;
		return pool;
	}

	/// <summary>
	/// The level's managers (sound, pools, inventory, input, HUD) and the player standing at x 0.
	/// </summary>
	public static GameObject Level(Difficulty difficulty)
	{
		// The new game is started and the generator seeded with 7 before any component exists, so
		// every roll the level makes repeats from run to run.
		ScoreManager.Instance.StartNewGame(difficulty);
		Random.InitState(7);
		var audio = Obj("Audio");
		var src = audio.AddComponent<AudioSource>();
		var ac = audio.AddComponent<AudioController>();
		// A single AudioSource serves all four of the controller's outputs.
		ac.fxSource = ac.loopSource = ac.voxSource = ac.bossVoxSource = src;

		Obj("Inventory").AddComponent<ItemsInventory>();

		var pm = Obj("Pools").AddComponent<PoolManager>();
		var bullet = Prefab<BulletScript>("Bullet", "Bullet");
		// The bullet prefab carries both the "Bullet" tag and the "Bullet" layer.
		bullet.layer = LayerMask.NameToLayer("Bullet");
		pm.bulletPool = Pool(bullet);
		pm.lootPool = Pool(Prefab<Loot>("Loot"));
		pm.whiskeyPool = Pool(Prefab<Whiskey>("Whiskey"));
		pm.superHealthPool = Pool(Prefab<SuperHealth>("SuperHealth"));
		pm.tntPool = Pool(Prefab<TNT>("TNT"));
		pm.fireWaterPool = Pool(Prefab<FireWater>("FireWater"));
		pm.badgePool = Pool(Prefab<Badge>("Badge"));
		pm.coalPool = Pool(Prefab<Coal>("Coal"));
		pm.barrelPool = Pool(Prefab<Barrel>("Barrel"));

		var input = Obj("Input").AddComponent<InputController>();
		input.openSafeButton = Obj("OpenSafe");
		// The open-safe button holds an Image on a child object.
		Obj("ChildImage", 0, 0, input.openSafeButton).AddComponent<Image>();

		var hud = Obj("HUD");
		var ui = hud.AddComponent<UIController>();
		ui.tntDisplay = Display("TNT", hud);
		ui.livesDisplay = Display("Lives", hud);
		ui.lootDisplay = Display("Loot", hud);
		ui.badgeDisplay = Display("Badges", hud);
		ui.healthDisplay = Display("Health", hud);
		ui.livesImage = Obj("LivesImage", 0, 0, hud).AddComponent<Image>();
		ui.displayTime = 2;
		ui.speedIn = ui.speedOut = 50;
		ui.offscreenXPosition = 200;

		// The root is tagged "PlayerObj", while the 1 by 1.6 trigger child further down is tagged
		// "Player"; Health reads currentHealth from the root's PlayerHealth.
		var player = Obj("Player", 0, 0, null, "PlayerObj");
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<Animator>();
		Body(player);
		// The ground check sits one unit below the player.
		Obj("GroundCheck", 0, -1, player);
		var pc = player.AddComponent<PlayerController>();
		pc.gun = Obj("Gun", 0.4f, 0.2f, player).transform;
		pc.state = PlayerState.Standing;
		player.AddComponent<PlayerHealth>();
		Box(Obj("Hitbox", 0, 0, player, "Player"), 1, 1.6f);
		return player;
	}

	public static GameObject Blast(float force)
	{
		// A 3 by 3 trigger tagged "Explosion" that carries the given explosive force; the safe
		// test uses it as a safe's explosion.
		var e = EngineHost.CreatePrefab("Explosion");
		e.tag = "Explosion";
		Box(e, 3, 3);
		e.AddComponent<Explosion>().explosiveForce = force;
		return e;
	}

	public static int Health(GameObject player) => player.GetComponent<PlayerHealth>().currentHealth;

	/// <summary>
	/// Places an active object from the pool at (x, y, 0).
	/// </summary>
	public static GameObject Take(ObjectPool pool, float x, float y = 0)
	{
		return pool.GetActivePooledObjectAtPosition(new Vector3(x, y, 0));
	}
}

/// <summary>
/// Counts the copies made of a marked prefab, by name.
/// </summary>
public class Tally : MonoBehaviour
{
	/// <summary>
	/// The list is static, so it keeps names across tests; the train test clears it before
	/// building. Count matches only names that end in "(Clone)", so the marked prefab itself is
	/// never counted.
	/// </summary>
	public static List<string> made = new List<string>();
	void Awake() { made.Add(name); }
	public static int Count(string prefab) => made.FindAll(n => n == prefab + "(Clone)").Count;
}

public class LevelTests : WorldTest
{
	/// <summary>
	/// A prefab whose copies report themselves to Tally.
	/// </summary>
	static GameObject Marked(string name)
	{
		var p = EngineHost.CreatePrefab(name);
		p.AddComponent<Tally>();
		return p;
	}

	[Fact]
	public void TrainIsBuiltForTheDifficultyAndProgressAndItsSpawnersPlaceTheirCharge()
	{
		// Three tallied levels give the progress the train is built for; ResetScores then clears
		// the per-level scores, and Tally is cleared so that no earlier copy is counted.
		ScoreManager.Instance.StartNewGame(Difficulty.Normal);
		Random.InitState(7);
		for (int i = 0; i < 3; i++) ScoreManager.Instance.TallyLevelScore();
		ScoreManager.Instance.ResetScores();
		Tally.made.Clear();

		// A passenger car holds one of each spawner, set so that each places for certain.
		var passenger = Marked("Passenger");
		var chars = Lvl.Obj("Characters", 0, 0, passenger).AddComponent<CharacterSpawn>();
		chars.civilianSpawner = true;
		chars.characters = new[] { Marked("Civilian") };
		// The assertion below expects exactly two civilians for each passenger car with these
		// bounds.
		chars.minSpawns = 2; chars.maxSpawns = 3;
		var safes = Lvl.Obj("Safes", 0, 0, passenger).AddComponent<SafeSpawn>();
		safes.safes = new[] { Marked("Safe") };
		safes.spawnChance = 1;
		var trees = Lvl.Obj("Trees", 0, 0, passenger).AddComponent<TreeSpawner>();
		trees.trees = new[] { Marked("Tree") };
		trees.spawnChance = 100; trees.maxSpawns = 1;
		var crates = Lvl.Obj("Crates", 0, 0, passenger).AddComponent<CrateBarrelSpawner>();
		crates.barrels = new[] { Marked("Crate") };
		crates.spawnChance = 100; crates.maxSpawns = 1;
		// The assertion below expects no guard to be placed.
		Lvl.Obj("Standing", 0, 0, passenger).AddComponent<StandingEnemySpawner>().standingEnemy = Marked("Guard");
		Lvl.Obj("Cameo", 0, 0, passenger).AddComponent<CameoSpawn>().cameos = new[] { Marked("Cameo") };

		var rs = Lvl.Obj("Railcars").AddComponent<RailcarSpawn>();
		rs.caboose = Marked("Caboose"); rs.locomotive = Marked("Locomotive"); rs.preBossCar = Marked("PreBoss");
		rs.defaultCar = Marked("Default"); rs.passengerCar = passenger; rs.pinkPassengerCar = Marked("Pink");
		rs.boxCar = Marked("Box"); rs.woodenBoxCar = Marked("WoodenBox");
		rs.coalCar = Marked("CoalCar"); rs.logCar = Marked("Log"); rs.cargoCar = Marked("Cargo");
		rs.bossCars = new[] { Marked("Boss0"), Marked("Boss1"), Marked("Boss2"), Marked("Boss3") };
		// Two frames let the railcar spawner build the train and the spawners on each car place
		// their charge.
		EngineHost.Frames(2);

		// Normal after 3 levels: 7 + 3 cars; round 4 has no default car; boss car 3 of 4.
		int pass = Tally.Count("Passenger"), box = Tally.Count("Box") + Tally.Count("WoodenBox");
		int flat = Tally.Count("Pink") + Tally.Count("CoalCar") + Tally.Count("Log") + Tally.Count("Cargo");
		// Passenger, box and flat cars together make up the ten middle cars.
		Assert.Equal(10, pass + box + flat);
		// Each kind has its own cap: at most six passenger cars, five box cars and three flat
		// cars, with at least one passenger car.
		Assert.True(pass > 0 && pass <= 6 && box <= 5 && flat <= 3);
		Assert.Equal(0, Tally.Count("Default"));
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Tally.Count("Caboose"), Tally.Count("PreBoss"), Tally.Count("Boss3"), Tally.Count("Locomotive") });
		// The par time is 22.5 plus 12.5 per passenger car, 12 per box car and 5 per flat car; for
		// example 4, 3 and 3 cars give 22.5 + 50 + 36 + 15 = 123.5, compared to three decimal
		// places.
		Assert.Equal(22.5f + 12.5f * pass + 12f * box + 5f * flat, ScoreManager.Instance.levelClearTime, 3);

		// Every other spawner on a passenger car places exactly one copy per car.
		Assert.Equal(2 * pass, Tally.Count("Civilian"));
		Assert.Equal(pass, Tally.Count("Safe"));
		Assert.Equal(pass, Tally.Count("Tree"));
		Assert.Equal(pass, Tally.Count("Crate"));
		Assert.Equal(pass, Tally.Count("Cameo"));
		Assert.Equal(0, Tally.Count("Guard"));
	}

	// An enemy as its prefab holds it: body, sight trigger in front, gun, ground check.
	static GameObject Enemy<T>(float x, float sight = 6) where T : Enemy
	{
		// The enemy's body box is solid (not a trigger), while the sight child on the "Sight"
		// layer is a trigger.
		var e = Lvl.Obj(typeof(T).Name, x, 0, null, "Enemy");
		e.AddComponent<SpriteRenderer>();
		e.AddComponent<Animator>();
		Lvl.Body(e);
		Lvl.Box(e, 0.5f, 1, false);
		var los = Lvl.Obj("LOSCollider", x, 0, e);
		los.layer = LayerMask.NameToLayer("Sight");
		// With the default sight of 6, the box is 6 wide and offset by 3, so it covers local x 0
		// to 6 in front of the enemy rather than around it.
		Lvl.Box(los, sight, 2, true, sight / 2);
		Lvl.Obj("Revolver", x + 0.4f, 0.2f, e);
		Lvl.Obj("GroundCheck", x, -1, e);
		// myName is set to the class name, for example "Gus".
		e.AddComponent<T>().myName = typeof(T).Name;
		return e;
	}

	[Theory]
	[InlineData("Gus")]
	[InlineData("Bob")]
	[InlineData("Jeho")]
	[InlineData("Larry")]
	[InlineData("Sheamus")]
	[InlineData("Rolland")]
	public void EnemySeesThePlayerHurtsHimAndDiesToHisBullet(string kind)
	{
		// The player stands at x 0, and every enemy except Sheamus is placed three units to his
		// right.
		var player = Lvl.Level(Difficulty.Easy);
		GameObject e;
		switch (kind)
		{
			// Gus is turned round once before the first frame so that his sight trigger covers the
			// player.
			case "Gus": e = Enemy<Gus>(3); e.GetComponent<Gus>().TurnAround(); break;
			case "Bob":
				e = Enemy<Bob>(3);
				var bob = e.GetComponent<Bob>();
				// The body box is Bob's standing collider; a second 0.5 by 0.5 box, disabled at
				// the start, is his barrel collider.
				bob.standingCollider = e.GetComponent<Collider2D>();
				bob.barrelCollider = Lvl.Box(e, 0.5f, 0.5f, false);
				bob.barrelCollider.enabled = false;
				bob.TurnAround();
				break;
			case "Jeho": e = Enemy<Jeho>(3); break; // turns toward the player on his first look round
			case "Larry":
				e = Enemy<Larry>(3); // melee enemies turn to the left as they start
				var larry = e.GetComponent<Larry>();
				// Larry's range markers sit around his x of 3: one 0.6 further right, and one each
				// a unit above and below his centre.
				larry.maxAttackRangeX = Lvl.Obj("RangeX", 3.6f, 0, e).transform;
				larry.maxAttackRangeY = Lvl.Obj("RangeTop", 3, 1, e).transform;
				larry.minAttackRangeY = Lvl.Obj("RangeBottom", 3, -1, e).transform;
				larry.lookForward = e.AddComponent<LookForward>();
				larry.lookForward.checkStart = larry.lookForward.checkEnd = e.transform;
				break;
			case "Sheamus":
				// The coal's arc comes down on the player from this far.
				e = Enemy<Sheamus>(6.8f, 14);
				// Only the coal prefab gets gravity, so the coal thrown from the pool falls in an
				// arc while the other pooled bodies stay level.
				PoolManager.instance.coalPool.pooledObject.GetComponent<Rigidbody2D>().gravityScale = 1;
				break;
			default: e = Enemy<Rolland>(3); break;
		}
		// Any tosser is turned round and throws from a spawn point 0.3 in front of itself on the
		// player's side.
		var tosser = e.GetComponent<Enemy_Tosser>();
		if (tosser != null)
		{
			tosser.TurnAround();
			tosser.projectileSpawn = Lvl.Obj("Spawn", e.transform.position.x - 0.3f, 0, e).transform;
		}
		var anim = e.GetComponent<Animator>();
		// The kill stat is read first because it persists between tests; the final check compares
		// against this baseline.
		int killed = PermanentStatTracker.GetStat(Stats.EnemiesKilled);
		EngineHost.Frame();
		// The loop runs at most 400 frames and stops as soon as health drops from its starting 5.
		for (int i = 0; i < 400 && Lvl.Health(player) == 5; i++)
		{
			EngineHost.Frame();
			// The attack animation throws at its throw frame.
			if (anim.GetBool("Attack")) { anim.ResetTrigger("Attack"); e.SendMessage("PerformAttack"); }
		}
		// One hit takes exactly one point of health.
		Assert.Equal(4, Lvl.Health(player));

		// From beyond the bullet's reach (3) the shot crosses his sight trigger and misses; up
		// close one shot counts one hit and, at his last point of health, one kill.
		var input = InputController.inputController;
		foreach (float away in new[] { 4.5f, 1.5f })
		{
			// The player is placed `away` units to the enemy's left.
			player.transform.position = e.transform.position - new Vector3(away, 0, 0);
			input.ButtonPressed(InputButtons.Shoot);
			EngineHost.Frame();
			input.ButtonReleased(InputButtons.Shoot);
			EngineHost.Run(0.7f);
			// shotsHit is a running total: 0 after the 4.5 shot and 1 after the 1.5 shot.
			Assert.Equal(away < 3 ? 1 : 0, ScoreManager.Instance.shotsHit);
		}
		Assert.Equal(1, ScoreManager.Instance.enemiesShot);
		// The test expects AnimState 6 once the enemy is dead.
		Assert.Equal(6, anim.GetInteger("AnimState"));
		Assert.Equal(killed + 1, PermanentStatTracker.GetStat(Stats.EnemiesKilled));
	}

	static T Person<T>(float x) where T : Civilian
	{
		// A civilian is a 0.5 by 1 trigger holding a single empty startled-sound slot.
		var c = Lvl.Obj(typeof(T).Name, x, 0);
		c.AddComponent<Animator>();
		Lvl.Box(c, 0.5f, 1);
		var civ = c.AddComponent<T>();
		civ.startledSounds = new AudioClip[1];
		return civ;
	}

	[Fact]
	public void RobbedPassengerDropsLootAndRobbedHoboAPickUp()
	{
		var player = Lvl.Level(Difficulty.Easy);
		// At 0.3 the civilian overlaps the player's hitbox; after 1.1 s one robbery has paid 250
		// loot.
		Person<Civilian>(0.3f);
		EngineHost.Run(1.1f);
		Assert.Equal(250f, ScoreManager.Instance.lootScored);
		Assert.Equal(1, ScoreManager.Instance.peopleRobbed);
		Assert.True(UIController.instance.lootDisplay.activeSelf);

		// Health is lowered to 3 so that the hobo's whiskey shows as a gain of one.
		player.GetComponent<PlayerHealth>().currentHealth = 3;
		player.transform.position = new Vector3(10, 0, 0);
		Person<Hobo>(10.3f);
		EngineHost.Run(1.1f);
		Assert.Equal(4, Lvl.Health(player)); // whiskey, as hobos mostly carry

		// Touched, left and touched again within the second: one sack.
		Person<Civilian>(20.3f);
		// Each position is held for three frames; the total of 500 after the wait means the second
		// touch at 20 paid nothing.
		foreach (float x in new[] { 20f, 25f, 20f })
		{
			player.transform.position = new Vector3(x, 0, 0);
			EngineHost.Frames(3);
		}
		EngineHost.Run(1.1f);
		Assert.Equal(500f, ScoreManager.Instance.lootScored);
	}

	[Fact]
	public void EachPickUpDoesWhatItIsFor()
	{
		var player = Lvl.Level(Difficulty.Easy);
		// One frame lets the pools and managers start before anything is taken from them.
		EngineHost.Frame();
		var pm = PoolManager.instance;
		var inv = ItemsInventory.instance;
		int whiskey = PermanentStatTracker.GetStat(Stats.WhiskeyDrunk), fire = PermanentStatTracker.GetStat(Stats.FirewaterDrunk);
		// Health 2 leaves room for the whiskey to show as 3 before the super health fills it.
		player.GetComponent<PlayerHealth>().currentHealth = 2;

		Lvl.Take(pm.whiskeyPool, 0);
		EngineHost.Frame();
		Assert.Equal(3, Lvl.Health(player));
		Lvl.Take(pm.superHealthPool, 0);
		Lvl.Take(pm.tntPool, 0);
		Lvl.Take(pm.badgePool, 0);
		Lvl.Take(pm.fireWaterPool, 0);
		EngineHost.Frame();
		Assert.Equal(inv.maxHealth, Lvl.Health(player));
		// The whiskey stat rises by two, once for the whiskey and once for the super health.
		Assert.Equal(whiskey + 2, PermanentStatTracker.GetStat(Stats.WhiskeyDrunk));
		Assert.Equal(fire + 1, PermanentStatTracker.GetStat(Stats.FirewaterDrunk));
		Assert.Equal(1, inv.tntCount);
		Assert.Equal(1, inv.badges);
		Lvl.Take(pm.coalPool, 0);
		EngineHost.Frame();
		Assert.Equal(inv.maxHealth, Lvl.Health(player)); // fire water: no harm
	}

	[Fact]
	public void LootAndFireWaterVanishWhenLeftButWhiskeyWaits()
	{
		Lvl.Level(Difficulty.Easy);
		var pm = PoolManager.instance;
		var loot = Lvl.Take(pm.lootPool, 5);
		var fire = Lvl.Take(pm.fireWaterPool, 6);
		var whiskey = Lvl.Take(pm.whiskeyPool, 7);
		// Loot and fire water last between 4.9 and 5.1 seconds, while the whiskey is still active
		// afterwards.
		EngineHost.Run(4.9f);
		Assert.True(loot.activeSelf && fire.activeSelf);
		EngineHost.Run(0.2f);
		Assert.False(loot.activeSelf || fire.activeSelf);
		Assert.True(whiskey.activeSelf);
	}

	/// <summary>
	/// A 1 by 1 trigger at the given kit level, whose explosion is a blast of force 250.
	/// </summary>
	static Safe Safe(float x, int kitLevel)
	{
		var s = Lvl.Obj("Safe", x, 0);
		Lvl.Box(s, 1, 1);
		var safe = s.AddComponent<Safe>();
		safe.kitLevel = kitLevel;
		safe.explosion = Lvl.Blast(250);
		return safe;
	}

	[Fact]
	public void SafeOpensWithTheKitAndBlowsUpWithTNTForHalf()
	{
		var player = Lvl.Level(Difficulty.Easy);
		var input = InputController.inputController;
		var inv = ItemsInventory.instance;
		EngineHost.Frame();
		// One kit level and one stick of TNT; the stat baselines are read next because the stats
		// persist between tests.
		inv.safeCrackerKit = 1;
		inv.tntCount = 1;
		int picked = PermanentStatTracker.GetStat(Stats.LocksPicked), blown = PermanentStatTracker.GetStat(Stats.SafesBlownUp);
		int killed = PermanentStatTracker.GetCauseOfDeath("Explosion_Safe");

		// A level 1 safe matches the level 1 kit, so it can be opened; doing so pays 2000 loot and
		// counts one lock picked.
		Safe(0.3f, 1);
		EngineHost.Frames(2);
		Assert.True(input.safeCanBeOpened && UIController.instance.safeIsNearby && input.openSafeButton.activeSelf);
		input.ButtonPressed(InputButtons.OpenSafe);
		EngineHost.Frame();
		input.ButtonReleased(InputButtons.OpenSafe);
		Assert.Equal(2000f, ScoreManager.Instance.lootScored);
		Assert.Equal(picked + 1, PermanentStatTracker.GetStat(Stats.LocksPicked));
		Assert.False(input.safeCanBeOpened);

		// A gold safe is beyond the kit: TNT only. The player stays by it with one heart left.
		player.transform.position = new Vector3(10, 0, 0);
		player.GetComponent<PlayerHealth>().currentHealth = 1;
		// A level 3 safe is above the kit's level, so only exploding it is offered.
		Safe(10.3f, 3);
		EngineHost.Frames(2);
		Assert.True(input.safeCanBeExploded && !input.safeCanBeOpened && input.openSafeButton.activeSelf);
		input.ButtonPressed(InputButtons.OpenSafe);
		EngineHost.Frame();
		// The TNT is spent on the frame the button is pressed.
		Assert.Equal(0, inv.tntCount);
		EngineHost.Run(2.1f);
		// The blast adds 1000, half of the 2000 paid by the opened safe, and with one heart left
		// the player is killed by it, counted as "Explosion_Safe".
		Assert.Equal(3000f, ScoreManager.Instance.lootScored);
		Assert.Equal(blown + 1, PermanentStatTracker.GetStat(Stats.SafesBlownUp));
		Assert.Equal(killed + 1, PermanentStatTracker.GetCauseOfDeath("Explosion_Safe"));
	}

	[Fact]
	public void ShotEnemyMayDropBadgesThePlayerPicksUp()
	{
		var player = Lvl.Level(Difficulty.Insane);
		// Gus stands 0.6 from the player, inside the bullet's reach.
		Enemy<Gus>(0.6f);
		Random.InitState(14); // the roll that drops badges
		EngineHost.Frame();
		InputController.inputController.ButtonPressed(InputButtons.Shoot);
		EngineHost.Run(0.5f);
		// A single shot from Insane produces at least two badges, all picked up.
		Assert.True(ItemsInventory.instance.badges >= 2);
	}

	[Fact]
	public void PlayerBulletPutsOutALamp()
	{
		Lvl.Level(Difficulty.Easy);
		int lamps = PermanentStatTracker.GetStat(Stats.LampsShot);
		// The lamp is at height 0.2, level with the gun, and within the bullet's reach.
		var lamp = Lvl.Obj("Lamp", 1.5f, 0.2f);
		Lvl.Box(lamp, 0.3f, 0.5f);
		lamp.AddComponent<Lamp>();
		InputController.inputController.ButtonPressed(InputButtons.Shoot);
		EngineHost.Run(0.4f);
		Assert.False(lamp.activeSelf);
		Assert.Equal(lamps + 1, PermanentStatTracker.GetStat(Stats.LampsShot));
	}
}
