/*
 * Asset describing one property, with its banner, logo, price, decor data and purchase state,
 * persisted through GameConfiguration under the asset's name. LoadData copies purchase status,
 * price and the purchased decor and position lists from the stored record. SaveData writes a new
 * record with the ID, name, price, purchase status and those two lists, leaving out the sprites,
 * categories, decor data and shop.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "PropertyDataClass", menuName = "ScriptableObjects/PropertyDataClass", order = 4)]
public class PropertyDataClass : ScriptableObject
{
     public string  PropertyID;
     public int     PropertyPurchased;
     public string  PropertyName;
     public Sprite  MainBanner;
     public Sprite  Logo;
     public float   PropertyPrice;

     public ItemCategories      ItemCat;
     public DecorData           decorDataObject;
     public DecorItem[]         DefaultDecorListItems;
     public List<DecorItem>     PurchasedDecorListItems;
     public List<Vector3>       Purchasedfurniture_on_Positions;
     public Shop                shop;

    public void  LoadData ()
    {
        PropertyDataClass data = new PropertyDataClass();
        data =GameConfiguration.LoadPropertyDetails(this.name);
        PropertyPurchased                   =       data.PropertyPurchased;

        // ID and name come from the asset name, not from the stored record.
        PropertyID = this.name;
        PropertyName = this.name;
        PropertyPrice = data.PropertyPrice;

        PurchasedDecorListItems             =       data.PurchasedDecorListItems;
        Purchasedfurniture_on_Positions     =       data.Purchasedfurniture_on_Positions;
    }

    public void SaveData()
    {
        GameConfiguration.SavePropertyDetails(new PropertyDataClass
        {
            PropertyID = this.PropertyID,
            PropertyPurchased = this.PropertyPurchased,
            PropertyName = this.PropertyName,
            PropertyPrice = this.PropertyPrice,
            PurchasedDecorListItems = this.PurchasedDecorListItems,
            Purchasedfurniture_on_Positions = this. Purchasedfurniture_on_Positions
        }, this.name);
    }
}
