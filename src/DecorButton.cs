/*
 * Drives one decor item button in the sub-category list: it shows the item's sprite, hides its
 * lock overlay once the item is bought, outlines itself when selected, and on click hands its item
 * to the DecorManager for placement. DecorManager assigns the item and sub ID right after
 * instantiating the button, so they are in place before Start reads the sprite. The saved
 * placement list loaded in OnEnable decides the outline.
 */
using UnityEngine;
using UnityEngine.UI;

public class DecorButton : MonoBehaviour {
	public Button      decorbutton;
	public Image       image;
	public DecorItem   decor;

	private int subid;

	[SerializeField]
	private  PlacementSaveData placementSaveData;
	private void OnEnable()
	{
		placementSaveData = GameConfiguration.PlacementDecorKeyLoad();
	}
	private void Start () {
		image.sprite = decor.sub_sprite;
	}

	public void checkLockBtnEnableDisable()
	{
		if (this.gameObject.transform.GetChild(0).transform.GetChild(0) != null)
		{

			if (decor.Purchased == 1)
			{
				this.gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
			}
			SetSelected();
		}
	}

	public void Assign_Decor_Data(DecorItem _p)
	{
		this.decor = _p;
	}

	public void Assign_SubID(int ID) {
		subid = ID;
	}

	public void Placement_Btn_Fun()
	{
		DecorManager.instance.AssignDecor(this.decor);
		DecorManager.instance.Disable_All_Scrollviews();
		SetSelected();
		
		PropertyManager.instance?.GetComponent<CustomWebRequest>()?.INIT();
	}

	public void SelectionHighLighted()
	{
		if (subid == decor.sub_ID)
		{
			gameObject.GetComponent<Outline>().enabled = true;
		}
		else
		{
			gameObject.GetComponent<Outline>().enabled = false;
		}
	}

	/// <summary>
	/// Turns the outline on if any saved placement has this item's category and sub IDs (compared
	/// as strings); an empty list leaves the outline as it was.
	/// </summary>
	private void SetSelected()
	{
		if (placementSaveData.placementsaveitem.Count > 0)
		{
			for (int i = 0; i < placementSaveData.placementsaveitem.Count; i++)
			{
				if (placementSaveData.placementsaveitem[i].ItemTypeID == this.decor.Main_Cat_ID.ToString()
						&&
						placementSaveData.placementsaveitem[i].itemID == this.decor.sub_ID.ToString())

				{
					gameObject.GetComponent<Outline>().enabled = true;
					break;
				}
				else
				{
					gameObject.GetComponent<Outline>().enabled = false;
				}

			}
		}
	}
}
