/*
 * Confirmation dialog for buying a decor item with the currency stored in GameConfiguration. On
 * enable it shows the message, reads the balance and attaches the button listeners. AssignBtn
 * records the buy button that is hidden after a purchase. Confirming charges
 * DecorManager.instance.decorData.sub_price if the balance covers it, marks the property
 * purchased, saves by scene and stores the new balance; the dialog closes either way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ItemPurchaseScreen : MonoBehaviour
{
    public static ItemPurchaseScreen instance;
    public GameObject Btn;
    public Text totalCoinsTxt;
    public string message, ITemID;
    public Text messageTxt;
    public Button confirmBtn, cancelBtn;

    [SerializeField]
    private float currentCoins;

    public List<string> KeysSave;

    [SerializeField]
    Nft currentAssetNFT;

    private void OnEnable()
    {
        // The instance is set on enable, so it stays null until the dialog is first shown.
        if (instance == null)
            instance = this;

        ShowMessage(message);
        UpdateCoins();

        //Add Button Listeners
        confirmBtn.onClick.AddListener(OnClickConfirm);
        // Paired with RemoveAllListeners in OnDisable, so reopening the dialog does not stack
        // duplicate handlers.
        cancelBtn.onClick.AddListener(OnClickCancel);
    }

    public void AssignBtn(string ItemtypeId,GameObject _btn)
    {
        ITemID = ItemtypeId;
        Btn = _btn;
        currentAssetNFT = Btn.GetComponent<BuyButton>().DecorBtn.GetComponent<DecorButton>().decor.nft;
    }

    private void OnDisable()
    {
        //Remove Button Listeners
        confirmBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.RemoveAllListeners();
    }

    public void UpdateCoins()
    {
        currentCoins = GameConfiguration.GetFloatValue(GameConfiguration.Currency);
        totalCoinsTxt.text = currentCoins.ToString();
    }

    public void OnClickConfirm()
    {
        // Example: a balance of 100 and a price of 40 leaves 60 and sets the price to 0; with a
        // balance of 30, nothing changes and the dialog just closes.
        if (DecorManager.instance.decorData.sub_price <= currentCoins)
        {
            currentCoins -= DecorManager.instance.decorData.sub_price;

            DecorManager.instance.decorData.PropertyPurchased = 1;
            DecorManager.instance.decorData.sub_price = 0;
            Debug.LogError("Called 2");
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Office"))
            {
                DecorManager.instance.decorData.OfficeSaveData();
            }
            else
            {
                // Saves shop data only in scenes named "Shop 1" through "Shop 29"; any scene other
                // than these and "Office" saves nothing.
                for (int i = 1; i < 30; i++)
                {
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Shop " + i))
                    {
                        DecorManager.instance.decorData.ShopSaveData();
                    }
                }
            }
            Btn.SetActive(false);
            // The balance is written back only after a successful purchase; UpdateCoins then
            // re-reads it for display.
            GameConfiguration.SetFloatValue(GameConfiguration.Currency, currentCoins);
            
        }
        UpdateCoins();
        OnClickCancel();
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }

    public void ShowMessage(string msg)
    {
        messageTxt.text = msg;
    }

}
