/*
 * Serializable entry for one decor item: name, ids, sprite, price, prefab, NFT, and Purchased, set
 * to 1 when bought.
 */
using UnityEngine;

//GENERIC DECOR ITEM SCRIPT
[System.Serializable]
public class DecorItem
{
    public string sub_name;
    public int sub_ID;
    public int Main_Cat_ID;
    public Sprite sub_sprite;
    public float sub_price;
    public int[] id_For_Sit;
    public GameObject sub_objectPrefab;
    public int Purchased;
    public Nft nft;
}
