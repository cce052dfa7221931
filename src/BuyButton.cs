/*
 * Copies the chosen decor item's details and the current property name into DecorManager's shared
 * record, then asks DecorManager to buy the item. Assign_ItemType_ID must be called before the buy
 * button is pressed, because both the record and the purchase call use that ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyButton : MonoBehaviour
{
    public Button BuyBtn;
    public Button DecorBtn;
    public string ItemTypeID;

    // This function is For Start
    private void Start()
    {
        Check_Buyed_Or_Not();
    }

    // This function is To Check whether already  Buyed  or not
    private void Check_Buyed_Or_Not()
    {
    }

    // This function is For  Decor Type ID  
    public void Assign_ItemType_ID(string ParItemTypeID)
    {
        ItemTypeID = ParItemTypeID;
    }

    /// <summary>
    /// Reads DecorButton from DecorBtn, so that button must carry a DecorButton component. Each
    /// call overwrites every listed field of the shared record.
    /// </summary>
    public void SaveDatainDecor()
    {
        DecorManager.instance.decorData.PropertyName = PropertyManager.instance.currentProppertyData.PropertyName;
        
        DecorManager.instance.decorData.ItemTypeID = ItemTypeID;// Save in Local
        DecorManager.instance.decorData.sub_ID = DecorBtn.GetComponent<DecorButton>().decor.sub_ID;// Save in Local
        DecorManager.instance.decorData.sub_name = DecorBtn.GetComponent<DecorButton>().decor.sub_name;
        DecorManager.instance.decorData.sub_sprite = DecorBtn.GetComponent<DecorButton>().decor.sub_sprite;
        DecorManager.instance.decorData.sub_price = DecorBtn.GetComponent<DecorButton>().decor.sub_price;
        DecorManager.instance.decorData.sub_objectPrefab = DecorBtn.GetComponent<DecorButton>().decor.sub_objectPrefab;
        DecorManager.instance.decorData.PropertyPurchased = DecorBtn.GetComponent<DecorButton>().decor.Purchased;
    }

    // Button Commanded  For Purchase
    public void Buy_Btn_Fun()
    {
        SaveDatainDecor();
        DecorManager.instance.DecorPurchase(ItemTypeID, gameObject);
    }
}
