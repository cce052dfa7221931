/*
 * Central store for player settings and saved layouts, split across two mechanisms: PlayerPrefs
 * for single int, float and string values, and JSON text files under
 * Application.persistentDataPath for character data, property details and decor and placement
 * records. Each Set method writes a PlayerPrefs value and calls Save at once. The item-key methods
 * build composite PlayerPrefs keys and also append a matching record to a JSON file. Decor and
 * placement saves are read-modify-write: they load the current file through the matching Load
 * method, add one entry and rewrite the whole file, with office files at fixed paths and shop
 * files named per property.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;


public static class GameConfiguration
{
    /// <summary>
    /// Key names used with the Get and Set wrappers; they are public static fields rather than
    /// constants, so any code can reassign them at runtime and change where values are read and
    /// written.
    /// </summary>
    public static string PlayerAccountKey = "Account";
    public static string PlayerNameKey = "P_Name";
    public static string InitialFurnitureofmeetingroom = "InitialFurniture";
    public static string Currency = "EthereumCoin";

    public static string CinemaSeatsKey = "CinemaSeats_";
    public static string CinemaTicketPurchasedKey = "_TicketPurchased_";
    public static string SelectedMovieKey = "SelectedMovie_";
    public static string LocationKey = "Location_";


    //Method to get Value from PlayerPrefs
    //But IF No value Found The it will return default value

    public static int GetIntValue(string key)
    {
        // A missing key yields 0, so callers cannot tell an unset key from one stored as 0.
        int value = PlayerPrefs.GetInt(key, 0);
        return value;
    }

    // Method to set value To the PlayerPrefs
    public static void SetIntValue(string key, int value)
    {
        // Save flushes to disk on every call, so each Set costs a write but is kept even if the
        // app stops right after.
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    // To Get Value of Player Prefs
    public static float GetFloatValue(string key)
    {
        float value = PlayerPrefs.GetFloat(key, 0);
        return value;
    }

    public static void SetFloatValue(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    // To Get Value of Player Prefs
    public static string GetStringValue(string key)
    {
        // A missing key yields an empty string.
        string value = PlayerPrefs.GetString(key, "");
        return value;
    }

    public static void SetStringValue(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Directory constants begin and end with a slash because paths are built by plain
    /// concatenation of persistentDataPath, directory and file name.
    /// </summary>
    public static string MainDirectory = "/ConfigurationData/";
    public static string characterDataFile = "CharacterSettings.SAM";

    public static string OfficeDirectory = "/ConfigurationData/OfficeData/";
    public static string OfficeDecorDataFile = "OfficeDecorDataFile.SAM";
    public static string OfficePlacementsettingsfiles = "OfficePlacementsettingsfiles.SAM";
    


    /// <summary>
    /// Shop file names carry no extension; GetFullPathShopDecorDataFile and
    /// GetFullPathShopDecorPlacementFile append the property name and .SAM.
    /// </summary>
    public static string ShopDirectory = "/ConfigurationData/ShopsData/";
    public static string ShopDecorDataFile = "ShopDecorDataFile";
    public static string ShopPlacementDecorDataFile = "ShopPlacementDecorDataFile";

    #region for character data Save And Load

    /// <summary>
    /// Creates the main directory if it is absent, serialises the character with JsonUtility and
    /// replaces any existing file in full.
    /// </summary>
    public static void Save(CharacterData characterData)
    {
        string saveDir = Application.persistentDataPath + MainDirectory;
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }
        string characterData_String = JsonUtility.ToJson(characterData); //Converting File Data into Json String
        File.WriteAllText(GetFullPath(), characterData_String);                                      //Write the String to File
    }
    public static CharacterData Load()
    {
        //Character Data
        CharacterData characterData = ScriptableObject.CreateInstance<CharacterData>();
        if (File.Exists(GetFullPath()))
        {
            Debug.Log(GetFullPath());
            string characterData_FileData = File.ReadAllText(GetFullPath());
            // CharacterData is created through ScriptableObject.CreateInstance, and JsonUtility
            // can only fill such objects with FromJsonOverwrite, which is why the file is read
            // into an existing instance.
            JsonUtility.FromJsonOverwrite(characterData_FileData, characterData); //Dumping JsonData Into The object
        }
        else
        {
            // On a missing file the caller still gets a default instance rather than null, and the
            // error is only logged.
            Debug.LogError("Failed to Load File or File is Corrupted!");
        }

        return characterData;

    }

    #endregion

    #region For Property details Save And Load
    /// <summary>
    /// Writes into the shop directory as propertyname.SAM, so details for property P1 land in
    /// ShopsData/P1.SAM beside that property's decor and placement files.
    /// </summary>
    public static void SavePropertyDetails(PropertyDataClass Initialpropdata, string propertyname)
    {
        string saveDir = Application.persistentDataPath + ShopDirectory;
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }




        //Property Details
        string characterData_String = JsonUtility.ToJson(Initialpropdata); //Converting File Data into Json String
        File.WriteAllText(GetFullShopPath(propertyname), characterData_String);
    }
    public static PropertyDataClass LoadPropertyDetails(string propertyname)
    {
        // Property Details

        PropertyDataClass Initialpropdata = new PropertyDataClass();

        if (File.Exists(GetFullShopPath(propertyname)))
        {
            Debug.Log(GetFullShopPath(propertyname));
            string characterData_FileData = File.ReadAllText(GetFullShopPath(propertyname));
            JsonUtility.FromJsonOverwrite(characterData_FileData, Initialpropdata); //Dumping JsonData Into The object
        }
        else
        {
            // A missing file also creates the shop directory, so a later save finds it in place,
            // and the caller receives a new PropertyDataClass with default fields.
            Directory.CreateDirectory(Application.persistentDataPath + ShopDirectory);
            Debug.LogError("Failed to Load File or File is Corrupted!");
        }

        return Initialpropdata;
    }
    #endregion

    #region For Office
    #region Office Decor Details Save And Load
    public static void SaveDecorData(DecorSaveItem decorsaveitem)
    {
        string saveDir = Application.persistentDataPath + OfficeDirectory;
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }

        DecorSaveData decorSaveData = new DecorSaveData();
        // Loads the stored data first so the new item is added to what is already saved, not
        // written over it; there is no duplicate check, so saving the same item twice leaves two
        // entries.
        decorSaveData = LoadDecorData();

        decorSaveData.decorSaveItems.Add(decorsaveitem);
        string characterData_String = JsonUtility.ToJson(decorSaveData);
        File.WriteAllText(GetFullPathOfficeDecorDataFile(), characterData_String);

    }
    public static DecorSaveData LoadDecorData()
    {
        DecorSaveData decorSaveData = new DecorSaveData();

        if (File.Exists(GetFullPathOfficeDecorDataFile()))
        {
            string characterData_FileData = File.ReadAllText(GetFullPathOfficeDecorDataFile());
            JsonUtility.FromJsonOverwrite(characterData_FileData, decorSaveData); //Dumping JsonData Into The object
        }
        else
        {
            // On a missing file this logs an error and returns a fresh DecorSaveData, so the first
            // SaveDecorData call starts from a new object.
            Debug.LogError("Failed to Load File or File is Corrupted!");
        }

        return decorSaveData;
    }
    #endregion

    #region Office Placement Details Save And Load
    public static void PlacementDecorKeySave(PlacementSavedItem placementdata)
    {
        string saveDir = Application.persistentDataPath + OfficeDirectory;
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }
        // Same read-append-rewrite cycle as SaveDecorData, applied to the office placement file.
        PlacementSaveData placementSaveData = PlacementDecorKeyLoad();

        placementSaveData.placementsaveitem.Add(placementdata);

        string characterData_String = JsonUtility.ToJson(placementSaveData);
        File.WriteAllText(GetFullPathDecorPlacementFile(), characterData_String);
    }
    /// <summary>
    /// Returns a new PlacementSaveData with default contents when the file is absent, after logging
    /// an error.
    /// </summary>
    public static PlacementSaveData PlacementDecorKeyLoad()
    {
        PlacementSaveData placementSaveData = new PlacementSaveData();

        if (File.Exists(GetFullPathDecorPlacementFile()))
        {
            string characterData_FileData = File.ReadAllText(GetFullPathDecorPlacementFile());
            JsonUtility.FromJsonOverwrite(characterData_FileData, placementSaveData); //Dumping JsonData Into The object
        }
        else
        {
            Debug.LogError("Failed to Load File or File is Corrupted!");
        }

        return placementSaveData;
    }
    /// <summary>
    /// Unlike PlacementDecorKeySave this does not load the file first: it writes exactly the given
    /// list, replacing every earlier entry, so an empty list leaves a file with no placement items.
    /// </summary>
    public static void PlacementDecor_Office_Key_Save_AfterDuplicate(List<PlacementSavedItem> placementdata)
    {
        string saveDir = Application.persistentDataPath + OfficeDirectory;
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }


        PlacementSaveData placementSaveData = new PlacementSaveData();

        foreach (var item in placementdata)
        {
            placementSaveData.placementsaveitem.Add(item);

        }


        string characterData_String = JsonUtility.ToJson(placementSaveData);
        File.WriteAllText(GetFullPathDecorPlacementFile(), characterData_String);

    }

    #endregion
    #endregion

    #region For Shop


    #region Decor Details Save And Load
    public static void SaveDecorDataInShop(ShopDecorSaveItem decorsaveitem)
    {
        string saveDir = Application.persistentDataPath + ShopDirectory;
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }

        ShopDecorSaveData decorSaveData = new ShopDecorSaveData();
        // Loads by decorsaveitem.propertyId and writes back to the same property's file, so each
        // shop keeps its own decor list.
        decorSaveData = LoadDecorDatainShop(decorsaveitem.propertyId);

        decorSaveData.decorSaveItems.Add(decorsaveitem);
        string characterData_String = JsonUtility.ToJson(decorSaveData);
        File.WriteAllText(GetFullPathShopDecorDataFile(decorsaveitem.propertyId), characterData_String);

    }
    /// <summary>
    /// Per-property counterpart of LoadDecorData; a property with no saved decor yields a new
    /// ShopDecorSaveData.
    /// </summary>
    public static ShopDecorSaveData LoadDecorDatainShop(string propertyName)
    {
        ShopDecorSaveData decorSaveData = new ShopDecorSaveData();

        if (File.Exists(GetFullPathShopDecorDataFile(propertyName)))
        {
            string characterData_FileData = File.ReadAllText(GetFullPathShopDecorDataFile(propertyName));
            JsonUtility.FromJsonOverwrite(characterData_FileData, decorSaveData); //Dumping JsonData Into The object
        }
        else
        {
            Debug.LogError("Failed to Load File or File is Corrupted!");
        }

        return decorSaveData;
    }
    #endregion

    #region Placement Details Save And Load
    /// <summary>
    /// The propertyName argument, not a field of the item, chooses which shop's file receives the
    /// new entry.
    /// </summary>
    public static void ShopPlacementDecorKeySave(ShopPlacementSavedItem placementdata, string propertyName)
    {
        string saveDir = Application.persistentDataPath + ShopDirectory;
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }
        ShopPlacementSaveData placementSaveData = ShopPlacementDecorKeyLoad(propertyName);

        placementSaveData.shopPlacementSaveItem.Add(placementdata);

        string characterData_String = JsonUtility.ToJson(placementSaveData);
        File.WriteAllText(GetFullPathShopDecorPlacementFile(propertyName), characterData_String);
    }
    public static ShopPlacementSaveData ShopPlacementDecorKeyLoad(string propertyName)
    {
        ShopPlacementSaveData placementSaveData = new ShopPlacementSaveData();

        if (File.Exists(GetFullPathShopDecorPlacementFile(propertyName)))
        {
            string characterData_FileData = File.ReadAllText(GetFullPathShopDecorPlacementFile(propertyName));
            JsonUtility.FromJsonOverwrite(characterData_FileData, placementSaveData); //Dumping JsonData Into The object
        }
        else
        {
            Debug.LogError("Failed to Load File or File is Corrupted!");
        }

        return placementSaveData;
    }


    /// <summary>
    /// Shop counterpart of PlacementDecor_Office_Key_Save_AfterDuplicate: overwrites the property's
    /// placement file with just the given list.
    /// </summary>
    public static void PlacementDecor_Shop_Key_Save_AfterDuplicate(List<ShopPlacementSavedItem> placementdata, string propertyName)
    {
        string saveDir = Application.persistentDataPath + ShopDirectory;
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }


        ShopPlacementSaveData placementSaveData = new ShopPlacementSaveData();

        foreach (var item in placementdata)
        {
            placementSaveData.shopPlacementSaveItem.Add(item);

        }


        string characterData_String = JsonUtility.ToJson(placementSaveData);
        File.WriteAllText(GetFullPathShopDecorPlacementFile(propertyName), characterData_String);

    }

    #endregion




    #endregion



    #region Method to Check if Character data Path exists
    /// <summary>
    /// These Exists checks let callers skip the Load methods, which log an error whenever their
    /// file is missing.
    /// </summary>
    public static bool SaveExists()
    {
        return File.Exists(GetFullPath());
    }

    #endregion

    #region Method to Check if Office Decor data Path exists
    public static bool DecorSaveExist()
    {
        return File.Exists(GetFullPathOfficeDecorDataFile());
    }
    #endregion

    #region Method to Check if office and Shop Placement data Path exists
    public static bool PlacementSaveExist()
    {
        return File.Exists(GetFullPathDecorPlacementFile());
    }
    public static bool ShopDecorSaveExist(string propertyName)
    {
        return File.Exists(GetFullPathShopDecorDataFile(propertyName));

    }
    public static bool ShopPlacementSaveExist(string propertyName)
    {
        return File.Exists(GetFullPathShopDecorPlacementFile(propertyName));
    }

    #endregion

    #region Check if Directory exists
    /// <summary>
    /// Checks only the base ConfigurationData directory, not the office or shop subdirectories.
    /// </summary>
    public static bool MainDirectoryExists()
    {
        return Directory.Exists(Application.persistentDataPath + MainDirectory);
    }
    #endregion

    #region Return the Path of file

    // Returns path for charactr data file
    public static string GetFullPath()
    {

        return Application.persistentDataPath + MainDirectory + characterDataFile;
    }

    public static string GetFullShopPath(string propertyname)
    {
        // Example: propertyname P1 gives persistentDataPath + /ConfigurationData/ShopsData/P1.SAM.
        return Application.persistentDataPath + ShopDirectory + propertyname + ".SAM";

    }



    //Returns Path for Decor Data File Office Room 
    public static string GetFullPathOfficeDecorDataFile()
    {


        return Application.persistentDataPath + OfficeDirectory + OfficeDecorDataFile;
    }

    //Returns Path for Placement Data File Office Room 
    public static string GetFullPathDecorPlacementFile()
    {
        return Application.persistentDataPath + OfficeDirectory + OfficePlacementsettingsfiles;
    }




    // Returns path for Decor Data File Shop
    public static string GetFullPathShopDecorDataFile(string propertyName)
    {
        // Example: propertyName P1 gives .../ShopsData/ShopDecorDataFileP1.SAM, and the placement
        // path below gives ShopPlacementDecorDataFileP1.SAM, so for one name the three
        // per-property files differ.
        return Application.persistentDataPath + ShopDirectory + ShopDecorDataFile + propertyName + ".SAM";
    }

    //Returns Path for Placement Data FIle Shop
    public static string GetFullPathShopDecorPlacementFile(string propertyName)
    {
        return Application.persistentDataPath + ShopDirectory + ShopPlacementDecorDataFile + propertyName + ".SAM";
    }

    #endregion


    /// <summary>
    /// Joins account and propertyId with no separator, so account A with property P1 reads key AP1,
    /// and account AP with property 1 reads that same key.
    /// </summary>
    public static int GetPropertyKeyValue(string account, string propertyId)
    {
        return GetIntValue(account + propertyId);
    }

    /// <summary>
    /// Writes the same concatenated key that GetPropertyKeyValue reads; GetPropertyKey returns that
    /// key string without touching PlayerPrefs.
    /// </summary>
    public static void SetPropertyKey(string account, string propertyId, int value)
    {
        SetIntValue(account + propertyId, value);
    }

    public static string GetPropertyKey(string account, string propertyId)
    {
        return account + propertyId;
    }

    /// <summary>
    /// Key layout is account_propertyId_ItemTypeID_itemID; for example A, P1, 2, 7 gives A_P1_2_7,
    /// the key that SetItemKey and SetShopItemKey write.
    /// </summary>
    public static int GetItemKeyValue(string account, string propertyId, string ItemTypeID, string itemID)
    {
        return GetIntValue(account + "_" + propertyId + "_" + ItemTypeID + "_" + itemID);
    }

    /// <summary>
    /// Writes the PlayerPrefs value first, then appends the same item to the office decor file
    /// through SaveDecorData, so a saved item is recorded in both places.
    /// </summary>
    public static void SetItemKey(string account, string propertyId, string ItemTypeID, string itemID, int value)
    {
        DecorSaveItem decorSaveItem = new DecorSaveItem();
        decorSaveItem.account = account;
        decorSaveItem.propertyId = propertyId;
        decorSaveItem.itemTypeID = ItemTypeID;
        decorSaveItem.itemID = itemID;

        SetIntValue(decorSaveItem.account + "_" + decorSaveItem.propertyId + "_" + decorSaveItem.itemTypeID + "_" + decorSaveItem.itemID, value);
        Debug.LogError("Called");
        SaveDecorData(decorSaveItem);
    }




    /// <summary>
    /// ArrayIndex is the last parameter here but third in the key and third among the setters'
    /// parameters; for example A, Shelf, 2, 7, 0 gives A_Shelf_0_2_7.
    /// </summary>
    public static int GetItemKeyValueforPlacement(string account, string ArrayName, string ItemTypeID, string itemID, string ArrayIndex)
    {
        return GetIntValue(account + "_" + ArrayName + "_" + ArrayIndex + "_" + ItemTypeID + "_" + itemID);
    }

    /// <summary>
    /// Appends the placement record to the office file before writing the PlayerPrefs value, which
    /// uses the same key layout as GetItemKeyValueforPlacement.
    /// </summary>
    public static void SetItemKeyValueforPlacementSave(string account, string ArrayName, string ArrayIndex, string ItemTypeID, string itemID, int value)
    {

        Debug.LogError("Entered here");

        PlacementSavedItem placementSavedItem = new PlacementSavedItem();
        placementSavedItem.account = account;
        placementSavedItem.ArrayName = ArrayName;
        placementSavedItem.ArrayIndex = ArrayIndex;
        placementSavedItem.ItemTypeID = ItemTypeID;
        placementSavedItem.itemID = itemID;
        PlacementDecorKeySave(placementSavedItem);

        SetIntValue(account + "_" + ArrayName + "_" + ArrayIndex + "_" + ItemTypeID + "_" + itemID, value);
    }


    /// <summary>
    /// Builds the same key as SetItemKey, so an office item and a shop item with equal arguments
    /// share one PlayerPrefs value; only the decor record goes to the property's shop file.
    /// </summary>
    public static void SetShopItemKey(string account, string propertyId, string ItemTypeID, string itemID, int value)
    {
        ShopDecorSaveItem decorSaveItem = new ShopDecorSaveItem();
        decorSaveItem.account = account;
        decorSaveItem.propertyId = propertyId;
        decorSaveItem.itemTypeID = ItemTypeID;
        decorSaveItem.itemID = itemID;

        SetIntValue(decorSaveItem.account + "_" + decorSaveItem.propertyId + "_" + decorSaveItem.itemTypeID + "_" + decorSaveItem.itemID, value);
        Debug.LogError("Called");
        SaveDecorDataInShop(decorSaveItem);
    }



    /// <summary>
    /// propertyName picks the placement file but is not part of the PlayerPrefs key, which matches
    /// the key SetItemKeyValueforPlacementSave writes for the same other arguments.
    /// </summary>
    public static void SetShopItemKeyValueforPlacementSave(string propertyName, string account, string ArrayName, string ArrayIndex, string ItemTypeID, string itemID, int value)
    {
        ShopPlacementSavedItem placementSavedItem = new ShopPlacementSavedItem();
        placementSavedItem.account = account;
        placementSavedItem.ArrayName = ArrayName;
        placementSavedItem.ArrayIndex = ArrayIndex;
        placementSavedItem.ItemTypeID = ItemTypeID;
        placementSavedItem.itemID = itemID;
        ShopPlacementDecorKeySave(placementSavedItem, propertyName);


        SetIntValue(account + "_" + ArrayName + "_" + ArrayIndex + "_" + ItemTypeID + "_" + itemID, value);
    }

}
