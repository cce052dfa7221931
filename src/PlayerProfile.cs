/*
 * Holds the player's profile data, sends it to the server as a form POST and shows the avatar
 * image. SetPlayerProfile stores the received PlayerData and shows or hides the profile and avatar
 * panels by its success flag. It then calls CreateProfile and starts the avatar download. Both
 * CreateProfile overloads rebuild the private player object from the saved account key, the
 * selected avatar, ChatMenuUI's local name and appearance indices, then start PostRequest. A
 * successful POST hides the profile panel, downloads the avatar again, re-initializes the
 * character controller and allows the customization panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PlayerProfile : MonoBehaviour
{
    public static PlayerProfile instance;

    /// <summary>
    /// This is the working copy that CreateProfile fills and PostRequest sends, and
    /// SetPlayerProfile replaces it with the received profile's player.
    /// </summary>
    private Player player = new Player();

    public GameObject ProfilePanel;

    public Text AccountAddress;
    public Text AccountName;

    public InputField inputField;

    public Button createBtn;
    public Button avatarBtn;
    public Button topBarAvatarBtn;

    [SerializeField]
    private PlayerData playerProfile;

    [SerializeField]
    private AvatarManager avatarManager;

    [Space]
    [Header("+++++++++++++ API DATA FOR CREATE PLYAER +++++++++++++")]
    [SerializeField] private string postURL = "";

    [SerializeField]
    private HeaderRequestData[] headerRequestData;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // The create button uses the parameterless overload, which keeps the appearance stored in
        // playerProfile.
        createBtn.onClick.AddListener(CreateProfile);
    }

    public void SetPlayerProfile(PlayerData profile)
    {
        playerProfile = profile;
        player = profile.player ;

        // When success is false, the panels are shown so a profile can be set up, and in both
        // cases CreateProfile still runs and posts to the server.
        if (!playerProfile.success)
        {
            ShowProfilePanel(true);
            ShowAvatarPanel(true);
        }
        else
        {
            ShowAvatarPanel(false);
            ShowProfilePanel(false);
        }

        CreateProfile();

        INIT_Profile();
    }

    public void INIT_Profile()
    {
        // The avatar URL is taken from the stored profile, not from the working player copy.
        StartCoroutine(DownloadImage(playerProfile.player.avatar));
    }

    public void CreateProfile()
    {
        player.address = GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey);
        player._id = playerProfile.player._id;
        // The avatar comes from the current AvatarManager selection rather than from the stored
        // profile.
        player.avatar = avatarManager.GetSelectedAvatar().avatarLocal;
        player.name = ChatMenuUI.localPlayerName;
        // The chat name is saved to GameConfiguration and shown in AccountName before the request
        // is sent.
        GameConfiguration.SetStringValue(GameConfiguration.PlayerNameKey, ChatMenuUI.localPlayerName);
        AccountName.text = ChatMenuUI.localPlayerName;
        player.body = playerProfile.player.body;
        player.bodyColor = playerProfile.player.bodyColor;
        player.hair = playerProfile.player.hair;
        player.pant = playerProfile.player.pant;
        player.shirt = playerProfile.player.shirt;
        player.shoes = playerProfile.player.shoes;

        Debug.Log("Call Create/Update player API from here: " + gameObject.name);

        SavePlayerOnServer();
    }

    /// <summary>
    /// Works like the parameterless overload, except that the six appearance values come from the
    /// caller instead of playerProfile.
    /// </summary>
    public void CreateProfile(int _body, int _bodycolor, int _hair, int _shirt, int _pant, int _shoes)
    {
        player.address = GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey);
        player.avatar = avatarManager.GetSelectedAvatar().avatarLocal;
        player.body = _body;
        player.bodyColor = _bodycolor;
        player.hair = _hair;
        player.name = ChatMenuUI.localPlayerName;

        GameConfiguration.SetStringValue(GameConfiguration.PlayerNameKey, ChatMenuUI.localPlayerName);

        AccountName.text = ChatMenuUI.localPlayerName;
        
        player.shirt = _shirt;
        player.pant = _pant;
        player.shoes = _shoes;
        player._id = playerProfile.player._id;

        Debug.Log("Call Create/Update player API from here: " + gameObject.name);

        SavePlayerOnServer();

    }


    public void ShowProfilePanel(bool val)
    {
        ProfilePanel.SetActive(val);
    }

    public void ShowAvatarPanel(bool val)
    {
        avatarManager.ShowAvatarPanel(val);
    }

    public PlayerData GetPlayerData()
    {
        return playerProfile;
    }

    public void SetPlayerAvatar(string url)
    {
        playerProfile.player.avatar = url;
    }

    public void SaveNameToServer()
    {
        // Only CaldemexManager.instance is null-checked, so when it exists the authenticator and
        // character controller must carry the requested components.
        CaldemexManager.instance?.networkManager.authenticator.GetComponent<MyChatAuthenticator>().SetPlayername(inputField.text);
        CaldemexManager.instance?.characterController.GetComponent<PlayerNameInput>().SetNameOutside(inputField.text);
    }

    /// <summary> 
    /// NEW PLAYER API CREATION
    /// </summary>

    private void SavePlayerOnServer()
    {
        StartCoroutine(PostRequest(postURL));
    }

    private void SetHeaders(UnityWebRequest www)
    {
        Debug.Log("Setting Headers: " + this.gameObject.name);

        // Each configured key and value pair becomes a request header, and an empty array sends
        // none.
        for (int i = 0; i < headerRequestData.Length; i++)
        {
            www.SetRequestHeader(headerRequestData[i].key, headerRequestData[i].value);
        }
    }


    private IEnumerator PostRequest(string uri)
    {
        // Waits 0.1 seconds before the form is built, so the field values are read at that moment
        // rather than at the call.
        yield return new WaitForSeconds(0.1f);

        Debug.Log("Entered in upload : " + this.name);

        WWWForm form = new WWWForm();
        Debug.Log("Sending Post Request " + this.name);

        
        Debug.Log("Address => " + player.address);
        Debug.Log("name => " + ChatMenuUI.localPlayerName) ;
        Debug.Log("avatar => " + player.avatar);
        Debug.Log("body => " + player.body);
        Debug.Log("bodyColor => " + player.bodyColor);
        Debug.Log("hair => " + player.hair);
        Debug.Log("shirt => " + player.shirt);
        Debug.Log("pant => " + player.pant);
        Debug.Log("shoes => " + player.shoes);

        form.AddField("address", player.address);

        // The name field is read from ChatMenuUI.localPlayerName at send time, not from
        // player.name.
        form.AddField("name", ChatMenuUI.localPlayerName);
        form.AddField("avatar", player.avatar);
        // Integer fields use WWWForm's int overload, which sends them as text form values.
        form.AddField("body", player.body);
        form.AddField("bodyColor", player.bodyColor);
        form.AddField("hair", player.hair);
        form.AddField("shirt", player.shirt);
        form.AddField("pant", player.pant);
        form.AddField("shoes", player.shoes);


        using (UnityWebRequest www = UnityWebRequest.Post(uri, form))
        {
            SetHeaders(www);
            yield return www.SendWebRequest();

            // On failure only the error is logged, the panels stay as they were and no retry is
            // made.
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError(www.error);
            }
            else
            {

                CreatePlayerSuccessFully();
            }
        }
    }

    private void CreatePlayerSuccessFully()
    {
        Debug.Log("Player Created/Update Successfully on the server: " + gameObject.name);

        ShowProfilePanel(false);

        // This time the avatar is loaded from the working copy's avatar, which CreateProfile set
        // from the AvatarManager selection.
        StartCoroutine(DownloadImage(player?.avatar));

        CaldemexManager.instance?.characterController?.INIT();

        MainMenuUIManager.instance?.CanShowCustomizationPanel(true);

    }
    private IEnumerator DownloadImage(string avatarUrl)
    {
        Debug.Log("Fetching image : " + avatarUrl + " : " + this.name);
        UnityWebRequest www = UnityWebRequest.Get(avatarUrl);
        DownloadHandlerTexture textD = new DownloadHandlerTexture();
        www.downloadHandler = textD;
        yield return www.SendWebRequest();

        // The previous yield already waits for the request to finish, so this loop is normally
        // skipped.
        while (!www.isDone)
        {
            yield return www;
        }
        if (www.result != UnityWebRequest.Result.Success)
        {   
            Debug.Log("Error in Downloading image::" + www.error);
        }
        else
        {
            Debug.Log("Successfully downloaded texture : " + textD.text);

            Sprite tempSpr = GetPicture(textD.texture);

            // Outside the menu path, the downloaded sprite is stored globally and shown on both
            // buttons; otherwise both buttons show the previously stored global sprite, and the
            // new download is not used.
            if (!MyGlobalValues.isCommingFromMenu)
            {
                MyGlobalValues.selectedAvatarSp = tempSpr;
                avatarBtn.transform.GetChild(0).GetComponent<Image>().sprite = tempSpr;
                topBarAvatarBtn.transform.GetChild(0).GetComponent<Image>().sprite = tempSpr;
            }
            else
            {
                topBarAvatarBtn.transform.GetChild(0).GetComponent<Image>().sprite = MyGlobalValues.selectedAvatarSp;
                avatarBtn.transform.GetChild(0).GetComponent<Image>().sprite = MyGlobalValues.selectedAvatarSp;
            }
        }
        // Disposed by hand because this request is not wrapped in a using block.
        www.Dispose();
    }

    private Sprite GetPicture(Texture2D texture)
    {
        // Always cuts the lower-left 150x150 pixel area with a centered pivot at 100 pixels per
        // unit; for example, a 300x300 download shows only its lower-left quarter.
        return Sprite.Create(texture, new Rect(0, 0, 150, 150), new Vector2(.5f, .5f), 100.0f);

    }
}
