using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Advertisements;

[System.Serializable]
class AdRewardsData
{
    public bool bulletsDoExtraDamage;
}

/// <summary>
/// The reward of a watched ad belongs to the run: it is saved, loaded when the run is continued
/// and cleared when a new run starts.
/// </summary>
public static class AdRewardsManager
{
    const string GAME_ID = "YOUR_AD_GAME_ID";
    const string EXTRA_DAMAGE_DESCRIPTION = "Your bullets do double damage to bosses for the rest of this run!";

    public static bool bulletsDoExtraDamage;

    static string SavePath { get { return Application.persistentDataPath + "/AdRewards.dat"; } }

    /// <summary>
    /// Called by the main menu: starts the ad service; the run left in memory ends there.
    /// </summary>
    public static void Initialize()
    {
        Advertisement.Initialize(GAME_ID);
        bulletsDoExtraDamage = false;
    }

    public static void ClearReward()
    {
        bulletsDoExtraDamage = false;
        File.Delete(SavePath);
    }

    /// <summary>
    /// Grants the reward of a finished ad and returns its description.
    /// </summary>
    public static string GrantReward()
    {
        bulletsDoExtraDamage = true;
        Save();
        return EXTRA_DAMAGE_DESCRIPTION;
    }

    static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(SavePath);
        AdRewardsData data = new AdRewardsData();
        data.bulletsDoExtraDamage = bulletsDoExtraDamage;
        bf.Serialize(file, data);
        file.Close();
    }

    public static void Load()
    {
        if (File.Exists(SavePath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(SavePath, FileMode.Open);
            AdRewardsData data;
            try
            {
                data = (AdRewardsData)bf.Deserialize(file);
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return;
            }
            finally
            {
                file.Close();
            }
            bulletsDoExtraDamage = data.bulletsDoExtraDamage;
        }
    }
}
