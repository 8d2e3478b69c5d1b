/*
 * Keeps the player's upgrades and consumables in one object that survives scene loads, and saves
 * and loads them as a string-to-int dictionary under Application.persistentDataPath. Save with
 * gameOver true writes only Badges, and Load with loadDefault true resets the run values to their
 * starting amounts while still reading Badges, so badges carry across runs while upgrades do not.
 * Loading falls back to an older data format, and to an empty record if neither format reads.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class ItemsInventory : MonoBehaviour
{
    #region Public Behaviors
    public static ItemsInventory instance;

    public int startingTNTCount;
    public int startingHealth = 5;
    public int startingBulletDmg = 1;
    public int safeCrackerKit;
    public int tntCount;
    [HideInInspector]
    public int bulletDmg;
    [HideInInspector]
    public int maxHealth;
    [HideInInspector]
    public int badges;
    #endregion

    #region Unity Methods
    void Awake()
    {
        // The first instance is kept across scenes; any later copy destroys itself so only one
        // inventory exists.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            // If there's already a copy of ItemsInventory, kill this copy and let the original live
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Each kept instance starts from the Inspector starting values; saved values are not read
        // here.
        Reset();
    }
    #endregion

    public void Save( bool gameOver )
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/ItemsInventory.dat");
        ItemsInventoryData data = new ItemsInventoryData();
        if (!gameOver)
        {
            data.data.Add("SafeCrackerKit", safeCrackerKit);
            data.data.Add("TNTCount", tntCount);
            data.data.Add("BulletDamage", bulletDmg);
            data.data.Add("MaxHealth", maxHealth);
        }
        data.data.Add("Badges", badges);
        binaryFormatter.Serialize(file, data);
        file.Close();
    }

    public void Load( bool loadDefault )
    {
        if (File.Exists(Application.persistentDataPath + "/ItemsInventory.dat"))
        {
            ItemsInventoryData data = DeserializeDataObject();
            if (loadDefault)
            {
                Reset();
            }
            else
            {
                safeCrackerKit = data.data["SafeCrackerKit"];
                tntCount = data.data["TNTCount"];
                bulletDmg = data.data["BulletDamage"];
                maxHealth = data.data["MaxHealth"];
            }
            // Badges are read only if present, whatever the value of loadDefault.
            if (data.data.ContainsKey("Badges"))
            {
                badges = data.data["Badges"];
            }
        }
    }

    ItemsInventoryData DeserializeDataObject()
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        FileStream file = File.Open(Application.persistentDataPath + "/ItemsInventory.dat", FileMode.Open);
        ItemsInventoryData data;

        try
        {
            data = (ItemsInventoryData)binaryFormatter.Deserialize(file);
        }
        catch (Exception e)
        {
            try
            {
                // The stream is rewound so the older format is read from the start of the file
                // after the first attempt consumed part of it.
                file.Seek(0, SeekOrigin.Begin);
                ItemsInventoryData_1 oldData = binaryFormatter.Deserialize(file) as ItemsInventoryData_1;
                data = new ItemsInventoryData(oldData);
            }
            catch (Exception e2)
            {
                Debug.Log(e);
                Debug.Log(e2);
                data = new ItemsInventoryData();
            }

        }
        finally
        {
            file.Close();
        }

        return data;
    }

    public void AddSafeCrackerKit()
    {
        safeCrackerKit++;
    }

    public void AddTNT( int amount )
    {
        // Zero or negative amounts are ignored, here and in SubtractTNT.
        if (amount > 0)
        {
            tntCount += amount;
            // TNT is capped at 9: with 7 held, AddTNT(5) leaves 9.
            if (tntCount > 9) { tntCount = 9; }
        }
    }

    public void SubtractTNT( int amount )
    {
        if (amount > 0)
        {
            tntCount -= amount;
        }
    }

    public void ChangeMaxHealth( int newAmount )
    {
        if (newAmount > 0)
        {
            maxHealth = newAmount;
        }
    }

    public void CheckForAchievement()
    {
        // These exact values are required, so the report fires only when all three upgrades sit at
        // exactly these levels.
        if (safeCrackerKit == 3 && maxHealth == 8 && bulletDmg == 3)
        {
            AchievementsAndLeaderboardPlugin.ReportAchievementImmediately("BoughtAllUpgrades", 100);
        }
    }

    public void Reset()
    {
        // badges is not reset, so it survives a new run.
        safeCrackerKit = 0;
        tntCount = startingTNTCount;
        bulletDmg = startingBulletDmg;
        maxHealth = startingHealth;
    }
}
