/*
 * Request runner configured in the Inspector: the POST or GET flag picks the request type, and one
 * of several data flags picks how the reply is parsed and where it goes. With RunOnEnable set,
 * OnEnable schedules INIT after delayTime seconds; otherwise something else must call INIT. Both
 * request paths apply the configured headers and pass a successful reply to
 * CheckForReturnedDataStructure. That method deserializes the JSON with JsonUtility and hands it
 * to the matching manager, while failures are only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

public class CustomWebRequest : MonoBehaviour
{
    [Space]
    [Tooltip("If the execution run OnEnable set it to True; Else if it should run on custom call set it to false;")]
    public bool RunOnEnable = true;
    /// <summary>
    /// delayTime is the number of seconds passed to Invoke before INIT runs; PostRequest then waits
    /// a further 0.1 seconds.
    /// </summary>
    [Space]
    [Header("==========REQUEST DELAY ON START BEFORE CALLING API=======")]
    [SerializeField]
    float delayTime = 0.1f;
    [Space]
    [Header("==========HEADER DATA=======================================")]
    [SerializeField]
    HeaderRequestData[] headerRequestData;
    [Space]
    [Header("==========POST DATA=======================================")]
    [SerializeField]
    bool POST;
    [SerializeField]
    string postURL = "";
    [SerializeField]
    FormRequestData[] formRequestData;
    [Space]
    [Header("==========GET DATA========================================")]
    [SerializeField]
    bool GET;
    [SerializeField]
    string getURL = "";
    [SerializeField]
    List<FormRequestData> getArgument ;
    [Space]
    [Header("==========RECEIVED DATA===================================")]

    [Header("For Shops Data")]
    [SerializeField]
    bool isShopData;
    [SerializeField]
    ShopsData shopsData;

    //for editing shop
    [Header("For Editing Shop")]
    [SerializeField]
    bool isShopEditData;

    [Header("For NFTs Data")]
    [SerializeField]
    bool isNftData;
    [SerializeField]
    NftsData nftsData;
    [SerializeField]
    [Tooltip("For Product NFt and leave DecorManager empty")]
    NFTsManager nftsManager;
    [SerializeField]
    [Tooltip("For Asset NFt and leave Nftsmanager empty")]
    DecorManager decorManager;

    [Header("For Movies Data")]
    [SerializeField]
    bool isMoviesData;
    [SerializeField]
    AllMovies moviesData;
    [SerializeField]
    MovieSlot movieSlot;

    [Header("For Tickets Data")]
    [SerializeField]
    bool isTicketsData;
    [SerializeField]
    AllTickets ticketsData;

    [Header("For Ticket Already Purchased Check")]
    [SerializeField]
    bool checkTicket;
    /// <summary>
    /// Posted as the slotId field when checkTicket is set and isTicketsData is not.
    /// </summary>
    public string slotId;
    [SerializeField]
    TicketStatus ticketStatusData;


    [Header("For Players Data")]
    [SerializeField]
    bool isPlayerData;
    [SerializeField]
    PlayerData playerData;
    [SerializeField]
    PlayerProfile playerProfile;

    [Header("For Avatars Data")]
    [SerializeField]
    bool isAvatarData;
    [SerializeField]
    AvatarsData avatarsData;
    [SerializeField]
    AvatarManager avatarManager;

    private void OnEnable()  
    {
        if(RunOnEnable)
        {
            Invoke(nameof(INIT),delayTime);
        }
    }

    public void INIT()
    {
        // POST wins when both flags are set; with neither set, INIT does nothing.
        if(POST)
        {
            StartCoroutine(PostRequest(postURL));
        }
        else if(GET)
        {
            GetRequest();      
        }
    }

    public WWWForm GetForm(WWWForm form)
    {

        // Scenes below build index 7 post every configured key/value pair. From index 7 on, only
        // the first two entries are used and the first one's value is replaced by
        // MyGlobalValues.shopOwner, so the array needs at least two entries.
        if(SceneManager.GetActiveScene().buildIndex < 7)
        {
            foreach (FormRequestData data in formRequestData)
            {
                form.AddField(data.key, data.value);
            }
        }
        else
        {
            form.AddField(formRequestData[0].key, MyGlobalValues.shopOwner);
            form.AddField(formRequestData[1].key, formRequestData[1].value);
        }

        return form;
    }

    public void SetHeaders(UnityWebRequest www)
    {
        Debug.Log("Setting Headers : " + this.name);

        // Applies each configured header to the request before it is sent; both request paths call
        // this.
        for (int i = 0; i < headerRequestData.Length; i++)
        {
            www.SetRequestHeader(headerRequestData[i].key,headerRequestData[i].value);
        }
    }

    public IEnumerator PostRequest(string uri)  
    {   
        yield return new WaitForSeconds(0.1f);
        Debug.Log("Entered in upload: " + this.name);
        WWWForm form = new WWWForm();

        // The owner field comes from the stored player account. Because of the else-if,
        // isTicketsData wins over checkTicket, and slotId is then not sent.
        if(isTicketsData)
        {
            form.AddField("owner",GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey));
        }

        else if(checkTicket)
        {
            form.AddField("owner",GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey));
            form.AddField("slotId",slotId);
        }

        // Shop editing replaces the configured form: only shopId and the placement items
        // serialized by Json.NET are sent. If PlacementManager.instance or its save data is null,
        // the null-conditional chain yields null and SerializeObject returns the text "null".
        if(isShopEditData)
        {
            string shopID = PropertyManager.instance?.currentProppertyData.shop._id;

            string shopdata = JsonConvert.SerializeObject(PlacementManager.instance?.shopPlacementSaveData?.shopPlacementSaveItem);

            Debug.Log("ShopID => : " + shopID + " ___: ShopDagta => : " + shopdata);

            form.AddField("shopId",shopID);
            form.AddField("shopPlacementSaveItem",shopdata);
        }

        else
        {
            // GetForm appends to the same form, so ticket requests carry owner (and slotId) plus
            // the configured fields.
            form = GetForm(form);
        }

        // The using block disposes the request when the coroutine leaves it, including through
        // yield break.
        using (UnityWebRequest www = UnityWebRequest.Post(uri, form))
        {
            SetHeaders(www);

            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError(www.error);
                yield break;
            }
            else
            {
                CheckForReturnedDataStructure(www);
            }
        }  
     }
     /// <summary>
     /// Declared async void, so the caller gets control back at the first await and cannot catch
     /// exceptions thrown outside the inner try. The send is polled with Task.Yield until isDone.
     /// </summary>
     public async void GetRequest()
     {
        string requestURL = getURL;
        if(isPlayerData)
        {
            Debug.Log("Player Account fOUND  : " + GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey));
            // The account string is appended directly to getURL, so getURL must end exactly where
            // the account belongs.
            requestURL += GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey);
        }
        var www = UnityWebRequest.Get(requestURL);
        try
        {
            SetHeaders(www);
            var operation = www.SendWebRequest();
            while (!operation.isDone)
                await Task.Yield();

            // Read before the result check so the raw reply can be included in the parse-failure
            // log.
            var rawJsonResult = www.downloadHandler.text;

            if (www.result != UnityWebRequest.Result.Success)
            {
                 Debug.LogError("Failed: " + www.error);
                 return;
            }

            try
            {
                 CheckForReturnedDataStructure(www);
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("{0} Could not parse response {1}. {2}", this, rawJsonResult,
                    e.Message));
                return;
            }
        }
        finally
        {
            // Disposed in finally so every return path, including failures, frees the request.
            www?.Dispose();
        }
     }

     /// <summary>
     /// Flags are checked in a fixed order (shop, shop edit, NFT, movies, tickets, ticket check,
     /// player, avatar), and only the first one set is handled. With none set, the reply is
     /// ignored.
     /// </summary>
     public void CheckForReturnedDataStructure(UnityWebRequest www)
     {
        if(isShopData)
        {
            Debug.Log("Shops Data received from API : "+ www.downloadHandler.text);

            var result = www.downloadHandler.text;
            shopsData = JsonUtility.FromJson <ShopsData> (www.downloadHandler.text);

            PropertyManager.instance?.AssignAllShopsData(shopsData);
        }

        else if(isShopEditData)
        {
            Debug.Log("Shop Edit Successfully : "+ www.downloadHandler.text);
        }

        else if(isNftData)
        {
            string result = www.downloadHandler.text;
            nftsData = JsonUtility.FromJson <NftsData> (result);
            // Per the tooltips only one of these managers is assigned; the null-conditional call
            // skips a null reference.
            nftsManager?.AssignNFTS(nftsData);
            decorManager?.INIT(nftsData);
        }

        else if(isMoviesData)
        {
            Debug.Log("Movies Data received from API : "+ www.downloadHandler.text);
            string result = www.downloadHandler.text;
            moviesData = JsonUtility.FromJson <AllMovies> (result);
            // Requires a CinemaManager on the same GameObject.
            GetComponent<CinemaManager>().GetData(moviesData);
        }

        else if(isTicketsData)
        {
            Debug.Log("Tickets Data received from API : "+ www.downloadHandler.text);
            string result = www.downloadHandler.text;
            ticketsData = JsonUtility.FromJson <AllTickets> (result);
            GetComponent<PurchasedMoviesScreen>().SetTicketsData(ticketsData);
        }

        else if(checkTicket)
        {
            Debug.Log("Check Ticket Already Purchased API : "+ www.downloadHandler.text);
            string result = www.downloadHandler.text;
            ticketStatusData = JsonUtility.FromJson <TicketStatus> (result);
            // With no ticket yet for this slot, the contract purchase starts. An existing ticket
            // instead shows a message and closes the purchase panel.
            if(!ticketStatusData.haveTicket)
            {
                TicketPurchaseScreen.instance?.CallContractToBuy();
            }
            else
            {
                GameplayUIManager.instance?.ShowMessagePanel(true,"You already have the ticket for this movie's timeslot!");
                GameplayUIManager.instance?.ShowTicketPurchasePanel(false);
            }
        }

        else if(isPlayerData)
        {
            Debug.Log(this.gameObject.name + "_Player Data received from API : "+ www.downloadHandler.text);
            string result = www.downloadHandler.text;
            playerData = JsonUtility.FromJson <PlayerData> (result);

            playerProfile?.SetPlayerProfile(playerData);

            if(CaldemexManager.instance)
            {
                // The address, the player object and canSendtoServer are all set before
                // characterController.INIT runs. Only after that are other players looked for and
                // the customization panel allowed.
                CaldemexManager.instance.characterController.NetworkPlayerWalledAddresFromServer = playerData.player.address;
                CaldemexManager.instance.characterController.Networkplayer = playerData.player;
                CaldemexManager.instance.characterController.canSendtoServer = true;
                
                CaldemexManager.instance.characterController.INIT();
                CaldemexManager.instance.networkManager.CanLookForOtherPlayers(true);
                MainMenuUIManager.instance?.CanShowCustomizationPanel(true);
            }
        }
        else if(isAvatarData)
        {
            Debug.Log("Avatars Data received from API : "+ www.downloadHandler.text);
            string result = www.downloadHandler.text;
            avatarsData = JsonUtility.FromJson <AvatarsData> (result);

            avatarManager?.SetAvatarImages(avatarsData);
        }
     }

     public void GenerateandSelectedAvatar()
     {
     }
}
