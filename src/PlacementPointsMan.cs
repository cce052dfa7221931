/*
 * Restores decor in the office and shop scenes from named groups of placement points. A saved
 * entry names a group, a point index, a category and an item, and each entry becomes an instance
 * of that item's prefab at that point. After a 0.2 s delay, INIT selects the stored property and
 * loads its data. Unless the property already lists furniture positions, it then marks saved
 * purchases, spawns saved items and fills each free point with the group's default item. Sitting
 * items get seat names from a base id plus counters shared by both spawn paths.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A group's name is matched against ArrayName in saved entries, and its position in
/// transformPoints is also its index into the property's DefaultDecorListItems.
/// </summary>
[System.Serializable]
public class TransformPoints
{
    public string name;
    public Transform[] placementPoints;
}    

[System.Serializable]
public class PlacementSaveData
{
    public List<PlacementSavedItem> placementsaveitem = new List<PlacementSavedItem>();
}
/// <summary>
/// Every field is a string; ArrayIndex, ItemTypeID and itemID are read with Convert.ToInt32, which
/// throws on non-numeric text.
/// </summary>
[System.Serializable]
public class PlacementSavedItem
{
    public string account;
    public string ArrayName;
    public string ArrayIndex;
    public string ItemTypeID;
    public string itemID;
}
[System.Serializable]
public class ShopPlacementSaveData
{
    public List<ShopPlacementSavedItem> shopPlacementSaveItem = new List<ShopPlacementSavedItem>();
}
/// <summary>
/// Same shape as PlacementSavedItem, but saved and loaded per property name for shop scenes.
/// </summary>
[System.Serializable]
public class ShopPlacementSavedItem
{
    public string account;
    public string ArrayName;
    public string ArrayIndex;
    public string ItemTypeID;
    public string itemID;
}
public class PlacementManager : MonoBehaviour
{

    public static PlacementManager instance;

    public TransformPoints[] transformPoints;

    DecorPlacement decorObjPlacing;

    public ShopPlacementSaveData shopPlacementSaveData;

    /// <summary>
    /// The seat counters are reset only here, before any spawning. Invoke finds INIT by name, so
    /// renaming that method breaks the call without a compile error.
    /// </summary>
    private void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        countforsit = 0;
        countforsitDouble = 0;
        Invoke("INIT", 0.2f);
    }

    public void INIT()
    {
        Debug.Log("hehehehehehh1111");
        Selecting_Office_Property();
    }

    public PropertyDataClass currentProppertyData;

    /// <summary>
    /// Returns a new list holding the loaded entries, so callers can remove entries without
    /// changing the loaded save object's own list.
    /// </summary>
    public List<PlacementSavedItem> LoadData()
    {
        PlacementSaveData saveData = GameConfiguration.PlacementDecorKeyLoad();
        List<PlacementSavedItem> list = new List<PlacementSavedItem>();
        foreach (PlacementSavedItem savedata in saveData.placementsaveitem)
        {
            list.Add(savedata);
        }
        return list;
    }
    public List<ShopPlacementSavedItem> ShopLoadData()
    {
        // Keyed by currentProppertyData.PropertyName, so Getting_Property_Details must have run
        // first.
        ShopPlacementSaveData saveData = GameConfiguration.ShopPlacementDecorKeyLoad(currentProppertyData.PropertyName);
        List<ShopPlacementSavedItem> list = new List<ShopPlacementSavedItem>();
        foreach (ShopPlacementSavedItem savedata in saveData.shopPlacementSaveItem)
        {
            list.Add(savedata);
        }
        return list;
    }


    public void Selecting_Office_Property()
    {
        // PropertyManager is told which property to select here, and Getting_Property_Details
        // reads that selection back, so these two calls must stay in this order.
        PropertyManager.instance.SelectCurrentProperty(GameConfiguration.GetStringValue("Property_"));
        Debug.Log("hehehehehehh1111222222222");

        Getting_Property_Details();
    }

    public void InitDecorPlacementObj(GameObject Obj)
    {
        decorObjPlacing = Obj.GetComponent<DecorPlacement>();
    }

    public void Getting_Property_Details()
    {
        currentProppertyData = PropertyManager.instance.GetSelectedProperty();
        Debug.Log("hehehehehehh11112222223333333333333");
        SaveShopPlacementObject();
    }

    public void SaveShopPlacementObject()
    {
        Checking_Decor_Items_Updating();

    }

    public void Checking_Decor_Items_Updating()
    {
        // A property that already lists furniture positions goes only through CheckItems and
        // returns, so nothing is spawned and no default items are placed.
        if (currentProppertyData.Purchasedfurniture_on_Positions.Count != 0)
        {
            CheckItems();
            return;
        }

        if (SceneManager.GetActiveScene().name == "Office")
        {
            AssignValuesforPurchasedDecors();
            AssignandInstantiatePlacementDecors();
            
        }
        else
        {
            // Shop scenes are recognised by the names 'Shop 1' through 'Shop 29'. A scene matching
            // neither name pattern gets only the default items below.
            for (int i = 1; i < 30; i++)
            {
                if (SceneManager.GetActiveScene().name == "Shop "+i.ToString())
                {
                    AssignValuesforPurchasedDecorsInShop(currentProppertyData.PropertyID);
                    AssignandInstantiatePlacementDecorsInShop();
                    
                }
            }
        }

        //objects that are already in place
        Place_Default_DecorItems();

    }

    public void CheckItems()
    {
        for (int i = 0; i < transformPoints.Length; i++)
        {
            for (int j = 0; j < transformPoints[i].placementPoints.Length; j++)
            {
               currentProppertyData.Purchasedfurniture_on_Positions.Contains(transformPoints[i].placementPoints[j].position);

            }
        }
    }


    /// <summary>
    /// These fields are overwritten by every loop below, so afterwards they hold the last processed
    /// entry's indexes.
    /// </summary>
    public int indexofItemCat;
    public int indexofsubItem;
    public void AssignValuesforPurchasedDecors()
    {
        DecorSaveData saveData = new DecorSaveData();

        saveData = GameConfiguration.LoadDecorData();

        // Each saved decor entry marks its sub-item as purchased, e.g. itemTypeID '2' and itemID
        // '0' set categories[2].sub_items[0].Purchased to 1.
        for (int i = 0; i < saveData.decorSaveItems.Count; i++)
        {
            indexofItemCat = System.Convert.ToInt32(saveData.decorSaveItems[i].itemTypeID);
            indexofsubItem = System.Convert.ToInt32(saveData.decorSaveItems[i].itemID);
            currentProppertyData.ItemCat.categories[indexofItemCat].sub_items[indexofsubItem].Purchased = 1; ;
        }
    }
    public void AssignandInstantiatePlacementDecors()
    {
        List<PlacementSavedItem> list = LoadData();

        for (int i = 0; i < list.Count; i++)
        {
            // An unknown ArrayName falls back to group 0. The prefab comes from the saved category
            // and item, and the spawn point comes from the group and ArrayIndex.
            int indexofPlacementmainArray = GetMainArrayIndex(list[i].ArrayName);
            int indexofsubarray = System.Convert.ToInt32(list[i].ArrayIndex);

            indexofItemCat = System.Convert.ToInt32(list[i].ItemTypeID);
            indexofsubItem = System.Convert.ToInt32(list[i].itemID);

            Debug.Log("IndexofPlacemenArrayIndex : " + indexofPlacementmainArray.ToString());
            Debug.Log("indexofsubarray : " + indexofsubarray.ToString());

            Spawn_Purchased_Decors(currentProppertyData.ItemCat.categories[indexofItemCat].sub_items[indexofsubItem].sub_objectPrefab, indexofPlacementmainArray, indexofsubarray);
        }
    }
    public void AssignValuesforPurchasedDecorsInShop(string propertyName)
    {
       ShopDecorSaveData saveData = new ShopDecorSaveData();

        saveData = GameConfiguration.LoadDecorDatainShop(propertyName);

        for (int i = 0; i < saveData.decorSaveItems.Count; i++)
        {
            indexofItemCat = System.Convert.ToInt32(saveData.decorSaveItems[i].itemTypeID);
            indexofsubItem = System.Convert.ToInt32(saveData.decorSaveItems[i].itemID);
            currentProppertyData.ItemCat.categories[indexofItemCat].sub_items[indexofsubItem].Purchased = 1; ;
        }
        Debug.Log("Index");
    }
    public void AssignandInstantiatePlacementDecorsInShop()
    {
        List<ShopPlacementSavedItem> list = ShopLoadData();

        for (int i = 0; i < list.Count; i++)
        {
            int indexofPlacementmainArray = GetMainArrayIndex(list[i].ArrayName);
            int indexofsubarray = System.Convert.ToInt32(list[i].ArrayIndex);

            indexofItemCat = System.Convert.ToInt32(list[i].ItemTypeID);
            indexofsubItem = System.Convert.ToInt32(list[i].itemID);

            Debug.Log("IndexofPlacemenArrayInde111111x : " + indexofPlacementmainArray.ToString());
            Debug.Log("indexofsubarra1111111111y : " + indexofsubarray.ToString());

            Spawn_Purchased_Decors(currentProppertyData.ItemCat.categories[indexofItemCat].sub_items[indexofsubItem].sub_objectPrefab, indexofPlacementmainArray, indexofsubarray);
        }
    }

    /// <summary>
    /// Returns the first group with that name, or 0 when none matches, so an unknown name is
    /// indistinguishable from the first group.
    /// </summary>
    public int GetMainArrayIndex(string ArrayName)
    {
        for (int i = 0; i < transformPoints.Length; i++)
        {
           if (transformPoints[i].name == ArrayName)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Spawns group i's default prefab at every point of group i that no saved entry occupies,
    /// which needs DefaultDecorListItems to have at least as many entries as transformPoints has
    /// groups.
    /// </summary>
    public void Place_Default_DecorItems()
    {
        for (int i = 0; i < transformPoints.Length; i++)
        {
            for (int j = 0; j < transformPoints[i].placementPoints.Length; j++)
            {
                // Check_Obj_Placement reloads the saved list for every point, and true means a
                // saved item already holds this point.
                if (!Check_Obj_Placement(transformPoints[i].name,j))
                {
                    Debug.Log("Current Property purchased : " + currentProppertyData.name);

                    //placed objs to be placed next to the furnitures placed
                    GameObject obj = Instantiate(
                     currentProppertyData.DefaultDecorListItems[i].sub_objectPrefab,
                     transformPoints[i].placementPoints[j].position,
                     transformPoints[i].placementPoints[j].rotation);

                    obj.GetComponent<DecorPlacement>().decordata = currentProppertyData.DefaultDecorListItems[i];

                    //sitting objects to be placed next to the furnitures placed
                    if (obj.tag == "SittingItems")
                    {
                        // A single seat is named base id plus countforsit, e.g. base 10 with two
                        // seats already named gives '12'. The counter runs across all groups and
                        // is shared with Spawn_Purchased_Decors.
                        int _id = ((int)currentProppertyData?.DefaultDecorListItems[i].id_For_Sit[0]) + countforsit;
                        obj.transform.GetChild(0).
                            gameObject.name = _id.ToString();
                        countforsit++;
                    }
                    else if(obj.tag == "SittingItemDouble")
                    {
                        // Both child seats of a double item take one id with _0 and _1 suffixes,
                        // e.g. base 20 and counter 1 give '21_0' and '21_1'; this counter is
                        // separate from the single-seat one.
                        int _id = ((int)currentProppertyData?.DefaultDecorListItems[i].id_For_Sit[0]) + countforsitDouble;
                        obj.transform.GetChild(0).
                            gameObject.name = _id.ToString()+"_0";

                        obj.transform.GetChild(1).
                            gameObject.name = _id.ToString() + "_1";
                        countforsitDouble++;
                    }


                    // Every spawned object is kept in this list, and nothing in this class removes
                    // entries from it.
                    Initialinstantiatedobjs.Add(obj);
                }
            }
        }
    }


    public List<GameObject> Initialinstantiatedobjs;
    //count for sitting objects
    public int countforsit;
    public int countforsitDouble;


    //To spawn Purchased Decors
    public void Spawn_Purchased_Decors(GameObject PurchasedDecor, int indexMainArray, int indexSubArray)
    {
        // The prefab is spawned at the point's position and rotation, and decordata comes from the
        // group's default item rather than the purchased one.
        Debug.Log("index of sub array :" + indexSubArray.ToString());

        //placed objs to be placed next to the furnitures placed
        GameObject obj = Instantiate(PurchasedDecor,
        transformPoints[indexMainArray].placementPoints[indexSubArray].position,
        transformPoints[indexMainArray].placementPoints[indexSubArray].rotation);

        obj.GetComponent<DecorPlacement>().decordata = currentProppertyData.DefaultDecorListItems[indexMainArray];

        //sitting objects to be placed next to the furnitures placed
        if (obj.tag == "SittingItems")
        {
            int _id = ((int)currentProppertyData?.DefaultDecorListItems[indexMainArray].id_For_Sit[0]) + countforsit;
            obj.transform.GetChild(0).
                gameObject.name = _id.ToString();
            countforsit++;
        }
        else if (obj.tag == "SittingItemDouble")
        {
            // Uses the same counters as default placement, so seat numbers depend on the order in
            // which saved and default items are spawned.
            int _id = ((int)currentProppertyData?.DefaultDecorListItems[indexMainArray].id_For_Sit[0]) + countforsitDouble;
            obj.transform.GetChild(0).
                gameObject.name = _id.ToString() + "_0";

            obj.transform.GetChild(1).
                gameObject.name = _id.ToString() + "_1";
            countforsitDouble++;
        }

        Initialinstantiatedobjs.Add(obj);

        if (ServerSpawnMan.instance != null)
        {
            Debug.Log("Not Null");
        }
    }

    //To check whether the decorations are already there
    public bool Check_Obj_Placement(string ArrayName,int SubArrayIndex)
    {
        // The office scene checks the office save, and shop scenes check the current property's
        // save. A point is taken when an entry has the same group name and index, and any other
        // scene gets false.
        if (SceneManager.GetActiveScene().name == "Office")
        {
            Debug.Log("555555555555555555555555555");
            if (GameConfiguration.PlacementSaveExist())
            {
                List<PlacementSavedItem> list = LoadData();

                for (int i = 0; i < list.Count; i++)
                {

                    // The saved index is parsed before comparing, so '03' matches point 3 here,
                    // unlike the string comparisons in the duplicate checks.
                    int intArrayIndex = System.Convert.ToInt32(list[i].ArrayIndex);

                    if (ArrayName == list[i].ArrayName && SubArrayIndex == intArrayIndex)
                    {
                        return true;
                    }
                }
            }
        }
        else
        {
            for (int i = 1; i < 30; i++)
            {
                if (SceneManager.GetActiveScene().name == "Shop "+ i.ToString())
                {
                    Debug.Log("11111111111111111111111111111111111");
                    if (GameConfiguration.ShopPlacementSaveExist(currentProppertyData.PropertyName))
                    {
                        List<ShopPlacementSavedItem> list = ShopLoadData();
                        for (int j = 0; j < list.Count; j++)
                        {
                            Debug.Log("arraynameparameter : " + ArrayName);
                            Debug.Log("arrayname : " + list[j].ArrayName);
                            Debug.Log("index1 : " + SubArrayIndex.ToString());
                            int intArrayIndex = System.Convert.ToInt32(list[j].ArrayIndex);
                            if (ArrayName == list[j].ArrayName && SubArrayIndex == intArrayIndex)
                            {
                                Debug.Log("ssss");
                                return true;
                            }
                        }
                    }
                }
            }



            
        }
        return false;
    }

    /// <summary>
    /// Returns the argument itself when some group has that name and null otherwise, so the result
    /// only tells whether the name exists.
    /// </summary>
    public string FindArrayName(string NameofObject)
    {
        for (int i = 0; i < transformPoints.Length; i++)
        {
            if (transformPoints[i].name == NameofObject)
            {
                return transformPoints[i].name;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses Unity's == on Vector3 and Quaternion, which compares within a small tolerance. It
    /// returns the index within the matching group, not the group itself, and no match gives 0, the
    /// same as a first point.
    /// </summary>
    public int FindIndex(Transform ObjTransformPoint)
    {
        for (int i = 0; i < transformPoints.Length; i++)
        {
            for (int j = 0; j < transformPoints[i].placementPoints.Length; j++)
            {

                Debug.Log("Array1: " + transformPoints[i].placementPoints[j]);

                Debug.Log("Array1: " + ObjTransformPoint);

                if (transformPoints[i].placementPoints[j].position == ObjTransformPoint.position && transformPoints[i].placementPoints[j].rotation == ObjTransformPoint.rotation)
                {
                    Debug.Log("index is: " + j);
                    return j;
                }
                            
            }
        }
        return 0;
    }
    
    public List<ShopPlacementSavedItem> List = new List<ShopPlacementSavedItem>();

    public void ClearList()
    {
    }
    
    /// <summary>
    /// Drops saved shop entries at the given group name and index, then writes the list back under
    /// the current property's name. Matching compares raw strings, so '3' and '03' differ.
    /// </summary>
    public void Check_Shop_ItemListForDuplicates(string arrayname, string index)
    {
        List<ShopPlacementSavedItem> list = ShopLoadData();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].ArrayName == arrayname && list[i].ArrayIndex == index)
            {
                list.RemoveAt(i--);
            }
        }

        if (list.Count == 0)
        {
            list.Clear();
            GameConfiguration.PlacementDecor_Shop_Key_Save_AfterDuplicate(list, currentProppertyData.PropertyName);
        }
        else
        {
            GameConfiguration.PlacementDecor_Shop_Key_Save_AfterDuplicate(list, currentProppertyData.PropertyName);
        }
    }
    public void Check_Office_ItemListForDuplicates(string arrayname, string index)
    {
        // Same as the shop version, but reads and writes the single office save.
        List<PlacementSavedItem> list = LoadData();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].ArrayName == arrayname && list[i].ArrayIndex == index)
            {
                list.RemoveAt(i--);
            }
        }

        if (list.Count == 0)
        {
            list.Clear();
            GameConfiguration.PlacementDecor_Office_Key_Save_AfterDuplicate(list);
        }
        else
        {
            GameConfiguration.PlacementDecor_Office_Key_Save_AfterDuplicate(list);
        }
    }

    private void OnDisable()
    {
        ClearList();
    }
}
