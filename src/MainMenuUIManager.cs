/*
 * Runs the main menu. Awake locks the enter and customization buttons behind a wait text, and
 * CanShowCustomizationPanel unlocks them, or keeps them locked, two seconds later through
 * WaitCall. ShowCustomizationPanel switches between the menu and customization panels. On closing,
 * it serializes the avatar's player data to JSON, creates the profile, sends the data through the
 * controller and locks the buttons again. Start also schedules enabling chat after one second and
 * setting a random online name after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mirror;

public class MainMenuUIManager : MonoBehaviour
{
    public static MainMenuUIManager instance;
    public GameObject mainMenuPanel, ProfilePanel, loadingScreenObj;

    [SerializeField]
    private Button enterWorldBtn;
    [SerializeField]
    private Transform AvatarPanel;
    [SerializeField]
    private Player characterData;

    [Header("Customization References")]
    public GameObject customizationPanel;
    public Button customizationBtn;
    [SerializeField]
    private GameObject pleaseWaitText;
    [SerializeField]
    private bool canOpenCustomizationPanel;
    /// <summary>
    /// Value held for WaitCall; if CanShowCustomizationPanel runs twice within two seconds, both
    /// delayed calls apply the later value.
    /// </summary>
    bool pendingCanOpenCustomization;

    string generatedName;

    void Awake()
    {
        if (instance == null)
            instance = this;

        ShowWaitText();
    }

    void Start()
    {
        StartCoroutine(UpdateOnlineNameForPlayer());
        gameObject.SetActive(true);
        StartCoroutine(ActivateChat());
    }

    IEnumerator ActivateChat()
    {
        yield return new WaitForSeconds(1f);
        ChatMenuUI.instance.EnableChat();
    }

    public void GetPlayerProfileFromServerDB()
    {
    }

    public void Enter_World_Btn()//Send Player to Main World Scene
    {
        // Without a SceneLogic instance, the button does nothing.
        if (SceneLogic.instance)
        {
            MyGlobalValues.isCommingFromMenu = true;
            SceneLogic.instance.Save_Scene_Name_ToStack("Environment");
            SceneLogic.instance.Load_Scene_Call();
        }
    }

    public void ShowWaitText()
    {
        enterWorldBtn.interactable = false;
        customizationBtn.interactable = false;
        pleaseWaitText.gameObject.SetActive(true);
        canOpenCustomizationPanel = false;
    }

    public void ShowMainMenuPanel(bool val)
    {
        // The two panels are always set to opposite states.
        customizationPanel.SetActive(!val);
        mainMenuPanel.SetActive(val);
    }

    public void CanShowCustomizationPanel(bool val)
    {
        pendingCanOpenCustomization = val;
        // Invoke finds the method by its name string, so WaitCall must keep this name for the
        // delayed call to run.
        Invoke("WaitCall", 2f);
    }

    private void WaitCall()
    {
        canOpenCustomizationPanel = pendingCanOpenCustomization;
        pleaseWaitText.gameObject.SetActive(!pendingCanOpenCustomization);
        customizationBtn.interactable = pendingCanOpenCustomization;
        enterWorldBtn.interactable = pendingCanOpenCustomization;
    }

    public void ShowCustomizationPanel(bool val)
    {
        // Both opening and closing are ignored while the flag is false.
        if (!canOpenCustomizationPanel)
            return;

        mainMenuPanel.SetActive(!val);
        customizationPanel.SetActive(val);


        if (!val)
        {
            characterData = CaldemexManager.instance?.characterController.player;
            string playerDetails = JsonUtility.ToJson(characterData);
            Debug.Log("Saving Character settings => " + playerDetails);
            PlayerProfile.instance?.CreateProfile(characterData.body, characterData.bodyColor, characterData.hair, characterData.shirt, characterData.pant, characterData.shoes);
            CaldemexManager.instance?.characterController.CmdSyncPlayerData(playerDetails);
            // Locks the buttons until the next CanShowCustomizationPanel call unlocks them.
            ShowWaitText();
        }
    }

    public void ShowLoadingScreen()
    {
        loadingScreenObj.SetActive(true);
    }

    public IEnumerator UpdateOnlineNameForPlayer()
    {
        yield return new WaitForSeconds(3f);
        // The int overload of Random.Range excludes its maximum, so the suffix runs from 0 to 99;
        // an avatar object named "Avatar" could become "Avatar_57".
        generatedName = CaldemexManager.instance?.characterController.name + "_" + Random.Range(0, 100).ToString();
        CaldemexManager.instance?.characterController.GetComponent<PlayerNameInput>().CmdUpdatePlayerName(generatedName);
    }

    public void ToottipRandomization(GameObject GameObj)
    {
        GameObj.SetActive(true);
    }

    public void ToottipRandomizationExit(GameObject GameObj)
    {
        GameObj.SetActive(false);
    }

    public void Exit()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    IEnumerator SetBackToStart()
    {
        // Waits until the end of the current frame before loading build index 0.
        yield return new WaitForEndOfFrame();
        SceneManager.LoadScene(0);
    }
}
