/*
 * Describes one decor item chosen for a property and records its purchase. Saving first takes the
 * selected category from DecorManager, marks the item at sub_ID as purchased in it, then writes a
 * key with value 1 through GameConfiguration. Office and shop have separate save and load paths,
 * and loading returns the stored lists for either.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "DecorData", menuName = "ScriptableObjects/DecorData", order = 2)]
public class DecorData : ScriptableObject
{
    public string PropertyName;
    public string ItemTypeID;

    public string sub_name;
    public int sub_ID;
    public Sprite sub_sprite;
    public float sub_price;
    public GameObject sub_objectPrefab;
    public int PropertyPurchased;

    public ItemCategory Selected_Item_Cat;

    //Load Data after Placing and Purchasing (Office)
    public DecorSaveData OfficeLoadData()
    {
        DecorSaveData _data = new DecorSaveData();
        _data = GameConfiguration.LoadDecorData();

        Debug.Log("sdsd" + _data?.ToString());

        return _data;
    }

    //INITIALIZE ITEM CATEFORY
    public void initializeItemCategories()
    {
        Selected_Item_Cat = DecorManager.instance.Get_Selected_Category();
    }

    //Save Data after Placing and Purchasing (Office)
    public void OfficeSaveData()
    {
        // The category must be fetched first, since the next call indexes its sub_items with
        // sub_ID, which has to be within that array.
        initializeItemCategories();
        Find_Decor_Item_Categories_Set_Purchased();
        GameConfiguration.SetItemKey("Player", PropertyName, ItemTypeID, sub_ID.ToString(), 1);
    }

    //Load Data after Placing and Purchasing (Shop)
    public ShopDecorSaveData ShopLoadData(string propertyName)
    {
        ShopDecorSaveData _data = new ShopDecorSaveData();
        _data = GameConfiguration.LoadDecorDatainShop(propertyName);

        Debug.Log("sdsd" + _data?.ToString());

        return _data;
    }

    //Save Data after Placing and Purchasing (Shop)
    public void ShopSaveData()
    {
        initializeItemCategories();
        Find_Decor_Item_Categories_Set_Purchased();
        GameConfiguration.SetShopItemKey("Player", PropertyName, ItemTypeID, sub_ID.ToString(), 1);
    }

    public void Find_Decor_Item_Categories_Set_Purchased()
    {
        Selected_Item_Cat.sub_items[sub_ID].Purchased = 1;
    }

}
