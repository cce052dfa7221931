/*
 * Singleton that builds and runs the decor selection UI: it fills scroll views with category and
 * item buttons, forwards a chosen item to the registered DecorPlacement, opens the purchase panel,
 * and downloads a logo texture. INIT links NFT records to category items by name, then after one
 * second picks the DecorData for the selected property. InitDecorPlacementObj must run before
 * AssignDecor or AssignCategoryToPlacementClass, which use the stored placement. Each scroll view
 * is refreshed by clearing its content transform and filling it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Networking;

public class DecorManager : MonoBehaviour {

	public static DecorManager instance;

	public Transform                        MainCategoryButtonsContentTransform;
	public GameObject                       MainButtonScrollView;

	public GameObject                       SubButtonScrollView;
	public Transform                        SubCategoryButtonsContentTransform;

	public ItemPurchaseScreen               ItemPurchase;
	public GameObject                       PurchasePanel;

	public DecorData                    decorData;
	public ItemCategories                   categoryData;
	public DecorButton                      decorBtnPrefab;
	public MainCategoryButtons              mainCatBtnPrefab;
	private DecorPlacement                   decorObjPlacing;
	private PlacementManager                 decorPlacementManager;

	[SerializeField]
	private  DecorData[] decorDataList;
	public GameObject LogoObj;
	public NftsData assetNFTsData;
	void Start()
	{
		// Only the first instance to start becomes the shared one; later ones leave it in place.
		if (instance == null)
		{
			instance = this;
		}
	}

    public void INIT(NftsData data)
    {
        assetNFTsData   =   data;
        // Every category item whose sub_name equals an NFT's name gets that NFT; if several NFTs
        // share a name, the last one in the list wins.
        for (int i = 0; i < categoryData.categories.Length; i++)
        {
            for (int j = 0; j < categoryData.categories[i].sub_items.Length; j++)
            {
                for(int k=0; k< assetNFTsData.nfts.Count; k++)
                {
                    if (categoryData.categories[i].sub_items[j].sub_name == assetNFTsData.nfts[k].name)
                    {
                        categoryData.categories[i].sub_items[j].nft = assetNFTsData.nfts[k];
                    }   
                }
                
            }
        }
        Invoke("SetDecorData", 1f);
    }

    private void SetDecorData()
    {
        // Picks the entry whose position equals the selected property index, e.g. index 2 takes
        // decorDataList[2]; with no PropertyManager, or an index outside the list, decorData keeps
        // its value.
        for (int i = 0; i < decorDataList.Length; i++)
        {
            if (i == PropertyManager.instance?.selectedPropertyIndex)
            {
                decorData = decorDataList[i];
                break;
            }
        }
    }

public void DefaultItemPurchaseValue()
	{
		//set purchase status as 0 for all items but the first of each category
		for (int j = 0; j < categoryData.categories.Length; j++)
		{
			for (int i = 1; i < categoryData.categories[j].sub_items.Length; i++)
			{
				categoryData.categories[j].sub_items[i].Purchased = 0;
			}
		}
	}
	public void InitDecorPlacementObj(GameObject Obj)
	{
		decorObjPlacing = Obj.GetComponent<DecorPlacement>();
	}

	public void AssignDecor(DecorItem decor)
	{
		decorObjPlacing.AssignDecor(decor);
	}

	public void CategorySelections(int index)
	{
		categoryData.SelectCategory(index);
	}

	public DecorItem[] Get_SubCategory_Data()
	{
		return categoryData.GetSubItems();
	}

	/// <summary>
	/// Builds a single button, for propdata[index] only, and returns it in a one-element list.
	/// </summary>
	public List<MainCategoryButtons> InstantiateCategoryButtons(List<ItemCategory> propdata, int index, int subid)
	{
		 List<MainCategoryButtons> buttons = new List<MainCategoryButtons>();
		 MainCategoryButtons prop = Instantiate(mainCatBtnPrefab, MainCategoryButtonsContentTransform.transform);
		 prop.Assign_Category_Decor(propdata[index]);
		 prop.Assign_SubId(subid);
		 buttons.Add(prop);
		 return buttons;
	}

	public void AssignCategoryToPlacementClass()
	{
		decorObjPlacing.AssignCategoryDataDecor(categoryData.categories);
	}

	public List<DecorButton> InstantiateDecorButtons(DecorItem[] propdata,string ItemTypeID ,int subid)
	{
		List<DecorButton> buttons=new List<DecorButton>();
		// Each button gets its item before the lock and highlight checks, which read it;
		// SelectionHighLighted runs last, so its subid test decides the final outline over the
		// saved-placement one.
		for (int i = 0; i < propdata.Length; i++)
		{
			DecorButton prop = Instantiate(decorBtnPrefab, SubCategoryButtonsContentTransform);
			prop.Assign_Decor_Data(propdata[i]);
			prop.Assign_SubID(subid);
			prop.checkLockBtnEnableDisable();
			prop.SelectionHighLighted();
			buttons.Add(prop);
			prop.transform.GetChild(0).transform.GetChild(0).GetComponent<BuyButton>().Assign_ItemType_ID(ItemTypeID);
		}
		return buttons;
	}

	public void ShowDynamicContentinScrollViewMainCategoryItems(List<ItemCategory> itemCat, int index, int subid)
	{
		ClearContentSubItemsButtons(MainCategoryButtonsContentTransform);
		 MainButtonScrollView.SetActive(true);
		 InstantiateCategoryButtons(itemCat, index, subid);
		
	}

	public void ShowDynamicContentinScrollViewSubCategoryItems(DecorItem[] decoritem, string ITemTypeID ,int subid)
	{
		ClearContentSubItemsButtons(SubCategoryButtonsContentTransform);
		SubButtonScrollView.SetActive(true);
		InstantiateDecorButtons(decoritem, ITemTypeID, subid);
	}
	
	void ClearContentSubItemsButtons(Transform TransformContent)
	{
		// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
		// and every child is removed.
		for (int i = 0; i < TransformContent.childCount; i++)
		{
			Destroy(TransformContent.GetChild(i).gameObject);
		}
	}

	public void Disable_All_Scrollviews()
	{
		MainButtonScrollView.SetActive(false);
		SubButtonScrollView.SetActive(false);
	}


	void AddContentinScrollView(List<DecorButton> data,Transform contentTransform)
	{
		foreach(DecorButton decor in data)
		{
		   decor.transform.SetParent(contentTransform);
		}
	}


	/// <summary>
	/// Shows the purchase panel, then passes it the item type ID and the button object that asked.
	/// </summary>
	public void DecorPurchase(string ItemtypeId,GameObject GO)
	{
		PurchasePanel.SetActive(true);
		PurchasePanel.GetComponent<ItemPurchaseScreen>().AssignBtn(ItemtypeId,GO);
	}


	public ItemCategory Get_Selected_Category()
	{
		return categoryData.GetSelectedCategory();
	}




	public void DecorSale()
	{}

	
	
	public void SetLogo(string MediaUrl)
	{
		StartCoroutine(DownloadImage(MediaUrl));
	}

	IEnumerator DownloadImage(string MediaUrl)
	{
		// On failure only the error is logged and the logo keeps its texture; the request is
		// disposed on both paths.
		UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);
		yield return request.SendWebRequest();
		if (request.result != UnityWebRequest.Result.Success)
			Debug.Log(request.error);
		else
		{
			Debug.Log("Fetched Image : " + MediaUrl);
			Texture2D tex = ((DownloadHandlerTexture)request.downloadHandler).texture;
			SetTexture(tex);
		}
		request.Dispose();
	}

	private void SetTexture(Texture2D texture)
	{
		// Reading material gives this renderer its own material instance, so only this logo object
		// changes.
		LogoObj.GetComponent<MeshRenderer>().material.mainTexture = texture;
	}
}
