/*
 * Sets up the local player when a scene starts. It takes the player and camera spawned by the
 * network manager and places them at one of the scene's spawn points. It then switches chat, body
 * and extra components on or off by the active scene's name. It also owns the screen fade played
 * around scene changes and the checkpoint move that SceneLogic asks for. Start must run after the
 * network manager has spawned the player and camera, because later steps use characterController
 * and freeLookCameraObj directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CaldemexManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its whole GameObject in Awake.
    /// </summary>
    public static CaldemexManager instance { get; private set; }

    public CustomCharacterController characterController;
    public GameObject freeLookCameraObj;
    public OffScreenIndicator offScreenIndicator;

    public Fader cameraforFade;

    public GameObject ScreenSwitching;

    public DradeLorNetworkManager networkManager;

    public Transform[] defaultPositions;
    public GameObject shortPathRefernce;
    public PlayerRaycasting playerRaycasting;

    public List<GameObject> AllPlayers;

    public bool CheckForDefaultPositionsInStart = true;

    [HideInInspector]
    public int playerBody = 0;
    [HideInInspector]
    public int playerBodyClr = 0;
    [HideInInspector]
    public int playerHair = 0;
    [HideInInspector]
    public int playerShirt = 0;
    [HideInInspector]
    public int playerPant = 0;
    [HideInInspector]
    public int playerShoe = 0;
    /// <summary>
    /// Toggled by Screenswitching; it starts false, so the first call turns the renderer script and
    /// webcam on.
    /// </summary>
    bool switchScreen;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            // The return keeps the duplicate from overwriting instance while it is being
            // destroyed.
            return;
        }
        instance = this;

        Debug.Log("From AWAKE Checking connection : " + Mirror.NetworkClient.isConnected + " : is ready : " + Mirror.NetworkClient.ready);
    }

    private void OnDisable()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // The player and camera come from the network manager when it has spawned them; otherwise
        // the inspector values stay in use.
        networkManager = FindObjectOfType<DradeLorNetworkManager>();
        if (networkManager)
        {
            if(networkManager.instantiatedPlayer)
            {
                characterController = networkManager.instantiatedPlayer.GetComponent<CustomCharacterController>();
            }
            if(networkManager.instantiatedCamera)
            {
                freeLookCameraObj = networkManager.instantiatedCamera.gameObject;
            }
        }
        
        if (characterController)
        {
            if (GameObject.FindGameObjectWithTag("ChatBox")) {
                characterController.instantiatedChatBox = GameObject.FindGameObjectWithTag("ChatBox");
            }
            // The webcam object starts hidden; Screenswitching turns it on later.
            characterController.webCamObj?.SetActive(false);
        }

        SpawnPlayerToDefaultPosition();

        // The flag is 0 only until it is set to 1 on the next line, so the currency is set to
        // 999999 a single time per saved configuration, not on every scene load.
        if (GameConfiguration.GetIntValue("IsRewardGiven") == 0)
        {
            GameConfiguration.SetFloatValue(GameConfiguration.Currency, 999999);
            GameConfiguration.SetIntValue("IsRewardGiven", 1);
        }

        CheckForScene();
        // Plays the fade-off animation once setup is done.
        Fading(false);
    }

    void SpawnPlayerToDefaultPosition()
    {
        // With CheckForDefaultPositionsInStart off, the player stays where it was spawned and the
        // camera is left untouched.
        if (!CheckForDefaultPositionsInStart)
        {
            return;
        }
        // The camera is switched off while the player is moved and switched back on at the end, so
        // it reappears at the spawn point.
        if (freeLookCameraObj)
        {
            freeLookCameraObj.SetActive(false);
        }

        // Only the first slot is checked for null. With no positions the method stops before
        // moving anything, and the camera stays switched off.
        if (defaultPositions.Length == 0 || defaultPositions[0] == null)
        {
            Debug.LogError("Please Asign default Positions to CaldemexManager");
            return;
        }

        int _randomStart = 0;

        // Random.Range with int arguments excludes the upper bound, so with 3 positions the index
        // is 0, 1 or 2.
        if (defaultPositions.Length > 1)
        {
            _randomStart = Random.Range(0, defaultPositions.Length);
        }
        // A saved checkpoint that is one of the default positions overrides the random pick, and
        // if several match, the last one wins. Example: the random pick is 2 and the checkpoint
        // equals defaultPositions[0], so the player spawns at 0.
        if (LocationPointManager.instance && LocationPointManager.instance.GetlastCheckPoint())
        {
            for (int i = 0; i < defaultPositions.Length; i++)
            {
                if (LocationPointManager.instance.GetlastCheckPoint() == defaultPositions[i])
                {
                    _randomStart = i;
                }
            }
        }

        characterController.gameObject.transform.position = defaultPositions[_randomStart].transform.position;
        characterController.gameObject.transform.rotation = defaultPositions[_randomStart].transform.rotation;
        freeLookCameraObj.gameObject.transform.position = defaultPositions[_randomStart].transform.position;
        freeLookCameraObj.gameObject.transform.rotation = defaultPositions[_randomStart].transform.rotation;

        // The player is re-enabled, given a non-kinematic rigidbody and handed its controls only
        // after it has been placed.
        characterController.gameObject.SetActive(true);
        characterController.myRigidbody.isKinematic = false;
        characterController.EnableControls();
        freeLookCameraObj.SetActive(true);
    }

    public void CheckForScene()
    {

        // Environment is the only scene that keeps the body and extra components as they are;
        // every other scene turns both off below.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Environment")
        { // Enviornment Room

            characterController?.EnableExtraComponents(true);
            characterController?.EnableChat(true);
            networkManager.GetAllPlayers();
            
        }
        else
        {
            // Chat and the player list are enabled for these named scenes and for "Shop 1" through
            // "Shop 29"; any other scene has chat turned off.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Shoppingmall" ||
                UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Office" ||
                UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Cinema")
            {
                characterController?.EnableChat(true);
                networkManager.GetAllPlayers();
            }
            else
            {
                characterController?.EnableChat(false);
            }

            // i runs from 1 to 29, so a scene named "Shop 30" keeps chat disabled.
            for (var i = 1; i < 30; i++)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == ("Shop " + i.ToString()))
                {

                    characterController?.EnableChat(true);
                    networkManager.GetAllPlayers();
                }
            }

            characterController?.EnableDisableBody(false);
            characterController?.EnableExtraComponents(false);
        }
        // ChatMenuset runs one second later through Invoke and hides the chat menu's first child
        // in the two login scenes.
        Invoke("ChatMenuset", 1f);
    }

    public void ChatMenuset()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "WalletLogin" ||
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "WebLogin")
        {
            ChatMenuUI.instance?.parentObj?.GetChild(0)?.gameObject.SetActive(false);
        }
    }
    public void HideIndicator(bool val)
    {
        // Passing true enables the off-screen indicator component and false disables it.
        offScreenIndicator.enabled = val;
    }
    public void BackBtnClick()
    {
        if (SceneLogic.instance)
        {
            SceneLogic.instance.UnLoad_Scene_Call();
        }
    }
    public void Enter_World_Btn()
    {
        if (SceneLogic.instance)
        {
            // Pushing "Environment" onto SceneLogic's stack first makes it the scene that
            // Load_Scene_Call loads after the fade.
            SceneLogic.instance.Save_Scene_Name_ToStack("Environment");
            SceneLogic.instance.Load_Scene_Call();
        }
    }

    /// <summary>
    /// true plays the "CameraFade" animator state and false plays "CameraFadeoff"; SceneLogic calls
    /// it with true one second before it changes scene.
    /// </summary>
    public void Fading(bool boolforfading)
    {
        if (boolforfading)
        {
            cameraforFade?.GetComponent<Animator>().Play("CameraFade");
        }
        else
        {
            cameraforFade?.GetComponent<Animator>().Play("CameraFadeoff");
        }
    }

    public void Screenswitching()
    {
        switchScreen = !switchScreen;
        characterController.playerRendererScript.enabled = switchScreen;
        characterController.webCamObj?.SetActive(switchScreen);
    }

    public void CheckForLastCheckPoint() {
        if(LocationPointManager.instance && LocationPointManager.instance.GetlastCheckPoint()) {
            // The move runs in a coroutine so that it happens at the end of the current frame.
            StartCoroutine(GetCharacterLoaction());
        }
    }

    /// <summary>
    /// SceneLogic uses this instead of unloading when a location trigger has fired in Environment.
    /// The player is moved to the checkpoint, and the fade SceneLogic started is reversed.
    /// </summary>
    IEnumerator GetCharacterLoaction() {
        yield return new WaitForEndOfFrame();
        if(characterController) {
            characterController.transform.position = LocationPointManager.instance.GetlastCheckPoint().position;
        }
        Fading(false);
    }
}
