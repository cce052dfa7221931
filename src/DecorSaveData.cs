/*
 * Serializable list returned by the office decor load, each entry naming account, property, item
 * type and item as strings.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DecorSaveData
{
    public List<DecorSaveItem> decorSaveItems = new List<DecorSaveItem>();
}

[System.Serializable]
public class DecorSaveItem
{
    public string account;
    public string propertyId;
    public string itemTypeID;
    public string itemID;
}
