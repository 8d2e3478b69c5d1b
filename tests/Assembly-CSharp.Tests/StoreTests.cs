/*
 * Exercises the store and menu scenes. Store builds a StoreManager with one inactive panel per
 * StorePanel name plus a detail panel, and Upgrade and Outfit add item rows to a page. The tests
 * cover upgrade prices and purchases with loot, wearing and buying outfits, the badge slot
 * machine, saving on leaving the store, and the menu train's pooled smoke. Objects come from Kit,
 * and the engine advances with EngineHost.Frame or Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : WorldTest
{
	static StoreManager Store()
	{
		// Created inactive so that panels, audioSource and itemDetailPanel are all set before
		// SetActive(true) wakes it.
		var s = Kit.Obj("StoreManager", null, false).AddComponent<StoreManager>();
		// GetNames returns the names in the enum's value order, which is what lets
		// (int)StorePanel.X index the panel for X below.
		s.panels = Enum.GetNames(typeof(StorePanel)).Select(n => Kit.Obj(n, null, false)).ToArray();
		s.outfitPages = new[] { s.panels[(int)StorePanel.Outfits] };
		s.audioSource = s.gameObject.AddComponent<AudioSource>();
		var d = Kit.Obj("Detail", s.panels[(int)StorePanel.Detail]).AddComponent<ItemDetailPanel>();
		d.image = Kit.Add<Image>("Image", d.gameObject);
		d.title = Kit.Add<Text>("Title", d.gameObject);
		d.cost = Kit.Add<Text>("Cost", d.gameObject);
		d.description = Kit.Add<Text>("Description", d.gameObject);
		d.buyButton = Kit.Obj("Buy", d.gameObject);
		d.upgradeImages = new Sprite[0];
		s.itemDetailPanel = d;
		s.gameObject.SetActive(true);
		return s;
	}

	static UpgradeItem Upgrade(Upgrades u, GameObject page, Store_Buy buy)
	{
		// Each row gets a cost Text, a ConfirmationMark image and an UpgradeButton that shares the
		// page's single Store_Buy and its description text.
		var item = Kit.Obj(u.ToString(), page).AddComponent<UpgradeItem>();
		item.myUpgrade = u;
		item.myImage = item.gameObject.AddComponent<Image>();
		item.costText = Kit.Add<Text>("CostText", item.gameObject);
		item.upgradeImages = new Sprite[0];
		Kit.Add<Image>("ConfirmationMark", item.gameObject);
		var button = item.gameObject.AddComponent<UpgradeButton>();
		button.buyButton = buy;
		button.descriptionText = buy.descriptionText;
		return item;
	}

	static OutfitItem Outfit(Outfits o, GameObject page)
	{
		var item = Kit.Obj(o.ToString(), page).AddComponent<OutfitItem>();
		item.outfit = o;
		item.buttonText = Kit.Add<Text>("Text", item.gameObject);
		return item;
	}

	[Fact]
	public void UpgradesFollowInventoryAndDifficultyAndAreBoughtWithLoot()
	{
		// Hard difficulty with 12000 loot; tntCount 9 is part of the inventory the listed prices
		// depend on.
		Kit.SM.StartNewGame(Difficulty.Hard);
		Kit.SM.totalLoot = 12000;
		var inv = Kit.Inventory();
		inv.tntCount = 9;
		var store = Store();
		var page = store.panels[(int)StorePanel.Upgrades];
		var buy = Kit.Obj("StoreBuy", page).AddComponent<Store_Buy>();
		buy.gameObject.AddComponent<Button>();
		buy.gameObject.AddComponent<Image>();
		buy.lootText = Kit.Add<Text>("Loot", page);
		buy.descriptionText = Kit.Add<Text>("Description", page);
		var items = ((Upgrades[])Enum.GetValues(typeof(Upgrades))).ToDictionary(u => u, u => Upgrade(u, page, buy));
		var nav = Kit.Add<StoreNavButton>("UpgradesNav");
		nav.panel = StorePanel.Upgrades;
		nav.OpenPanel();
		EngineHost.Frame();
		// The costs are listed in Upgrades enum order, the order in which items was built.
		Assert.Equal(new[] { "$10,000", "$1,000", "$5,000", "$2,500", "Sold Out" }, items.Values.Select(i => i.costText.text));

		// Buying Ammo takes 10000 of the 12000, leaving 2000. It raises bulletDmg to 2, retitles
		// the item and hides the buy button.
		items[Upgrades.Ammo].OnButtonPress();
		var detail = store.itemDetailPanel;
		Assert.True(detail.gameObject.activeInHierarchy);
		Assert.True(detail.buyButton.activeSelf);
		detail.SendMessage("PurchaseButtonPressed");
		Assert.Equal(2, inv.bulletDmg);
		Assert.Equal(2000f, Kit.SM.totalLoot);
		Assert.Equal("Ammo Lvl. 3", detail.title.text);
		Assert.False(detail.buyButton.activeSelf);

		var health = items[Upgrades.Health].GetComponent<UpgradeButton>();
		// Selecting Health leaves the buy button disabled while ExtraLife enables it. Buying the
		// life takes 1000 of the 2000 and raises its next price to $2,000.
		health.OnButtonPress();
		Assert.False(buy.GetComponent<Button>().enabled);
		items[Upgrades.ExtraLife].GetComponent<UpgradeButton>().OnButtonPress();
		Assert.True(buy.GetComponent<Button>().enabled);
		buy.BuyItem();
		Assert.Equal(4, Kit.SM.Lives);
		Assert.Equal(1000f, Kit.SM.totalLoot);
		Assert.Equal("Loot: $1,000", buy.lootText.text);
		Assert.Equal("$2,000", items[Upgrades.ExtraLife].costText.text);
		Assert.Equal(5, inv.maxHealth);
	}

	[Fact]
	public void OwnedOutfitsAreWornAndUnpaidOnesOnlyAfterFinalizedPurchase()
	{
		// Normal is worn first. unowned is the first enum value not yet owned, so pressing it goes
		// to payment.
		OutfitManager.ChangeOutfit(Outfits.Normal);
		var unowned = ((Outfits[])Enum.GetValues(typeof(Outfits))).First(o => !OutfitManager.DoIOwn(o));
		var store = Store();
		var page = store.panels[(int)StorePanel.Outfits];
		OutfitItem normal = Outfit(Outfits.Normal, page), red = Outfit(Outfits.Robin_Red, page), other = Outfit(unowned, page);
		store.OpenStorePanel(StorePanel.Outfits);
		EngineHost.Frame();
		Assert.Equal("Worn", normal.buttonText.text);

		red.OnButtonPress();
		Assert.True(OutfitManager.AmIWearing(Outfits.Robin_Red));
		Assert.Equal(new[] { "", "Worn" }, new[] { normal.buttonText.text, red.buttonText.text });

		other.OnButtonPress();
		// Pressing an unowned outfit records a payment under its name but grants nothing until
		// FinalizePurchase with "shop." plus that name, which also wears it.
		Assert.Contains(unowned.ToString(), JavaPluginStandIn.Payments);
		Assert.False(OutfitManager.DoIOwn(unowned));

		IAPManager.FinalizePurchase("shop." + unowned);
		Assert.True(OutfitManager.AmIWearing(unowned));
		Assert.Equal(new[] { "", "Worn" }, new[] { red.buttonText.text, other.buttonText.text });
		// The PremiumOutfits product grants four outfits at once.
		IAPManager.FinalizePurchase("shop.PremiumOutfits");
		Assert.True(new[] { Outfits.Rob_Good, Outfits.Rob_Rocky, Outfits.Rob_Zombie, Outfits.Rob_Wizard }.All(OutfitManager.DoIOwn));
	}

	[Fact]
	public void SlotMachineTakesBadgesAndAwardsOnlyANewOutfit()
	{
		var inv = Kit.Inventory();
		// Three spins take 199 badges down to 49, so each spin costs 50, and 49 is then too few
		// for another.
		inv.badges = 199;
		var store = Store();
		var page = store.panels[(int)StorePanel.Outfits];
		var sheet = Kit.Png("SlotSheet", 80);
		foreach (Outfits o in Enum.GetValues(typeof(Outfits)))
		{
			// Each outfit's loader uses the sprite name "Slot_" plus the outfit, and Spin parses
			// the outfit back with Substring(5), the length of "Slot_".
			var loader = Kit.Add<Image>("Image", Outfit(o, page).gameObject).gameObject.AddComponent<UISpriteLoader>();
			loader.spriteSheet = sheet;
			loader.spriteName = "Slot_" + o;
			loader.frame = new Rect(0, 0, 80, 80);
		}
		page.SetActive(true);
		var slots = Kit.Obj("Slots", null, false).AddComponent<SlotMachine>();
		slots.arm = slots.gameObject.AddComponent<Button>();
		slots.backButton = Kit.Obj("Back");
		slots.outfitPages = new[] { page };
		slots.reels = Enumerable.Range(0, 3).Select(i => Kit.Add<Animator>("Reel" + i).gameObject).ToArray();
		var reelImages = slots.reels.Select(r => Kit.Add<Image>("Image", r)).ToArray();
		slots.winSign = slots.gameObject.AddComponent<Image>();
		slots.costText = Kit.Add<Text>("Cost");
		slots.mainSource = slots.reelSource = slots.gameObject.AddComponent<AudioSource>();
		slots.gameObject.SetActive(true);
		EngineHost.Frame();

		Outfits Spin()
		{
			// Seeding with 7 before each spin makes every spin land the same, and all three reels
			// must then show one sprite.
			UnityEngine.Random.InitState(7);
			slots.PlaySlots();
			EngineHost.Run(6.5f);
			Assert.Single(reelImages.Select(i => i.sprite).Distinct());
			return (Outfits)Enum.Parse(typeof(Outfits), reelImages[0].sprite.name.Substring(5));
		}
		var outfit = Spin();
		// The won outfit is un-owned so that the same seeded spin wins it again. The third spin
		// finds it owned: nothing is awarded, Normal stays worn and the owned count is unchanged.
		OutfitManager.RemoveOutfitFromOwnedOutifts(outfit);
		OutfitManager.ChangeOutfit(Outfits.Normal);
		Assert.Equal(outfit, Spin());
		Assert.True(OutfitManager.AmIWearing(outfit) && slots.winSign.enabled);
		var owned = OutfitManager.GetAllOwnedOutfits().Count;
		OutfitManager.ChangeOutfit(Outfits.Normal);
		Spin();
		Assert.True(OutfitManager.AmIWearing(Outfits.Normal) && !slots.winSign.enabled);
		Assert.Equal(owned, OutfitManager.GetAllOwnedOutfits().Count);
		Assert.Equal(49, inv.badges);
		Assert.False(slots.arm.interactable);
		// At 49 badges, a further PlaySlots takes nothing and shows the back button.
		slots.PlaySlots();
		Assert.Equal(49, inv.badges);
		Assert.True(slots.backButton.activeSelf);
	}

	[Theory]
	[InlineData(1, "CharIntros")]
	[InlineData(7, "Loading")]
	public void StoreNextSavesEverythingAndLoadsTheNextScene(int levels, string scene)
	{
		// One completed level leads to CharIntros, seven lead to Loading.
		Kit.SM.StartNewGame(Difficulty.Normal);
		for (int i = 0; i < levels; i++)
			Kit.SM.TallyLevelScore();
		var inv = Kit.Inventory();
		inv.tntCount = 4;
		Store();
		var next = Kit.Add<Store_Next>("Next");
		EngineHost.Frame();
		// Entering the store sets inTheStore and saves ScoreManagerData.dat.
		Assert.True(Kit.SM.inTheStore);
		Assert.True(File.Exists(dataPath + "/ScoreManagerData.dat"));

		next.LoadNextLevel();
		EngineHost.Frame();
		Assert.Equal(scene, Kit.Scene);
		// A fresh Easy game followed by Load proves these values come from the file: inTheStore is
		// false and LevelsCompleted matches.
		Kit.SM.StartNewGame(Difficulty.Easy);
		Kit.SM.Load(false);
		Assert.False(Kit.SM.inTheStore);
		Assert.Equal(levels, Kit.SM.LevelsCompleted);
		// tntCount is cleared so that reading 4 after Load shows it was saved.
		inv.tntCount = 0;
		inv.Load(false);
		Assert.Equal(4, inv.tntCount);
		Assert.True(File.Exists(dataPath + "/Outfits.dat"));
	}

	[Fact]
	public void MenuTrainMovesPuffsPooledSmokeAndLoopsBackWithSmokeCleared()
	{
		var smoke = EngineHost.CreatePrefab("Smoke");
		smoke.AddComponent<SpriteRenderer>();
		smoke.AddComponent<MainMenu_SmokePoof>();
		var pool = Kit.Add<ObjectPool>("SmokePool");
		pool.pooledObject = smoke;
		pool.pooledAmount = 3;
		var train = Kit.Obj("Train", null, false).AddComponent<MainMenu_Train>();
		// The train starts at the origin and moves at speed 2, so it sits near x 2 after 1 s.
		train.speed = 2;
		train.smokePool = pool;
		train.smokeSpawn = Kit.Obj("SmokeSpawn", train.gameObject).transform;
		train.caboose = Kit.Obj("Caboose", train.gameObject).transform;
		train.caboose.localPosition = new Vector3(-2, 0, 0);
		train.start = Kit.Obj("Start").transform;
		train.start.position = new Vector3(-5, 0, 0);
		train.stop = Kit.Obj("Stop").transform;
		train.stop.position = new Vector3(1, 0, 0);
		train.gameObject.SetActive(true);
		// Reads the pool's private list to count active puffs; 4 to 6 active with pooledAmount 3
		// means the pool has grown.
		var puffs = (List<GameObject>)typeof(ObjectPool).GetField("pooledObjects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pool);

		EngineHost.Run(1f);
		Assert.InRange(train.transform.position.x, 1.9f, 2.1f);
		Assert.InRange(puffs.Count(p => p.activeSelf), 4, 6);
		Assert.True(puffs[0].transform.position.y > 0);
		// The caboose passes the stop at 1.5 s, while most puffs would still be alive.
		EngineHost.Run(0.6f);
		// After the loop it sits just past start (-5), within 0.3 of travel, and its smoke has
		// been cleared.
		Assert.InRange(train.transform.position.x, -5f, -4.7f);
		Assert.InRange(puffs.Count(p => p.activeSelf), 0, 1);
	}
}
