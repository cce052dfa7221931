/*
 * Drives a networked player avatar: it picks the active body model, applies appearance from player
 * data, spawns a follow camera for the owning client and reacts to trigger zones by loading scenes
 * or opening panels. Appearance reaches every copy by a chain: GetPlayerBody sends the player as
 * JSON in a command, the server relays it by RPC, each client rebuilds its Player and runs INIT,
 * and the owner then pushes the data to the network manager. GetRequest is a second source,
 * fetching the player from a web API by wallet address. Control state is switched by enabling the
 * third person scripts and toggling the rigidbody's kinematic flag.
 */
using Mirror;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

public class CustomCharacterController : NetworkBehaviour
{

    /// <summary>
    /// Points at the first instance that ran Awake; players spawned later do not replace it.
    /// </summary>
    public static CustomCharacterController instance;
    public CaldemexManager caldemexManager
    {
        get { return CaldemexManager.instance; }
    }

    public Body[] Bodies;
    Animator animator;
    public CharacterCustomizationManager customizationManager;
    public Rigidbody myRigidbody;
    public SkinnedMeshRenderer[] AllCharacterMeshes;
    public GameObject webCamObj;
    public WebCamRender playerRendererScript;
    public GameObject playerCameraObj;
    UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter thirdPerson;
    UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl tpsControl;
    Rigidbody rigidbody;
    public PlayerRaycasting raycastingscript;
    GameObject instantiadCamera;

    //Chat References
    [Space()]
    [Header("Chat References")]
    public GameObject instantiatedChatBox;


    //Sync Variables
    [SyncVar] public string PlayerWalledAddresFromServer;
    public string NetworkPlayerWalledAddresFromServer { get { return PlayerWalledAddresFromServer; } set { PlayerWalledAddresFromServer = value; } }
    public GameObject cutsceneCamera;
    [SyncVar]
    public Player player;
    public Player Networkplayer { get { return player; } set { player = value; } }
    SelectedMovie selectedMovie;
    public bool canSendtoServer;


    //Get Request Data
    [Space()]
    [Header("==========GET DATA=======================================")]
    [SerializeField] private string getURL = "";

    //Header Request Data
    [Space()]
    [Header("==========HEADER DATA=======================================")]
    [SerializeField] private HeaderRequestData[] headerRequestData;
    /// <summary>
    /// Last response parsed by GetRequest; its player replaces the synced player field.
    /// </summary>
    PlayerData playerData;
    /// <summary>
    /// Guard so a sold shop trigger loads its scene only once; only the parameterless
    /// EnableControls clears it, the bool overload leaves it as it is.
    /// </summary>
    bool triggered;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }


    /// <summary>
    /// Removes the camera AddCamera spawned, since that camera is a separate object that would
    /// otherwise outlive the player.
    /// </summary>
    private void OnDestroy()
    {
        DestroyObject();
    }

    [Client]
    void DestroyObject()
    {
        if (instantiadCamera)
        {
            DestroyImmediate(instantiadCamera);
        }
    }
    void Start()
    {
        Debug.Log("calling from start");
    }

    /// <summary>
    /// Marks the client ready if needed and keeps the player across scene loads, which the trigger
    /// zones below start.
    /// </summary>
    public override void OnStartClient()
    {
        if (!NetworkClient.ready) NetworkClient.Ready();
        DontDestroyOnLoad(gameObject);
    }

    public override void OnStartAuthority()
    {
        if (playerCameraObj)
        {
            Debug.Log("Spawning Camera from OnStartAuthority");
            AddCamera();
        }
    }

    /// <summary>
    /// Must run after player is set: it names the object from player.name, turns on controls only
    /// for the owning client, caches the rigidbody and animator, then shows the matching body.
    /// Other methods here rely on those cached components.
    /// </summary>
    public void INIT()
    {
        gameObject.name = "Player_" + player.name;
        if (hasAuthority)
            EnableControls();
        rigidbody = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        GetPlayerBody();
    }

    public void AssignRaycastScript(PlayerRaycasting raycasting)
    {
        raycastingscript = raycasting;
    }

    public void EnableControls()
    {
        thirdPerson = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
        tpsControl = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>();
        thirdPerson.enabled = true;
        tpsControl.enabled = true;
        triggered = false;
    }

    public void DisableControls()
    {
        thirdPerson.enabled = false;
        tpsControl.enabled = false;
    }

    /// <summary>
    /// Plays a walk in place: the rigidbody is made kinematic so physics does not move the body,
    /// and Forward 0.5 with zero Turn drives the walk blend; false restores physics and stops the
    /// walk.
    /// </summary>
    public void ForceWalkAnim(bool val)
    {
        if (val)
        {
            rigidbody.isKinematic = true;
            animator.SetBool("OnGround", true);
            animator.SetFloat("Turn", 0);
            animator.SetFloat("Forward", 0.5f);
        }
        else
        {
            rigidbody.isKinematic = false;
            animator.SetFloat("Forward", 0);
        }
    }

    /// <summary>
    /// Builds the owner's camera. The copy is activated so FreeLookCam can take its target and
    /// INIT, then deactivated while its first child is moved to x and z zero at the same height
    /// with no rotation, then handed to the user control as its camera and reactivated. It is kept
    /// in instantiadCamera so OnDestroy can remove it.
    /// </summary>
    [ClientCallback]
    void AddCamera()
    {
        if (!NetworkClient.active) return;

        var instantiatedCamera = Instantiate(playerCameraObj);
        instantiatedCamera.SetActive(true);
        instantiatedCamera.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().SetTarget(gameObject.transform);
        instantiatedCamera.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().INIT();
        instantiatedCamera.SetActive(false);
        instantiatedCamera.transform.GetChild(0).position = new Vector3(0, instantiatedCamera.transform.GetChild(0).position.y, 0);
        instantiatedCamera.transform.GetChild(0).rotation = Quaternion.Euler(Vector3.zero);

        tpsControl = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>();
        tpsControl.m_Cam = instantiatedCamera.transform;
        instantiatedCamera.SetActive(true);

        instantiadCamera = instantiatedCamera;
    }

    public void EnableExtraComponents(bool val)
    {
        if (val)
        {
            caldemexManager.shortPathRefernce.GetComponent<ShortestPathManager>().INIT();
        }
    }

    /// <summary>
    /// Activates only the Bodies entry whose index equals player.body and hides the rest, taking
    /// that body's customization manager, avatar and controller. With three bodies and body 1,
    /// entries 0 and 2 are hidden. If body is outside the range, every entry is hidden and
    /// customizationManager keeps its earlier value.
    /// </summary>
    public void GetPlayerBody()
    {
        for (int i = 0; i < Bodies.Length; i++)
        {
            if (i == player.body)
            {
                Bodies[i].body.SetActive(true);
                customizationManager = Bodies[i].body.GetComponent<CharacterCustomizationManager>();
                animator.avatar = Bodies[i].avatar;
                animator.runtimeAnimatorController = Bodies[i].AnimController;

                // One-shot: the flag is cleared before sending, because the RPC runs INIT, which
                // calls back here; without clearing it the sender would send again on receiving
                // its own data.
                if (canSendtoServer)
                {
                    canSendtoServer = false;
                    CmdSyncPlayerData(JsonUtility.ToJson(player));
                }

            }
            else
            {
                Bodies[i].body.SetActive(false);
            }
        }

        //Load Data
        if (customizationManager)
        {
            // The synced player data is handed to the manager before INIT so that INIT applies
            // those part choices.
            customizationManager.characterData = player;
            customizationManager.INIT();
        }
    }

    /// <summary>
    /// Runs on the server and only relays the JSON to all clients.
    /// </summary>
    [Command]
    public void CmdSyncPlayerData(string playerJson)
    {
        RpcSyncPlayerData(playerJson);
    }

    [ClientRpc]
    public void RpcSyncPlayerData(string playerJson)
    {
        NetworkServer.SendRpcToPeers(nameof(RpcSyncPlayerData), playerJson);
        // A fresh Player is filled from the JSON so the previous instance is not changed in place,
        // then it becomes the synced player.
        Player _player = new Player();
        JsonUtility.FromJsonOverwrite(playerJson, _player);
        player = _player;

        PlayerWalledAddresFromServer = _player.address;
        INIT();

        // Only the owning copy reports to the server, so the network manager gets one update per
        // change rather than one per client.
        if (hasAuthority)
            CmdUpdateOnServer(_player);
    }

    [Command]
    void CmdUpdateOnServer(Player data)
    {
        DradeLorNetworkManager.instance?.UpdateClientCharacter(data);
    }

    /// <summary>
    /// Only the owner may change its body; the change goes through GetPlayerBody, which sends it on
    /// if canSendtoServer is set.
    /// </summary>
    [Client]
    public void SetPlayerBody(int _index)
    {
        if (!hasAuthority)
        {
            return;
        }

        player.body = _index;
        GetPlayerBody();
    }

    /// <summary>
    /// Server-side form of GetPlayerBody: same body selection, but the appearance indices are also
    /// stored on the manager singleton and passed straight to the customization INIT instead of
    /// through player.
    /// </summary>
    public void SetPlayerBodyOnServer(Player data)
    {
        for (int i = 0; i < Bodies.Length; i++)
        {
            if (i == data.body)
            {
                Bodies[i].body.SetActive(true);

                customizationManager = Bodies[i].body.GetComponent<CharacterCustomizationManager>();
                animator.avatar = Bodies[i].avatar;
                animator.runtimeAnimatorController = Bodies[i].AnimController;
            }
            else
            {
                Bodies[i].body.SetActive(false);
            }
        }

        //Load Data
        if (customizationManager)
        {
            CaldemexManager.instance.playerBody = data.body;
            CaldemexManager.instance.playerBodyClr = data.bodyColor;
            CaldemexManager.instance.playerHair = data.hair;
            CaldemexManager.instance.playerShirt = data.shirt;
            CaldemexManager.instance.playerPant = data.pant;
            CaldemexManager.instance.playerShoe = data.shoes;

            customizationManager.INIT(data.bodyColor, data.hair, data.shirt, data.pant, data.shoes);
        }
    }

    /// <summary>
    /// These handlers forward UI picks to the body parts of the current customization manager, so a
    /// body must have been chosen first.
    /// </summary>
    public void SetBodyColor(int _colorIndex)
    {
        customizationManager.bodyParts.ChangeBodyColor(_colorIndex);
    }

    public void OnHairItemClick(int partItemIndex)
    {
        customizationManager.bodyParts.ShowHairItem(partItemIndex);
    }

    public void OnShirtItemClick(int partItemIndex)
    {
        customizationManager.bodyParts.ShowShirtItem(partItemIndex);
    }

    public void OnPantsItemClick(int partItemIndex)
    {
        customizationManager.bodyParts.ShowPantsItem(partItemIndex);
    }

    public void OnShoesItemClick(int partItemIndex)
    {
        customizationManager.bodyParts.ShowShoesItem(partItemIndex);
    }

    public void OnRandomizeBtnClick()
    {
        customizationManager.OnRandomizeBtnClick();
        SaveData();
    }

    public void SaveData()
    {
    }

    public void MethodForLoadingCinemaSceneOutside()
    {
        if (SceneLogic.instance != null)
        {
            SceneLogic.instance.Save_Scene_Name_ToStack("Cinema");
            SceneLogic.instance.Load_Scene_Call();
        }
    }

    /// <summary>
    /// Runs only for the local player, with one action per tag. Scene tags record a checkpoint,
    /// stop controls, turn off the zone's box collider so it does not fire again, and push the
    /// scene name before loading. Counter and cinema tags open panels, and Roller turns off the
    /// object's AutoMoveAndRotate.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (other.CompareTag("Shoppingmall"))
        {
            if (LocationPointManager.instance != null)
            {
                LocationPointManager.instance.SetLastCheckPoint(other.transform);
            }

            EnableControls(false);

            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            if (SceneLogic.instance != null)
            {
                SceneLogic.instance.Save_Scene_Name_ToStack("Shoppingmall");
                SceneLogic.instance.Load_Scene_Call();
            }
        }
        else if (other.CompareTag("CinemaCounter"))
        {
            if (GameplayUIManager.instance != null)
            {
                GameplayUIManager.instance.ShowMovieSelectPanel(true);
            }
        }
        else if (other.CompareTag("Cinema"))
        {
            LocationPointManager.instance.SetLastCheckPoint(other.transform);
            GameplayUIManager.instance?.ShowPurchasedMoviesScreenPanel(true);
        }
        else if (other.CompareTag("Roller"))
        {
            other.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
        }
        else if (other.CompareTag("Shop"))
        {
            PurchaseablePropertyItem purchaseableShop = other.GetComponent<PurchaseablePropertyItem>();
            Debug.LogError("Triggered : " + purchaseableShop.GetShop().name);
            // A sold shop stores its id under the Property_ key and loads a scene named for the
            // shop once; an unsold shop opens the purchase panel for it.
            if (purchaseableShop.GetShop().isSold)
            {
                GameConfiguration.SetStringValue("Property_", purchaseableShop.GetShop()._id);

                if (!triggered)
                {
                    triggered = true;

                    EnableControls(false);

                    if (LocationPointManager.instance != null)
                    {
                        LocationPointManager.instance.SetLastCheckPoint(other.transform);
                    }

                    if (SceneLogic.instance != null)
                    {
                        SceneLogic.instance.Save_Scene_Name_ToStack(purchaseableShop.GetShopName());
                        MyGlobalValues.shopOwner = purchaseableShop.GetShop().owner;
                        Debug.LogError(purchaseableShop.GetShop().owner);
                        SceneLogic.instance.Load_Scene_Call();
                    }
                }
            }
            else
            {
                if (GameplayUIManager.instance != null)
                {
                    GameplayUIManager.instance.ShowPropertyPurchasePanel(true, purchaseableShop.GetShop());
                }
            }
        }
        else if (other.CompareTag("Office"))
        {
            EnableControls(false);
            LocationPointManager.instance.SetLastCheckPoint(other.transform);

            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            if (SceneLogic.instance != null)
            {
                SceneLogic.instance.Save_Scene_Name_ToStack("Office");
                SceneLogic.instance.Load_Scene_Call();
            }
        }
        else if (other.CompareTag("Back"))
        {
            // Unloads the current scene instead of pushing a new one.
            EnableControls(false);
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            if (SceneLogic.instance != null)
            {
                SceneLogic.instance.UnLoad_Scene_Call();
            }
        }
    }

    /// <summary>
    /// Reverses the enter actions for zones left on foot: panels close, the Roller motion resumes
    /// and leaving a shop restores controls.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (other.CompareTag("Shop"))
        {
            EnableControls(true);

            if (GameplayUIManager.instance != null)
            {
                GameplayUIManager.instance.ShowPropertyPurchasePanel(false, null);
            }

        }
        else if (other.CompareTag("CinemaCounter"))
        {
            if (GameplayUIManager.instance != null)
            {
                GameplayUIManager.instance.ShowTicketPurchasePanel(false);
                GameplayUIManager.instance.ShowMovieSelectPanel(false);
            }
        }
        else if (other.CompareTag("Cinema"))
        {
            GameplayUIManager.instance?.ShowPurchasedMoviesScreenPanel(false);
        }
        else if (other.CompareTag("Roller"))
        {
            other.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = true;
        }
    }

    /// <summary>
    /// With controls off the rigidbody is kinematic, so the character holds still instead of
    /// sliding under physics.
    /// </summary>
    public void EnableControls(bool val)
    {
        rigidbody.isKinematic = !val;
        thirdPerson.enabled = val;
        tpsControl.enabled = val;
    }

    /// <summary>
    /// Same effect as EnableControls(bool) but looks the components up on each call, so it works
    /// before they are cached.
    /// </summary>
    public void EnableDisableScripts(bool enable)
    {
        gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().enabled = enable;
        gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().enabled = enable;
        gameObject.GetComponent<Rigidbody>().isKinematic = !enable;
    }

    public void EnableDisableBody(bool enable)
    {
        foreach (var item in AllCharacterMeshes)
        {
            item.enabled = enable;
        }
    }

    public void AnimationSitting(bool animbool)
    {
        animator.SetBool("Sit", animbool);
    }

    /// <summary>
    /// Leaves a seat: restores movement, hides the character's meshes, falls back to the manager's
    /// raycasting script when none is assigned, resets its seat buttons, crosshair and sitting
    /// flag, and turns the web cam object off.
    /// </summary>
    public void ExitSitting()
    {
        AnimationSitting(false);
        EnableDisableScripts(true);
        EnableDisableBody(false);
        AnimationSitting(false);
        if (!raycastingscript)
        {
            raycastingscript = caldemexManager.playerRaycasting;
        }
        raycastingscript.ExitSittingOccupied();
        raycastingscript.EnableDisableButtons(false, false, null);
        raycastingscript.EnableDisableCrosshair(true);
        raycastingscript.EnableDisableExitSittingButton(false);
        raycastingscript.sitting = false;

        webCamObj?.SetActive(false); //=====================DEacti web cam
    }

    public void SetSelectedMovie(SelectedMovie _movie)
    {
        selectedMovie = _movie;
    }
    public SelectedMovie GetSelectedMovie()
    {
        return selectedMovie;
    }

    /// <summary>
    /// Hides the chat by scaling its inner panel to zero rather than deactivating it, so the
    /// objects stay active.
    /// </summary>
    public void EnableChat(bool enable)
    {
        if (instantiatedChatBox != null)
        {
            if (!enable)
            {
                instantiatedChatBox.transform.GetChild(0).GetChild(0).localScale = Vector3.zero;
            }
            else
            {
                instantiatedChatBox.transform.GetChild(0).GetChild(0).localScale = Vector3.one;
            }
        }
    }

    public void UpdatePlayerOnServer()
    {
        GetRequest();
    }

    /// <summary>
    /// Adds each configured key and value pair as a request header.
    /// </summary>
    public void SetHeaders(UnityWebRequest www)
    {
        Debug.Log(gameObject.name + "_Setting Headers : " + PlayerWalledAddresFromServer);
        for (int i = 0; i < headerRequestData.Length; i++)
        {
            www.SetRequestHeader(headerRequestData[i].key, headerRequestData[i].value);
        }
    }

    /// <summary>
    /// Requests getURL with the wallet address appended, so getURL "X/" and address "abc" give
    /// "X/abc". The send is polled with Task.Yield so the main thread keeps running while waiting.
    /// </summary>
    public async void GetRequest()
    {
        string requestURL = getURL + PlayerWalledAddresFromServer;

        Debug.Log(gameObject.name + "_Get URL Method Complete : " + requestURL);

        using (UnityWebRequest www = UnityWebRequest.Get(requestURL))
        {
            SetHeaders(www);
            var operation = www.SendWebRequest();

            while (!operation.isDone)
                await Task.Yield();

            var jsonResponse = www.downloadHandler.text;

            // A failed request is only logged; parsing still runs, and a body that cannot be
            // parsed lands in the catch below.
            if (www.result != UnityWebRequest.Result.Success)
                Debug.LogError(gameObject.name + "_Failed: " + www.error);

            try
            {
                Debug.Log(gameObject.name + "_Player Data received from API : " + www.downloadHandler.text);
                playerData = JsonUtility.FromJson<PlayerData>(jsonResponse);

                // The fetched player replaces the current one, INIT rebuilds the body, and the
                // part indices are then applied through the server variants of the body part
                // calls.
                player = playerData.player;
                INIT();

                customizationManager.bodyParts.ShowHairItemServer(player.hair);
                customizationManager.bodyParts.ChangeBodyColorServer(player.bodyColor);
                customizationManager.bodyParts.ShowShirtItemServer(player.shirt);
                customizationManager.bodyParts.ShowPantsItemServer(player.pant);
                customizationManager.bodyParts.ShowShoesItemServer(player.shoes);
                return;

            }
            catch (System.Exception e)
            {
                Debug.LogError(gameObject.name + "_" + string.Format("{0} Could not parse response {1}. {2}", this, jsonResponse, e.Message));
            }
        }
    }
}
