using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Display-ready data for an upgrade; cost is already formatted text such as "$2,500" or "Sold
/// Out".
/// </summary>
public struct ItemInfo
{
    public string title;
    public string cost;
    public string description;
    public bool canBePurchased;

    /// <summary>
    /// Creates an ItemInfo struct which holds all the
    /// informaiton for an Upgrade
    /// </summary>
    public ItemInfo(string title, string cost, string description, bool canBePurchased)
    {
        this.title = title;
        this.cost = cost;
        this.description = description;
        this.canBePurchased = canBePurchased;
    }
}
public class UpgradeItem : MonoBehaviour
{
    public Upgrades myUpgrade;
    public Image myImage;
	public Text costText;
    public Sprite[] upgradeImages;

    string title;
    string description;
    int cost;

    ScoreManager score;
    ItemsInventory inventory;
    bool inStock = true; //controls whether or not there's stock of this item

    void Awake()
    {
        score = ScoreManager.Instance;
        inventory = ItemsInventory.instance;
        UpdateItem();
    }

    void OnEnable()
    {
        UpdateItem();
    }

    public void OnButtonPress()
    {
        StoreManager.instance.ShowDetail(this);
    }

    /// <summary>
    /// Returns the information necessary for ShowDetail to make an informed selection
    /// based on what is being shown, whether or not the player has enough loot, what the item does, etc.
    /// </summary>
	public ItemInfo GetInfo()
	{
        //what should be displayed if the item is not in stock
        string price = (inStock) ? "$" + cost.ToString("0,0") : "Sold Out";

        return new ItemInfo(title, price, description, CanItemBePurchased());
	}

    /// <summary>
    /// Evaluates whether or not the item can be purchased
    /// </summary>
    bool CanItemBePurchased()
    {
        // Affordable when cost does not exceed the loot truncated to int; cost equal to loot is
        // allowed.
        return (inStock && !(cost > (int)score.totalLoot));
    }

    /// <summary>
    /// Called only by the confirm purchase button.  Deducts the cost
    /// and adds the upgrade to the character accordingly.
    /// </summary>
    public void ConfirmPuchase()
    {
        ScoreManager.Instance.totalLoot -= cost;
        StoreManager.instance.PlayCashRegister();
        AddPurchaseToInventory();
        // Recalculates the title, cost and stock, because the price and level shown depend on what
        // was just bought.
        UpdateItem();
    }

    /// <summary>
    /// Modifies the ItemsInventory depending on what the character purchased
    /// </summary>
    void AddPurchaseToInventory()
    {
        switch (myUpgrade)
        {
            case Upgrades.Ammo:
                ItemsInventory.instance.bulletDmg++;
                break;
            case Upgrades.ExtraLife:
                ScoreManager.Instance.AddLives(1);
                ScoreManager.Instance.livesBought++;
                break;
            case Upgrades.Health:
                ItemsInventory.instance.ChangeMaxHealth(ItemsInventory.instance.maxHealth + 1);
                break;
            case Upgrades.SafeCrackingKit:
                ItemsInventory.instance.AddSafeCrackerKit();
                break;
            case Upgrades.TNT:
                ItemsInventory.instance.AddTNT(1);
                break;
            default:
                print("Error, unknown upgrade: " + myUpgrade.ToString());
                break;
        }

        ItemsInventory.instance.CheckForAchievement();
    }

    /// <summary>
    /// Constructs all the text for an upgrade.  Takes into consideration stock
    /// and whether or not an upgrade has already been purchased in order to 
    /// assess whether how to calculate the cost or whether the upgrade is SOLD OUT
    /// </summary>
    void UpdateItem()
    {
        switch (myUpgrade)
        {
            case Upgrades.ExtraLife:
                title = "Extra Life";
                description = "Extra lives if you\nneed 'em.\nYou have: " + score.Lives;
                // The price grows with each life bought: on Normal the first costs 500, the second
                // 1000, the third 1500.
                cost = calculateExtraLifeBaseCost() * (score.livesBought + 1); 
                inStock = (score.Lives < 9);
                break;
            case Upgrades.Health:
                title = "Extra Health";
                description = "A whole 'nother heart!";
                // With 5 hearts the cost is 5000, with 7 it is 10000; the clamp keeps it between
                // 3000 and 15000.
                cost = Mathf.Clamp((5000 + (inventory.maxHealth - 5) * 2500), 3000, 15000);
                inStock = (inventory.maxHealth < 8);
                break;
            case Upgrades.TNT:
                title = "TNT";
                description = "Blow open those pesky\nsafes. Blowing up a \nsafe destroys half\nthe loot.\nYou have: " + inventory.tntCount.ToString();
                cost = 200;
                inStock = (inventory.tntCount < 9);
                break;
            case Upgrades.SafeCrackingKit:
                switch (inventory.safeCrackerKit)
                {
                    case 0:
                        title = "Safe Cracker Kit Lvl. 1";
                        description = "Pick the locks on\nsilver safes. They\ncontain a lot o' loot!";
                        cost = 2500;
                        inStock = true;
                        break;
                    case 1:
                        title = "Safe Cracker Kit Lvl. 2";
                        description = "Pick the locks on\nblack safes. They\ncontain a whole\nlot o' loot!";
                        cost = 5000;
                        inStock = true;
                        break;
                    default:
                        title = "Safe Cracker Kit Lvl. 3";
                        description = "Pick the locks on\ngold safes. Gold safes\ncontain a crazy lot\no' loot!";
                        cost = 10000;
                        // Level 3 sells out once safeCrackerKit reaches 3.
                        inStock = (inventory.safeCrackerKit < 3);
                        break;
                }
                break;
            case Upgrades.Ammo:
                // bulletDmg 1 offers level 2; any other value offers level 3, which sells out at
                // 3.
                switch (inventory.bulletDmg)
                {
                    case 1:
                        title = "Ammo Lvl. 2";
                        description = "Bullets do double\ndamage! Take down\nstronger enemies\nfaster! Does not work\non bosses.";
                        cost = 10000;
                        inStock = true;
                        break;
                    default:
                        title = "Ammo Lvl. 3";
                        description = "Bullets do triple\ndamage! Take down\nthe toughest enemies\nin one shot!\nDoes not work on bosses.";
                        cost = 20000;
                        inStock = (inventory.bulletDmg < 3);
                        break;
                }
                break;
        }
        // Sprite names must match the title text exactly, or the image keeps its previous sprite.
        foreach (Sprite sPrite in upgradeImages)
        {
            if (sPrite.name == title)
            {
                myImage.sprite = sPrite;
                break;
            }
        }

        costText.text = (inStock) ? "$" + cost.ToString("0,0") : "Sold Out";
    }

    int calculateExtraLifeBaseCost()
    {
        switch (ScoreManager.Instance.Difficulty)
        {
            case Difficulty.Easy:
                return 250;
            case Difficulty.Normal:
                return 500;
            case Difficulty.Hard:
                return 1000;
            case Difficulty.Insane:
                return 2000;
            default:
                return 9999; //has to be an int so I had to pick a number to fulfill all returns
        }
    }
}
