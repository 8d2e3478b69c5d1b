/*
 * Keeps the list of in-app product IDs the player owns and saves it with BinaryFormatter to a file
 * under Application.persistentDataPath. It also caches product details fetched through IAPPlugin.
 * The static constructor creates both lists, asks the plugin for the product list and then loads
 * saved ownership, so every public method sees loaded state on first use. FinalizePurchase handles
 * a completed purchase: it records the ID, unlocks the matching outfits through OutfitManager and
 * saves. Loading accepts both the current list format and an older format of three flags, which
 * IAPManagerData converts into ID strings.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public static class IAPManager
{

    #region Private Variables
    // Static List of the IAP that the player owns
    static List<string> iapOwnedByPlayer;
    static List<ProductInfo> productList;
    #endregion
    static IAPManager()
    {
        // Both lists are created before Load, so when no save file exists ownership stays an empty
        // list rather than null.
        iapOwnedByPlayer = new List<string>();
        productList = new List<ProductInfo>();
        IAPPlugin.FetchProductList();
        Load();
    }

    static void Save_Test()
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/ScoreManagerSupp.dat");
        IAPManagerData_1 data = new IAPManagerData_1();
        data.ownsBasicOutfitPack = true;
        data.ownsPremiumOutfitPack = false;
        binaryFormatter.Serialize(file, data);
        file.Close();
    }

    /// <summary>
    /// Initializes the IAPManager static class
    /// The static contructor should take care of initializing the class, so no need for this
    /// </summary>
    public static void Initialize()
    {
        
    }

	static void Save()
    {
		// Nothing is written while the list is empty, so an existing file is left untouched when
		// nothing is owned.
		if( iapOwnedByPlayer.Count == 0 )
		{
			return;
		}
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // File.Create truncates any existing file, so the whole owned list is rewritten on each
        // save.
        FileStream file = File.Create(Application.persistentDataPath + "/ScoreManagerSupp.dat");
        IAPManagerData data = new IAPManagerData();
        data.iapOwnedByPlayer = iapOwnedByPlayer;
        binaryFormatter.Serialize(file, data);
        file.Close();
    }

    static void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/ScoreManagerSupp.dat"))
        {
            IAPManagerData data = DeserializeDataObject();
            // The loaded list replaces the one made in the static constructor; a read failure
            // inside DeserializeDataObject still returns an object here rather than throwing.
            iapOwnedByPlayer = data.iapOwnedByPlayer;
        }
    }

    static IAPManagerData DeserializeDataObject()
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        string filePath = Application.persistentDataPath + "/ScoreManagerSupp.dat";
        FileStream file = File.Open(filePath, FileMode.Open);
        IAPManagerData data;

        // The current format is read first; if that throws, the stream is rewound and read again
        // as the older flag-based format, then converted.
        try
        {
            data = (IAPManagerData)binaryFormatter.Deserialize(file);
        }
        catch (Exception e)
        {
            try
            {
                file.Seek(0, SeekOrigin.Begin);
                // If the file holds some other type, as gives null and the conversion constructor
                // throws, which lands in the inner catch.
                IAPManagerData_1 oldData = binaryFormatter.Deserialize(file) as IAPManagerData_1;
                data = new IAPManagerData(oldData);
            }
            catch (Exception e2)
            {
                Debug.Log(e);
                Debug.Log(e2);
                // When neither format can be read, both exceptions are logged and an empty record
                // is returned, so Load ends with no owned products.
                data = new IAPManagerData();
            }
            
        }
        finally
        {
            file.Close();
        }

        return data;
    }

    /// <summary>
    /// Check if the player owns a certain piece of content
    /// </summary>
    /// <param name="productID">The product ID.</param>
    public static bool doIOwn( string productID )
    {
        return iapOwnedByPlayer.Contains( productID );
    }

    public static ProductInfo GetInfo(string productID)
    {
        // The cache is checked first; on a miss, the plugin's pipe-separated info string is parsed
        // into a ProductInfo and added to the cache.
        foreach (ProductInfo p in productList)
            if (p.productID == productID)
                return p;

        ProductInfo ret = new ProductInfo(IAPPlugin.GetProductInfo(productID));

        productList.Add(ret);
        return ret;
    }

    public static string GetPrice( string productID )
    {
        // The plugin's fields are ID, title, description and price separated by '|', so index 3 is
        // the price string.
        string[] strings = IAPPlugin.GetProductInfo(productID).Split('|');
        
        return strings[3];
    }

    /// <summary>
    /// Finalizes the purchase.
    /// </summary>
    /// <param name="productID">The product ID.</param>
    public static void FinalizePurchase( string productID )
    {
        iapOwnedByPlayer.Add( productID );

        IAPPlugin.Log("Finalizing Purchase: " + productID);
        Debug.Log("Finalizing Purchase: " + productID);

        // Only the text after the last '.' decides what to unlock: 'x.y.PremiumOutfits' gives
        // 'PremiumOutfits', which goes to the pack handler, while 'x.y.rob_zombie' is compared
        // case-insensitively against the Outfits names and matches Rob_Zombie.
        if (productID.Contains("."))
        {
            string end = productID.Substring(productID.LastIndexOf(".") + 1);
            IAPPlugin.Log("Product ID: " + end);
            // RemoveAds is routed here too, but RestoreObsoletePurchases unlocks no outfits for
            // it; the ID recorded above is what marks it as owned.
            if (end == "BasicOutfits" || end == "PremiumOutfits" || end == "RemoveAds")
            {
                RestoreObsoletePurchases(end);
            }
            else
            {
                // The first matching enum name is added, equipped and refreshed in the store, and
                // then the loop stops; an ID that matches no outfit unlocks nothing but is still
                // recorded.
                foreach (Outfits olderOutfit in Enum.GetValues(typeof(Outfits)))
                {
                    if (olderOutfit.ToString().ToLower() == end.ToLower())
                    {
                        IAPPlugin.Log("Outfit found " + olderOutfit.ToString());
                        Debug.Log("About to try to add " + olderOutfit.ToString());
                        OutfitManager.AddOutfitToOwnedOutfits(olderOutfit);
                        OutfitManager.ChangeOutfit(olderOutfit);
                        StoreManager.instance.UpdateOutfitButtons(olderOutfit);
                        break;
                    }
                }
            }
        }
			
        // Save runs after the Add above, so the list is non-empty and the file is always written
        // here.
        Save();
    }

    /// <summary>
    /// Maps a pack name to its four outfits; any other name does nothing.
    /// </summary>
    static void RestoreObsoletePurchases(string productID)
    {
        if (productID == "BasicOutfits")
        {
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Blue);
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Green);
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_White);
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Black);

        }
        else if (productID == "PremiumOutfits")
        {
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Good);
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Rocky);
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Zombie);
            OutfitManager.AddOutfitToOwnedOutfits(Outfits.Rob_Wizard);
        }
    }
}

/// <summary>
/// Older save layout with one flag per pack, read only as a fallback by DeserializeDataObject.
/// </summary>
[Serializable]
class IAPManagerData_1
{
    public bool ownsBasicOutfitPack;
    public bool ownsPremiumOutfitPack;
    public bool ownsRemoveAds;
}

[Serializable]
class IAPManagerData
{
    /// <summary>
    /// The list is initialized here so that records built by either constructor start with an
    /// empty, non-null list.
    /// </summary>
    public List<string> iapOwnedByPlayer = new List<string>();

    public IAPManagerData()
    {

    }
    
    /// <summary>
    /// Converts old flags into product ID strings: each pack gives its own ID plus one ID per
    /// outfit it contains, so doIOwn answers true for the pack and for each of its outfits.
    /// </summary>
    public IAPManagerData(IAPManagerData_1 data)
    {
        if (data.ownsBasicOutfitPack)
        {
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.BasicOutfits");
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.Rob_Green");
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.Rob_Blue");
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.Rob_White");
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.Rob_Black");
        }
        if (data.ownsPremiumOutfitPack)
        {
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.PremiumOutfits");
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.Rob_Rocky");
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.Rob_Good");
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.Rob_Zombie");
            iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.Rob_Wizard");
        }
        if (data.ownsRemoveAds) { iapOwnedByPlayer.Add("com.QualaRia.TrainRobberRob.RemoveAds"); }
    }
}


/// <summary>
/// Parsed form of the plugin's '|'-separated product string: ID, title, description and price, in
/// that order.
/// </summary>
public struct ProductInfo
{
    public string productID;
    public string title;
    public string description;
    public string priceString;

    public ProductInfo(string infoString)
    {
        string[] stringSeparator = new string[] { "|" };
        // StringSplitOptions.None keeps empty fields, so field positions stay fixed even when a
        // title or description is empty.
        string[] result = infoString.Split(stringSeparator, StringSplitOptions.None);

        // productID keeps the text from the last '.' onward, dot included; for example,
        // 'a.b.RemoveAds' gives '.RemoveAds'.
        productID = result[0].Substring(result[0].LastIndexOf('.'));
        title = result[1];
        description = result[2];
        priceString = result[3];
    }
}
