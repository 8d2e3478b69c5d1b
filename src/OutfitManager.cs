using System.Collections.Generic;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
class OutfitManagerData
{
    public Outfits outfitCurrentlyWorn;
    public List<Outfits> outfitsOwnedByPlayer = new List<Outfits>();

}


/// <summary>
/// Static store of owned outfits and the worn outfit, mirrored in Outfits.dat.
/// </summary>
public static class OutfitManager
{
    static List<Outfits> outfitsOwnedByPlayer;
    static Outfits _outfitCurrentlyWorn;
    public static Outfits OutfitCurrentlyWorn { get { return _outfitCurrentlyWorn; } }

    static OutfitManager()
    {
        // Normal and Robin_Red are always owned before the file is read, so a missing or
        // unreadable save still leaves them.
        outfitsOwnedByPlayer = new List<Outfits>();
        _outfitCurrentlyWorn = Outfits.Normal;
        outfitsOwnedByPlayer.Add(Outfits.Normal);
        outfitsOwnedByPlayer.Add(Outfits.Robin_Red);
        Load();
    }

    /// <summary>
    /// Calling any static member runs the static constructor, so this empty call forces the load.
    /// </summary>
    public static void Initialize()
    {
        // basically a fake method to help us init OutfitManager from ItemsInventory
    }

    /// <summary>
    /// An unowned outfit is ignored; the change is not saved here.
    /// </summary>
    public static void ChangeOutfit(Outfits newOutfit)
    {
        if (DoIOwn(newOutfit))
            _outfitCurrentlyWorn = newOutfit;
    }

    // Do I own an outfit?
    public static bool DoIOwn(Outfits outfitToCheck)
    {
        return outfitsOwnedByPlayer.Contains(outfitToCheck);
    }

    // Get the list of all owned outfits
    public static List<Outfits> GetAllOwnedOutfits()
    {
        // Returns a copy, so callers cannot change the owned list.
        return new List<Outfits>(outfitsOwnedByPlayer);
    }

    // Am I wearing an outfit?
    public static bool AmIWearing(Outfits outfitToCheck)
    {
        return outfitToCheck == _outfitCurrentlyWorn;
    }

    // Add an outfit to list of what I own
    public static void AddOutfitToOwnedOutfits(Outfits outfitToAdd)
    {
        // The outfit is added without a duplicate check, and the file is rewritten on every call.
        outfitsOwnedByPlayer.Add(outfitToAdd);
        Save();
    }

    // Remove an outfit from list of owned outfit... eh, maybe never going to use?
    public static void RemoveOutfitFromOwnedOutifts(Outfits outfitToRemove)
    {
        if (outfitsOwnedByPlayer.Contains(outfitToRemove))
        {
            // List.Remove drops only the first matching entry.
            outfitsOwnedByPlayer.Remove(outfitToRemove);
            Save();
        }
    }



    public static void Save()
    {
        // Serialize the class
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/Outfits.dat");

        OutfitManagerData data = new OutfitManagerData();

        foreach(Outfits outfiyBwoy in outfitsOwnedByPlayer)
        {
            data.outfitsOwnedByPlayer.Add(outfiyBwoy);
        }

        data.outfitCurrentlyWorn = _outfitCurrentlyWorn;

        bf.Serialize(file, data);
        file.Close();
    }

    static void Load()
    {
        // check and read previously saved outfits
        if (File.Exists(Application.persistentDataPath + "/Outfits.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/Outfits.dat", FileMode.Open); // "open" nem: "create"
            OutfitManagerData data;
            try
            {
                data = (OutfitManagerData)bf.Deserialize(file);
            }
            catch (System.Exception e)
            {
                // An unreadable save leaves the starting outfits.
                Debug.Log(e);
                return;
            }
            finally
            {
                file.Close();
            }

            // Merges the saved outfits into the starting ones and skips outfits already in the
            // list.
            foreach(Outfits outfiyChwoy in data.outfitsOwnedByPlayer)
            {
                if (!outfitsOwnedByPlayer.Contains(outfiyChwoy))
                    outfitsOwnedByPlayer.Add(outfiyChwoy);
            }

            // The worn outfit is restored as saved, with no DoIOwn check.
            _outfitCurrentlyWorn = data.outfitCurrentlyWorn;

        }
    }

}
