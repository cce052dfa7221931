/*
 * Spawns the chosen decor item at this placement point and records the choice in saved placement
 * data. AssignDecor destroys the previously spawned object and instantiates the item's prefab at
 * this transform's position and rotation. It then derives the array name from the prefab name, the
 * slot index from PlacementManager and the item type ID from the category list. In the "Office"
 * scene it saves through the office keys; in scenes named "Shop 1" to "Shop 29" it saves under the
 * current property's name and updates the reloaded shop list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class DecorPlacement : MonoBehaviour
{
    public List<ItemCategory>         itemcategory;

    public DecorItem                  decordata;

    public GameObject                 instantiatedObj;

    public void AssignDecor(DecorItem decor)
    {
        Debug.LogError("Write Code for purchasing item here.");
        CleanData();
        Decor_Creating_AssingPosition(decor);
    }

    //assigns the data to decorplacement class
    public void AssignCategoryDataDecor(ItemCategory[] categories)
    {
        // Appends without clearing, so repeated calls add the categories again; GetItemtypeID
        // returns the first match, so its result is unchanged.
        for (int i = 0; i < categories.Length; i++)
        {
            itemcategory.Add(categories[i]);
        }
    }

    void CleanData()
    {
        if (instantiatedObj)
        {
            Destroy(instantiatedObj);
        }
    }

    void Decor_Creating_AssingPosition(DecorItem decor)
    {   //assigns the selected sub decorobj in placement Obj
        decordata = decor;
        instantiatedObj = Instantiate(decordata.sub_objectPrefab, this.transform.position, this.transform.rotation);
        instantiatedObj.GetComponent<DecorPlacement>().decordata = decordata;

        // Only the text before the first underscore is used, e.g. a prefab named "Chair_Red" gives
        // "Chair"; a name without underscores is used whole.
        string[] prefabNameParts = decordata.sub_objectPrefab.name.Split(new string[] { "_" }, System.StringSplitOptions.None);
        Debug.Log("Name of the Array is :" + prefabNameParts[0]);
        string arrayname = PlacementManager.instance.FindArrayName(prefabNameParts[0]);
        Debug.Log("transformarray :" +this.transform);
        int index = PlacementManager.instance.FindIndex(this.transform);
        int Itemtypeid = GetItemtypeID(arrayname);

        Debug.Log("Index of the Array is :" + index.ToString());

            ShopPlacementSavedItem placementSaveItem = new ShopPlacementSavedItem();
            placementSaveItem.account = "Player";
            placementSaveItem.ArrayName = arrayname;
            placementSaveItem.ArrayIndex = index.ToString();
            placementSaveItem.ItemTypeID = Itemtypeid.ToString();
            placementSaveItem.itemID = decordata.sub_ID.ToString();
            //if in office scene
            if (SceneManager.GetActiveScene().name == "Office")
            {
            PlacementManager.instance.Check_Office_ItemListForDuplicates(arrayname, index.ToString());
            GameConfiguration.SetItemKeyValueforPlacementSave("Player", arrayname, index.ToString(), Itemtypeid.ToString(), decordata.sub_ID.ToString(), 1);
            }
            else // if in shop scene
            {
            for (int i=1;i<30;i++)
                {
                    if(SceneManager.GetActiveScene().name == "Shop "+i.ToString())
                    {
               
 

                PlacementManager.instance.Check_Shop_ItemListForDuplicates(arrayname, index.ToString());
                GameConfiguration.SetShopItemKeyValueforPlacementSave(PlacementManager.instance.currentProppertyData.PropertyName, "Player", arrayname, index.ToString(), Itemtypeid.ToString(), decordata.sub_ID.ToString(), 1);
                PlacementManager.instance.shopPlacementSaveData = GameConfiguration.ShopPlacementDecorKeyLoad(PlacementManager.instance.currentProppertyData.PropertyName);
                // Entries of the reloaded list that match on array name, type ID and slot index
                // take the new item ID.
                foreach (ShopPlacementSavedItem Item in PlacementManager.instance.shopPlacementSaveData.shopPlacementSaveItem)
                {
                    if (Item.ArrayName == placementSaveItem.ArrayName && Item.ItemTypeID == placementSaveItem.ItemTypeID && Item.ArrayIndex == placementSaveItem.ArrayIndex)
                    {
                        Item.itemID = placementSaveItem.itemID;
                    }
                }
            }
                
                

                }
        }
    }
    /// <summary>
    /// returns item type id based on array name
    /// </summary>
    /// <param name="ArrayName"></param>
    /// <returns></returns>
    public int GetItemtypeID(string ArrayName)
    {
        // The type ID is the category's position in itemcategory; an unknown name returns 0, the
        // same as the first category.
        for (int i = 0; i < itemcategory.Count; i++)
        {
            if (itemcategory[i].cat_name == ArrayName)
            {
                return i;
            }
        }
        return 0;
    }

    public void ClickedonItem(int index,int subid)
	{
		// Refreshes the categories on the placement object registered with DecorManager, then
		// shows the main category button for index.
		DecorManager.instance.AssignCategoryToPlacementClass();
        DecorManager.instance.ShowDynamicContentinScrollViewMainCategoryItems(itemcategory, index,subid);
	}






}
