/*
 * A decor category holding its items and a runtime object hidden from the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ItemCategory
{
    public string cat_name;
    public int cat_index;
    public Sprite cat_sprite;
    public DecorItem[] sub_items;

    [HideInInspector] public GameObject instantiatedObj;
}
