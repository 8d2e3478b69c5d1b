/*
 * Holds the player's item counts as a string-keyed dictionary and converts the older flat
 * ItemsInventoryData_1 record into it. The conversion copies the four numeric stats under fixed
 * keys, passes each owned outfit to OutfitManager, then puts the Normal outfit on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flat layout of the inventory. The numeric fields start at 0, except bullet damage at 1 and max
/// health at 5, and a converted record keeps these values.
/// </summary>
[System.Serializable]
class ItemsInventoryData_1
{

    public int safeCrackerKit;
    public int tntCount;
    public int bulletDmg = 1;
    public int maxHealth = 5;

    public bool ownsGreenOutfit;
    public bool ownsBlueOutfit;
    public bool ownsWhiteOutfit;
    public bool ownsBlackOutfit;
    public bool ownsGoodOutfit;
    public bool ownsRockyOutfit;
    public bool ownsZombieOutfit;
    public bool ownsWizardOutfit;

    // wearing outfit
    public bool wearingGreenOutfit;
    public bool wearingBlueOutfit;
    public bool wearingWhiteOutfit;
    public bool wearingBlackOutfit;
    public bool wearingGoodOutfit;
    public bool wearingRockyOutfit;
    public bool wearingZombieOutfit;
    public bool wearingWizardOutfit;

    // own bikes
    public bool ownsBrownHarley;
    public bool ownsWhiteHarley;
    public bool ownsSmokeyHarley;
    public bool ownsFireHarley;
    public bool ownsZombieHarley;
    public bool ownsUnicornHarley;

    // riding bike
    public bool ridingBrownHarley;
    public bool ridingWhiteHarley;
    public bool ridingSmokeyHarley;
    public bool ridingFireHarley;
    public bool ridingZombieHarley;
    public bool ridingUnicornHarley;

}

[System.Serializable]
class ItemsInventoryData
{
    /// <summary>
    /// The converting constructor writes the keys SafeCrackerKit, TNTCount, BulletDamage and
    /// MaxHealth. The parameterless constructor leaves the dictionary empty.
    /// </summary>
    public Dictionary<string, int> data = new Dictionary<string, int>();
    public ItemsInventoryData()
    {

    }

    public ItemsInventoryData(ItemsInventoryData_1 data_1)
    {
        data.Add("SafeCrackerKit", data_1.safeCrackerKit);
        data.Add("TNTCount", data_1.tntCount);
        data.Add("BulletDamage", data_1.bulletDmg);
        data.Add("MaxHealth", data_1.maxHealth);

        // Only the owns flags are read. Each true flag becomes an OutfitManager entry, and every
        // AddOutfitToOwnedOutfits call rewrites Outfits.dat.
        if (data_1.ownsGreenOutfit)
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Green);
        if (data_1.ownsBlueOutfit)
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Blue);
        if (data_1.ownsBlackOutfit)
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Black);
        if (data_1.ownsWhiteOutfit)
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_White);
        if (data_1.ownsGoodOutfit)
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Good);
        if (data_1.ownsRockyOutfit)
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Rocky);
        if (data_1.ownsZombieOutfit)
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Zombie);
        if (data_1.ownsWizardOutfit)
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Wizard);
        // ChangeOutfit applies only to an owned outfit, and OutfitManager's static constructor
        // puts Normal in the owned list.
        OutfitManager.ChangeOutfit(Outfits.Normal);
    }

}
