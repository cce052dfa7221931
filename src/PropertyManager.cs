/*
 * Links each purchasable property in the scene to its saved data and banner by array index, and
 * tracks which property is current for decor purchases. Start pairs the banners, then loads or
 * first-saves each property's data. AssignAllShopsData later hands shop records to the items in
 * the same order. Index i means the same property in purchaseablePropertiesList,
 * PropertiesDataList and propertyBannersMeshes, so the latter two need at least as many entries as
 * the first.
 */
using UnityEngine;

public class PropertyManager : MonoBehaviour
{
    public static PropertyManager instance;
    private ShopsData AllShopsData;
    [SerializeField]
    private PropertyDataClass[] PropertiesDataList;

    [SerializeField]
    public PropertyDataClass currentProppertyData;

    [SerializeField]
    private MeshRenderer[] propertyBannersMeshes;

    [SerializeField]
    private PurchaseablePropertyItem[] purchaseablePropertiesList;

    [SerializeField]
    private PurchaseablePropertyItem currentPurchaseableProperty;

    [HideInInspector] public int selectedPropertyIndex;

    void Awake()
    {
        // Only the first instance is stored in instance; a later one stays alive but is not
        // referenced.
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        AssignAllBannersToShops();
        INIT_Properties();
    }
    public void INIT_Properties()
    {
        for (int i = 0; i < purchaseablePropertiesList.Length; i++)
        {
            // The per-index "FirstTime" flag makes the first run save the inspector data and every
            // later run load the saved data. Example: index 2 with flag 0 sets "FirstTime2" to 1
            // and saves, and the next start loads.
            if (GameConfiguration.GetIntValue("FirstTime" + i) == 0)
            {
                GameConfiguration.SetIntValue("FirstTime" + i , 1);
                purchaseablePropertiesList[i].propertyData = PropertiesDataList[i];
                PropertiesDataList[i].SaveData();
            }
            else
            {
                purchaseablePropertiesList[i].propertyData = PropertiesDataList[i];
                PropertiesDataList[i].LoadData();
            }

            // The banner is set before InitProperty, which writes the banner's texture.
            purchaseablePropertiesList[i].propertyBanner = propertyBannersMeshes[i];
            purchaseablePropertiesList[i].InitProperty();
        }
        // The saved "Property_" value is matched against shop._id. The first match becomes
        // current; with no match, the current property and selectedPropertyIndex are left
        // unchanged.
        string StoreName = GameConfiguration.GetStringValue("Property_");
        for (int i = 0; i < PropertiesDataList.Length; i++)
        {
            if(PropertiesDataList[i].shop._id == StoreName)
            {
                currentProppertyData = PropertiesDataList[i];
                selectedPropertyIndex = i;
                break;
            }
        }
    }
    public void SelectCurrentProperty(string propertyID)
    {
        for (int i = 0; i < PropertiesDataList.Length; i++)
        {
            // There is no break, so if IDs repeat, the last match wins. The match's decor data
            // also becomes DecorManager's working data.
            if (PropertiesDataList[i].PropertyID == propertyID)
            {
                currentProppertyData = PropertiesDataList[i];
                DecorManager.instance.decorData = PropertiesDataList[i].decorDataObject;
            }
        }
    }

    public PropertyDataClass GetSelectedProperty()
    {
        return currentProppertyData;
    }


    public void Adding_Property_Purchasedlist(int indexofproperty, DecorItem decordata)
    {
        currentProppertyData.PurchasedDecorListItems.Add(decordata);
    }

    public void Adding_Property_TransformPositions(Transform pos)
    {
        // Copies the position as a value, so moving the Transform later does not change the stored
        // point.
        Vector3 position = new Vector3(pos.position.x, pos.position.y, pos.position.z);
        currentProppertyData.Purchasedfurniture_on_Positions.Add(position);
    }

    public void PropertyPurchase()
    {

    }

    public void PropertySale()
    {

    }

    public void AssignAllShopsData(ShopsData shops)
    {
        AllShopsData = shops;
        INIT_All_Shops();
    }

    public void INIT_All_Shops()
    {
        // Shop i goes to purchasable item i, so there must be no more shops than items.
        for (int i = 0; i < AllShopsData.shops.Count; i++)
        {
            
            purchaseablePropertiesList[i].UpdateShop(AllShopsData.shops[i]);
        }
    }

    private void AssignAllBannersToShops()
    {
        for (int i = 0; i < purchaseablePropertiesList.Length; i++)
        {
            purchaseablePropertiesList[i].propertyBanner = propertyBannersMeshes[i];
        }
    }
}
