/*
 * Confirmation screen for buying a shop property. Each time it is enabled, it registers as the
 * instance if none is set, shows the message and reads the coin balance from GameConfiguration. It
 * then POSTs the current property's _id to postURL and parses the JSON reply into nftShop.
 * Disabling removes the button listeners and restores both buttons to active and interactable.
 * Confirm calls BuyShop, which only logs when an NFTContractManager exists.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PropertyPurchaseScreen : MonoBehaviour
{
    public static PropertyPurchaseScreen instance;
    public Shop currentPropertyData;

    public Text totalCoinsTxt;
    [SerializeField] private float currentCoins;
    public string message;
    public Text messageTxt;

    public Button confirmBtn;
    public Button cancelBtn;


    [Space]
    [Header("==========REQUEST PREPARE METADATA API FOR SHOP=============")]

    [SerializeField]
    private HeaderRequestData[] headerRequestData;

    [Space]
    [Header("==========POST DATA=======================================")]
    [SerializeField] private string postURL = "";

    [SerializeField]
    private NftShop nftShop;


    /// <summary>
    /// Registration happens in OnEnable, so instance stays null until the screen is first shown.
    /// </summary>
    private void OnEnable()
    {
        if (instance == null)
        {
            instance = this;
        }

        ShowMessage(message);

        UpdateCoins();
        confirmBtn.onClick.AddListener(OnClickConfirm);
        cancelBtn.onClick.AddListener(OnClickCancel);

        // currentPropertyData must be assigned before the screen is enabled, because the request
        // reads its _id.
        StartCoroutine(PostRequest(postURL));
    }

    private void OnDisable()
    {
        confirmBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.RemoveAllListeners();
        // Resetting the buttons here means that hiding or disabling them while the screen was open
        // does not carry over to the next opening.
        confirmBtn.interactable = true;
        cancelBtn.interactable = true;
        confirmBtn.gameObject.SetActive(true);
        cancelBtn.gameObject.SetActive(true);
    }

    public void UpdateCoins()
    {
        currentCoins = GameConfiguration.GetFloatValue(GameConfiguration.Currency);
        totalCoinsTxt.text = currentCoins.ToString();
    }

    public void OnClickConfirm()
    {
        BuyShop();
    }


    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }

    public void ShowMessage(string msg)
    {
        messageTxt.text = msg;
    }
    public void SetHeaders(UnityWebRequest www)
    {
        Debug.Log("Setting Headers : " + this.name);

        for (int i = 0; i < headerRequestData.Length; i++)
        {
            www.SetRequestHeader(headerRequestData[i].key, headerRequestData[i].value);
        }
    }

    public IEnumerator PostRequest(string uri)
    {
        yield return new WaitForSeconds(0.1f);

        Debug.Log("Entered in PostRequest : " + this.name);

        WWWForm form = new WWWForm();
        form.AddField("_id", currentPropertyData._id);

        using (UnityWebRequest www = UnityWebRequest.Post(uri, form))
        {
            SetHeaders(www);
            yield return www.SendWebRequest();

            // A failed request only logs the error, so any nftShop from an earlier successful
            // fetch remains.
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError(www.error);
            }
            else
            {

                Debug.Log("Shop Data received from API : " + www.downloadHandler.text);
                // JsonUtility maps the reply onto NftShop by matching field names.
                nftShop = JsonUtility.FromJson<NftShop>(www.downloadHandler.text);

            }
        }

    }

    public void BuyShop()
    {
        if (NFTContractManager.instance)
        {
            Debug.Log("Buying");
        }
    }
    
}
