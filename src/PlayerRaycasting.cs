/*
 * Casts a ray each frame from the player's camera and drives the interaction UI from what it hits:
 * furniture the shop owner can decorate, single or double seats, and NFT displays. A seat hit
 * builds seat IDs from the scene, object and seat child names and asks ServerSpawnMan whether they
 * are taken. SittingButton then registers the seat, and SitMethod moves the player onto it. Setup
 * is deferred to INIT, which retries until the network player exists, and Update does nothing
 * until it succeeds. While sitting is true no ray is cast.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;

public class PlayerRaycasting : MonoBehaviour
{
    public static PlayerRaycasting instance;
    [SerializeField]
    private int raylength = 30;

    [SerializeField]
    private GameObject raycastObj;
    /// <summary>
    /// The networked player's GameObject; SitMethod and PlayerPositionbeforesit move its local
    /// transform.
    /// </summary>
    private GameObject Player;
    [SerializeField]
    private LayerMask layerMaskInteract;

    [SerializeField]
    private Image uiCrosshair;
    [SerializeField]
    private float sitCameraZoom = 40;
    [SerializeField]
    private float sitExitCameraZoom = 60;

    [SerializeField]
    private GameObject ButtonsCustomization;
    [SerializeField]
    private GameObject ButtonsSitting;
    [SerializeField]
    private GameObject ExitSittings;

    /// <summary>
    /// Seat IDs of the form scene_object_child: one entry for a single seat and two for a double
    /// seat, rebuilt on every frame a seat is hit.
    /// </summary>
    public string[] RaycastedSceneID_Item;
    /// <summary>
    /// Passed in Update as the visibility of the sitting button; nothing in this class assigns it.
    /// </summary>
    public bool issittingbol;
    /// <summary>
    /// Index of the seat child to use. It selects both the Temp_ID entry and the child transform
    /// the player is placed on, so it must be 0 for a single seat and 0 or 1 for a double seat.
    /// </summary>
    public int ValueforSit;
    public int CounterForDouble;
    /// <summary>
    /// Names of the hit object's seat children, in the same order as RaycastedSceneID_Item.
    /// </summary>
    public string[] Temp_ID;

    public bool sitting;
    /// <summary>
    /// Local position and rotation saved in SitMethod and restored by PlayerPositionbeforesit.
    /// </summary>
    private Vector3 currentPositionbeforesit;
    private Quaternion currentRotationbeforesit;
    private Camera camera;

    [SerializeField]
    private CustomCharacterController characterController;
    [SerializeField]
    private Transform rayCasterPoint;
    /// <summary>
    /// Keeps Update idle until INIT has found the player and camera.
    /// </summary>
    private bool init = false;
    private GameObject selectedObject;

    private void Start() {
        instance = this;
        sitting = false;
        // INIT is deferred, and it reschedules itself every 0.5 seconds until the networked player
        // carries a CustomCharacterController.
        Invoke(nameof(INIT), 0.5f);
    }

    public void INIT() {
        characterController = CaldemexManager.instance.networkManager.instantiatedPlayer?.GetComponent<CustomCharacterController>();
        if(!characterController) {
            // Retry in 0.5 seconds; init stays false, so Update keeps returning early.
            Invoke(nameof(INIT), 0.5f);
            return;
        }
        // The ray camera is the first child of the first child of the free-look camera object, so
        // that hierarchy must be kept.
        camera = CaldemexManager.instance?.freeLookCameraObj.transform.GetChild(0).GetChild(0).GetComponent<Camera>();
        rayCasterPoint = camera.transform;
        Player = characterController.gameObject;
        init = true;
    }

    void Update()
    {
        if (!init || !rayCasterPoint)
        {
            return;
        }
        RaycastHit hit;
        // The camera's forward axis in world space, so the ray starts at the camera and follows
        // where it looks.
        Vector3 forward = rayCasterPoint.transform.TransformDirection(Vector3.forward);
        if (!sitting)
        {
            // Only colliders on layerMaskInteract within raylength count. A hit with any tag other
            // than the three handled here leaves the buttons and crosshair as they were.
            if (Physics.Raycast(rayCasterPoint.transform.position, forward, out hit, raylength, layerMaskInteract.value))
            {
                if (hit.collider.CompareTag("NotSittingItems")) // Decoring
                {
                    // Decorable items respond only while isShopOwnerDecoring is set on their
                    // GetSubItemIndex; otherwise the hit changes nothing.
                    if (hit.transform.GetComponent<GetSubItemIndex>().isShopOwnerDecoring)
                    {
                        raycastObj = hit.collider.gameObject;
                        CrosshairActive();

                        // Shows the customization button and hides the sitting one.
                        EnableDisableButtonsCustomizationonly(true);

                        if (Input.GetKeyDown(KeyCode.I))
                        {
                            if (hit.collider.gameObject.GetComponent<DecorPlacement>() != null)
                            {
                                Time.timeScale = 0f;
                                DecorManager.instance.InitDecorPlacementObj(hit.collider.gameObject);
                                var Main_Cat_ID = hit.collider.gameObject.GetComponent<DecorPlacement>().decordata.Main_Cat_ID;
                                var SubItem_Furniture = hit.collider.gameObject.GetComponent<GetSubItemIndex>().SubItem_Furniture;
                                hit.collider.gameObject.GetComponent<DecorPlacement>().ClickedonItem(Main_Cat_ID, SubItem_Furniture);
                                hit.collider.gameObject.GetComponent<DecorPlacement>().instantiatedObj = hit.collider.gameObject;

                                return;
                            }
                        }
                    }
                }
                else if (hit.collider.CompareTag("SittingItems") || hit.collider.CompareTag("SittingItemDouble"))
                {
                    // Seat ID example: scene "Cinema", collider "Bench" and first child "SeatA"
                    // give "Cinema_Bench_SeatA". A double seat builds one ID for each of its first
                    // two children.
                    if (hit.collider.tag == "SittingItems")
                    {
                        Temp_ID = new string[1];
                        RaycastedSceneID_Item = new string[1];
                        Temp_ID[0] = hit.transform.GetChild(0).gameObject.name;
                        RaycastedSceneID_Item[0] = SceneManager.GetActiveScene().name + "_" + hit.collider.name + "_" + Temp_ID[0].ToString();
                       
                    }
                    else if (hit.collider.tag == "SittingItemDouble")
                    {
                        Temp_ID = new string[2];
                        RaycastedSceneID_Item = new string[2];
                        Temp_ID[0] = hit.transform.GetChild(0).gameObject.name;
                        Temp_ID[1] = hit.transform.GetChild(1).gameObject.name;
                        RaycastedSceneID_Item[0] = SceneManager.GetActiveScene().name + "_" + hit.collider.name + "_" + Temp_ID[0].ToString();
                        RaycastedSceneID_Item[1] = SceneManager.GetActiveScene().name + "_" + hit.collider.name + "_" + Temp_ID[1].ToString();
                    }

                    raycastObj = hit.collider.gameObject;
                    CrosshairActive();

                    // The occupancy check is sent on every frame the ray rests on a seat, with the
                    // current ValueforSit, CounterForDouble and tag.
                    ServerSpawnMan.instance.CmdCheckSittingPositionOccupiedorNot(ValueforSit, CounterForDouble, hit.collider.tag, RaycastedSceneID_Item);
                    Debug.Log("issittingbol " + issittingbol);

                    // issittingbol is read right after the call, so the sitting button follows
                    // whatever value it holds at this point.
                    EnableDisableButtons(true, issittingbol, hit.collider.gameObject);

                    // The same I-key placement path as for decorable items, for seats that also
                    // carry a DecorPlacement.
                    if (Input.GetKeyDown(KeyCode.I))
                    {
                        if (hit.collider.gameObject.GetComponent<DecorPlacement>() != null)
                        {
                            Time.timeScale = 0f;
                            DecorManager.instance.InitDecorPlacementObj(hit.collider.gameObject);
                            var Main_Cat_ID = hit.collider.gameObject.GetComponent<DecorPlacement>().decordata.Main_Cat_ID;
                            var SubItem_Furniture = hit.collider.gameObject.GetComponent<GetSubItemIndex>().SubItem_Furniture;
                            hit.collider.gameObject.GetComponent<DecorPlacement>().ClickedonItem(Main_Cat_ID, SubItem_Furniture);
                            hit.collider.gameObject.GetComponent<DecorPlacement>().instantiatedObj = hit.collider.gameObject;

                            return;
                        }
                    }
                }
                else if (hit.collider.CompareTag("NFT"))
                {
                    // Stops AutoMoveAndRotate while an NFT is aimed at; a miss sets it moving
                    // again.
                    AutoMoveAndRotate.instance.isstoprotating = true;
                    // The NFT button appears only when the controller's NFT has a non-empty _id.
                    if (hit.collider.GetComponent<NFT_Controller>().GetNFT()._id != "")
                    {
                        CrosshairActive();
                        ShowNFTBtn(true, hit.collider.GetComponent<NFT_Controller>());
                        return;
                    }
                }
            }
            else
            {
                // A miss resets all interaction UI: rotation resumes, the crosshair turns white,
                // and the NFT, customization and sitting buttons are hidden.
                if(AutoMoveAndRotate.instance != null)
                {
                    AutoMoveAndRotate.instance.isstoprotating = false;
                }
                CrosshairNormal();
                ShowNFTBtn(false, null);
                EnableDisableButtons(false, false, null);
            }
        }
        else
        {
            // While seated no ray is cast, and the crosshair and NFT button are hidden on every
            // frame.
            EnableDisableCrosshair(false);
            ShowNFTBtn(false, null);
        }
    }

    public void ShowNFTBtn(bool val, NFT_Controller nft)
    {
        if (GameplayUIManager.instance)
        {
            GameplayUIManager.instance.ShowNftPBtn(val, nft);
        }
    }
    public void ShowFullScreenBtn(bool val)
    {
        if(GameplayUIManager.instance)
        {
            GameplayUIManager.instance.ShowFullScreenBtn(val);
        }
    }
    public void ShowButtonExitSittings() {
        // Swaps the sit button for the exit button.
        ExitSittings.SetActive(true);
        ButtonsSitting.SetActive(false);
    }
    #region CROSSHAIR ACTIVATION

    public void EnableDisableCrosshair(bool enable) {
        uiCrosshair.gameObject.SetActive(enable);
    }

    #endregion CROSSHAIR ACTIVATION



    #region CUSTOMIZATION BUTTON

    public void CustomizationButtonDown() {

        // Opens placement for the last object the ray marked, so raycastObj must carry
        // DecorPlacement and GetSubItemIndex. Unlike the I-key path, it leaves timeScale
        // unchanged.
        DecorManager.instance.InitDecorPlacementObj(raycastObj.gameObject);
        var Main_Cat_ID = raycastObj.gameObject.GetComponent<DecorPlacement>().decordata.Main_Cat_ID;
        var SubItem_Furniture = raycastObj.gameObject.GetComponent<GetSubItemIndex>().SubItem_Furniture;
        raycastObj.gameObject.GetComponent<DecorPlacement>().ClickedonItem(Main_Cat_ID, SubItem_Furniture);
        raycastObj.gameObject.GetComponent<DecorPlacement>().instantiatedObj = raycastObj.gameObject;
    }

    #endregion CUSTOMIZATION BUTTON



    #region SITTING BUTTON
    public void SittingButton()
    {
        // A seat object with no children has nowhere to sit, so the button does nothing. The seat
        // name sent to the server uses the same scene_object_child format as
        // RaycastedSceneID_Item, chosen by ValueforSit.
        if (raycastObj.gameObject.transform.childCount != 0)
        {
            ServerSpawnMan.instance.Adding_SeatNameOnServer(SceneManager.GetActiveScene().name + "_" + raycastObj.gameObject.name + "_" + Temp_ID[ValueforSit]);
            Debug.Log("jehehehehehe " + ValueforSit);
            SitMethod(ValueforSit);
        }
    }
    public void SitMethod(int childno)
    {
        ShowFullScreenBtn(true);
        Debug.Log("222222");
        // Narrows the field of view to sitCameraZoom (40 by default); ExitSittingOccupied widens
        // it to sitExitCameraZoom (60).
        camera.fieldOfView = sitCameraZoom;
        // The pose before sitting is saved so that PlayerPositionbeforesit can put the player
        // back.
        currentPositionbeforesit = Player.transform.localPosition;
        currentRotationbeforesit = Player.transform.localRotation;
        Player.transform.localPosition = raycastObj.gameObject.transform.GetChild(childno).transform.position;
        Player.transform.localRotation = raycastObj.gameObject.transform.GetChild(childno).transform.rotation;
        // Player scripts are switched off and the sitting animation and body switched on before
        // the exit button replaces the sit button.
        characterController.EnableDisableScripts(false);
        characterController.AnimationSitting(true);
        characterController.EnableDisableBody(true);
        ShowButtonExitSittings();
        EnableDisableButtons(false, false, null);
        // Setting sitting stops the ray in Update, so the seat UI is not rebuilt while seated.
        sitting = true;
        Debug.Log("Working This");
    }

    public void EnableDisableButtons(bool forcustomization, bool forsitting, GameObject obj) {
        // The customization button changes only outside the Cinema scene and only for a raycastObj
        // marked isShopOwnerDecoring; an object named "Bench" never shows it. The sitting button
        // is set in every case.
        if (SceneManager.GetActiveScene().name != "Cinema" && raycastObj != null && raycastObj.transform.GetComponent<GetSubItemIndex>().isShopOwnerDecoring) {
            ButtonsCustomization.SetActive(forcustomization);
            if (obj != null && obj.name == "Bench")
            {
                ButtonsCustomization.SetActive(false);
            }
        }

        ButtonsSitting.SetActive(forsitting);
    }

    public void EnableDisableExitSittingButton(bool enable) {
        ExitSittings.SetActive(enable);
    }

    public void EnableDisableButtonsCustomizationonly(bool enable) {
        // The two buttons are set as opposites: showing customization hides sitting, and the
        // reverse.
        ButtonsCustomization.SetActive(enable);
        ButtonsSitting.SetActive(!enable);
    }

    #endregion SITTING BUTTON

    #region CHANGE COLOR FOR CROSSHAIRS

    private void CrosshairNormal()
    {
        uiCrosshair.color = Color.white;
    }

    public void ExitSittingOccupied() {
        ShowFullScreenBtn(false);
        // Restores the field of view, asks the server to clear the seat, then moves the player
        // back to the saved pose.
        camera.fieldOfView = sitExitCameraZoom;
        ServerSpawnMan.instance.Sitting_Clear();
        PlayerPositionbeforesit();
    }

    public void PlayerPositionbeforesit() {
        Player.transform.localPosition = currentPositionbeforesit;
        Player.transform.localRotation = currentRotationbeforesit;
    }

    private void CrosshairActive()
    {
        uiCrosshair.color = Color.green;
    }

    #endregion CHANGE COLOR FOR CROSSHAIRS

    public GameObject GetRaycastedObj() {
        // Unity's object null check also treats a destroyed raycastObj as missing, so a destroyed
        // object comes back as null.
        if (raycastObj) {
            return raycastObj;
        }
        return null;
    }
}
