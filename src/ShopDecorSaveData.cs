/*
 * Shop counterpart of the office decor save list, returned by the shop load, with the same string
 * fields per entry.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShopDecorSaveData
{
    public List<ShopDecorSaveItem> decorSaveItems = new List<ShopDecorSaveItem>();
}

[System.Serializable]
public class ShopDecorSaveItem
{
    public string account;
    public string propertyId;
    public string itemTypeID;
    public string itemID;
}
