/*
 * Drives the character customization screen. While the screen is enabled, it pulls the shared
 * avatar under a preview holder, freezes the avatar's controls and physics, and copies its current
 * choices into working indices. Click handlers change those indices and preview each change on the
 * CustomCharacterController, while the Select/UnSelect helpers toggle highlight objects in the
 * option arrays. SaveCustomisationData copies the working indices into the player data and into
 * CaldemexManager. OnDisable then reapplies the CaldemexManager values, so choices that were never
 * saved are reverted when the screen closes. Panels act as tabs: showing one hides every other
 * entry in AllPanels, and AddAllPanels rebuilds that list on each enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterCustomizationUI : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is stored; later instances leave it pointing at the first.
    /// </summary>
    public static CharacterCustomizationUI instance;

    public GameObject PlayerObj;
    public CustomCharacterController characterController;

    public Panel GenderPanel, HairPanel, ShirtPanel, PantsPanel, ShoesPanel;

    public GameObject[] SelectGenderPanel, SelectGenderColorPanel, SelectHairPanel, SelectShirtPanel, SelectPantsPanel, SelectShoesPanel;

    [SerializeField]
    List<Panel> AllPanels;

    [Header("Player Customization Position Handler")]
    public GameObject positionGO;
    public Transform playerHolder;

    /// <summary>
    /// Working selection, held here until SaveCustomisationData copies it into the player data and
    /// CaldemexManager.
    /// </summary>
    [HideInInspector] public int hairIndex, shirtIndex, pentIndex, shoeIndex, colorIndex;
    /// <summary>
    /// Body index as set in OnEnable: 1 when the controller's first child is active (logged as
    /// male), 0 otherwise.
    /// </summary>
    [HideInInspector] public int playerbody;

    private void Awake()
    {
        if (instance == null)
            instance = this;

        // With no CaldemexManager both references stay null, and OnEnable and OnDisable then skip
        // all avatar handling.
        PlayerObj = CaldemexManager.instance?.characterController.gameObject;
        characterController = CaldemexManager.instance?.characterController;
    }

    private void OnEnable()
    {
        if (PlayerObj)
        {
            // The active state of the controller's first child decides the body index, so the
            // preview starts from whichever body model is currently shown.
            if (characterController.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                CaldemexManager.instance.playerBody = 1;
                Debug.Log("Male");
            }
            else
            {
                CaldemexManager.instance.playerBody = 0;
                Debug.Log("female");
            }
            playerbody = CaldemexManager.instance.playerBody;
            colorIndex = characterController.player.bodyColor;
            hairIndex = characterController.player.hair;
            shirtIndex = characterController.player.shirt;
            pentIndex = characterController.player.pant;
            shoeIndex = characterController.player.shoes;


            // Parenting under playerHolder and zeroing the local pose puts the avatar exactly at
            // the holder. The kinematic Rigidbody keeps physics from moving it, and the OnGround
            // flag keeps the animator grounded while previewing.
            PlayerObj.transform.SetParent(playerHolder);
            PlayerObj.transform.localPosition = new Vector3(0, 0, 0);
            PlayerObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            PlayerObj.SetActive(true);
            characterController.DisableControls();
            PlayerObj.GetComponent<Rigidbody>().isKinematic = true;
            PlayerObj.GetComponent<Animator>().SetBool("OnGround", true);


            // Highlights the options that match the avatar's current values; each value must be a
            // valid index into its array, or an IndexOutOfRangeException is thrown.
            SelectGenderPanelfun(CaldemexManager.instance.playerBody, true);
            SelectGenderColorPanelfun(CaldemexManager.instance.characterController.player.bodyColor, true);
            SelectHairPanelfun(CaldemexManager.instance.characterController.player.hair, true);
            SelectShirtsPanelfun(CaldemexManager.instance.characterController.player.shirt, true);
            SelectPantsPanelfun(CaldemexManager.instance.characterController.player.pant, true);
            SelectShoesPanelfun(CaldemexManager.instance.characterController.player.shoes, true);
        }


        // Runs even without an avatar, so the panel list is filled before Start calls
        // ShowGenderPanel, which iterates AllPanels.
        positionGO.SetActive(true);
        AddAllPanels();
    }

    private void OnDisable()
    {
        if (PlayerObj)
        {
            positionGO.SetActive(false);

            // Unparenting comes first because DontDestroyOnLoad only acts on root objects; the
            // avatar then survives later scene loads.
            PlayerObj.transform.SetParent(null);
            PlayerObj.transform.localPosition = new Vector3(0, 0, 0);
            PlayerObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            DontDestroyOnLoad(PlayerObj);
            characterController.EnableControls();
            // Restores the CaldemexManager values, which change only in SaveCustomisationData, so
            // picks made on this screen without saving are undone.
            characterController.SetPlayerBody(CaldemexManager.instance.playerBody);
            characterController.SetBodyColor(CaldemexManager.instance.playerBodyClr);
            characterController.OnHairItemClick(CaldemexManager.instance.playerHair);
            characterController.OnShirtItemClick(CaldemexManager.instance.playerShirt);
            characterController.OnPantsItemClick(CaldemexManager.instance.playerPant);
            characterController.OnShoesItemClick(CaldemexManager.instance.playerShoe);

            SelectGenderPanelfun(CaldemexManager.instance.playerBody, false);
            SelectGenderColorPanelfun(CaldemexManager.instance.characterController.player.bodyColor, false);
            SelectHairPanelfun(CaldemexManager.instance.characterController.player.hair, false);
            SelectShirtsPanelfun(CaldemexManager.instance.characterController.player.shirt, false);
            SelectPantsPanelfun(CaldemexManager.instance.characterController.player.pant, false);
            SelectShoesPanelfun(CaldemexManager.instance.characterController.player.shoes, false);

            // Each call hides every panel except the one passed, so after all five calls each
            // panel has been hidden at least once; for example, GenderPanel is hidden by the
            // HairPanel call.
            HideAllPanels(GenderPanel);
            HideAllPanels(HairPanel);
            HideAllPanels(ShirtPanel);
            HideAllPanels(PantsPanel);
            HideAllPanels(ShoesPanel);
            UnSelectGenderColorPanelfun();
            UnSelectGenderPanelfun();
            UnSelectHairPanelfunfun();
            UnSelectPantsPanelfun();
            UnSelectShirtsPanelfun();
            UnSelectShoesPanelfun();

            // Leaves the gender tab open and selected for the next time the screen is shown.
            ShowGenderPanel();
        }
    }

    private void Start()
    {
        // Start runs after the first OnEnable, so AllPanels is already filled here.
        ShowGenderPanel();
    }

    /// <summary>
    /// Each Show method activates its panel and side button first and then hides the rest;
    /// HideAllPanels skips the passed panel by reference, so it stays visible.
    /// </summary>
    public void ShowGenderPanel()
    {
        GenderPanel.PanelObj.SetActive(true);
        GenderPanel.SideButtons.SelectBtn(true);
        HideAllPanels(GenderPanel);
    }

    public void ShowHairPanel()
    {
        HairPanel.PanelObj.SetActive(true);
        HairPanel.SideButtons.SelectBtn(true);
        HideAllPanels(HairPanel);
    }

    public void ShowShirtPanel()
    {
        ShirtPanel.PanelObj.SetActive(true);
        ShirtPanel.SideButtons.SelectBtn(true);
        HideAllPanels(ShirtPanel);
    }

    public void ShowPantsPanel()
    {
        PantsPanel.PanelObj.SetActive(true);
        PantsPanel.SideButtons.SelectBtn(true);
        HideAllPanels(PantsPanel);
    }

    public void ShowShoesPanel()
    {
        ShoesPanel.PanelObj.SetActive(true);
        ShoesPanel.SideButtons.SelectBtn(true);
        HideAllPanels(ShoesPanel);
    }


    void AddAllPanels()
    {
        // Cleared first so that repeated enables do not add the same panels again.
        AllPanels.Clear();
        AllPanels.Add(GenderPanel);
        AllPanels.Add(HairPanel);
        AllPanels.Add(ShirtPanel);
        AllPanels.Add(PantsPanel);
        AllPanels.Add(ShoesPanel);
    }

    /// <summary>
    /// Deactivates and deselects every listed panel except currentPanel; with an empty list nothing
    /// is hidden.
    /// </summary>
    public void HideAllPanels(Panel currentPanel)
    {
        for (int i = 0; i < AllPanels.Count; i++)
        {
            if (AllPanels[i] != currentPanel)
            {
                AllPanels[i].PanelObj.SetActive(false);
                AllPanels[i].SideButtons.SelectBtn(false);
            }
        }
    }


    public void SelectGenderPanelfun(int index, bool selected)
    {
        SelectGenderPanel[index].SetActive(selected);
    }
    public void UnSelectGenderPanelfun()
    {
        foreach (var item in SelectGenderPanel)
        {
            item.SetActive(false);
        }
    }

    public void SelectGenderColorPanelfun(int index, bool selected)
    {
        // Toggles the entry's first child, which serves as the highlight marker, and leaves the
        // color entry itself active.
        SelectGenderColorPanel[index].transform.GetChild(0).gameObject.SetActive(selected);
    }
    public void UnSelectGenderColorPanelfun()
    {
        foreach (var item in SelectGenderColorPanel)
        {
            item.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void SelectHairPanelfun(int index, bool selected)
    {
        Debug.Log("value is ::" + index);
        SelectHairPanel[index].SetActive(selected);
    }
    public void UnSelectHairPanelfunfun()
    {
        foreach (var item in SelectHairPanel)
        {
            item.SetActive(false);
        }
    }


    public void SelectShirtsPanelfun(int index, bool selected)
    {
        SelectShirtPanel[index].SetActive(selected);
    }
    public void UnSelectShirtsPanelfun()
    {
        foreach (var item in SelectShirtPanel)
        {
            item.SetActive(false);
        }
    }

    public void SelectPantsPanelfun(int index, bool selected)
    {
        SelectPantsPanel[index].SetActive(selected);
    }
    public void UnSelectPantsPanelfun()
    {
        foreach (var item in SelectPantsPanel)
        {
            item.SetActive(false);
        }
    }
    public void SelectShoesPanelfun(int index, bool selected)
    {
        SelectShoesPanel[index].SetActive(selected);
    }
    public void UnSelectShoesPanelfun()
    {
        foreach (var item in SelectShoesPanel)
        {
            item.SetActive(false);
        }
    }


    #region Gender Customization
    public void OnRandomizeBtnClick()
    {
        characterController.OnRandomizeBtnClick();
    }

    /// <summary>
    /// All highlights are cleared and then set again from the controller's player values, read
    /// after the body switch. Every tab therefore reflects the values the controller holds at that
    /// moment.
    /// </summary>
    public void SetPlayerBody(int index)
    {
        playerbody = index;
        characterController.SetPlayerBody(index);
        UnSelectGenderColorPanelfun();
        UnSelectHairPanelfunfun();
        UnSelectPantsPanelfun();
        UnSelectShirtsPanelfun();
        UnSelectShoesPanelfun();
        UnSelectGenderPanelfun();
        SelectGenderPanelfun(index, true);
        SelectGenderColorPanelfun(CaldemexManager.instance.characterController.player.bodyColor, true);
        SelectHairPanelfun(CaldemexManager.instance.characterController.player.hair, true);
        SelectShirtsPanelfun(CaldemexManager.instance.characterController.player.shirt, true);
        SelectPantsPanelfun(CaldemexManager.instance.characterController.player.pant, true);
        SelectShoesPanelfun(CaldemexManager.instance.characterController.player.shoes, true);

    }
    #endregion

    #region Body Color Customization
    public void SetBodyColor(int index)
    {
        colorIndex = index;
        characterController.SetBodyColor(index);
        UnSelectGenderColorPanelfun();
        // Same effect as SelectGenderColorPanelfun(index, true) after all color markers are
        // cleared, so exactly one color marker is active.
        SelectGenderColorPanel[index].transform.GetChild(0).gameObject.SetActive(true);
    }
    #endregion

    #region Hair Customization
    public void OnHairItemClick(int index)
    {
        // Like the shirt, pants and shoes handlers below, this stores the pick for saving and
        // previews it on the avatar; no highlight is changed.
        hairIndex = index;
        characterController.OnHairItemClick(index);
    }
    #endregion

    #region Shirt
    public void OnShirtItemClick(int index)
    {
        shirtIndex = index;
        characterController.OnShirtItemClick(index);
    }
    #endregion

    #region Pant
    public void OnPantsItemClick(int index)
    {
        pentIndex = index;
        characterController.OnPantsItemClick(index);
    }
    #endregion

    #region Shoes
    public void OnShoesItemClick(int index)
    {
        shoeIndex = index;
        characterController.OnShoesItemClick(index);
    }

    /// <summary>
    /// Hides the four item panels and shows the gender panel without touching side buttons or
    /// AllPanels.
    /// </summary>
    public void CloseCustomization()
    {
        ShirtPanel.PanelObj.SetActive(false);
        HairPanel.PanelObj.SetActive(false);
        PantsPanel.PanelObj.SetActive(false);
        ShoesPanel.PanelObj.SetActive(false);
        GenderPanel.PanelObj.SetActive(true);
    }

    public void CharacterRandomisation()
    {

    }

    #endregion

    #region Save Panel
    /// <summary>
    /// Writes to two places: the player data drives the live avatar, and the CaldemexManager fields
    /// are what OnDisable reapplies when the screen closes.
    /// </summary>
    public void SaveCustomisationData()
    {
        characterController.player.bodyColor = colorIndex;
        characterController.player.hair = hairIndex;
        characterController.player.shirt = shirtIndex;
        characterController.player.pant = pentIndex;
        characterController.player.shoes = shoeIndex;

        CaldemexManager.instance.playerBody = playerbody;
        CaldemexManager.instance.playerBodyClr = colorIndex;
        CaldemexManager.instance.playerHair = hairIndex;
        CaldemexManager.instance.playerShirt = shirtIndex;
        CaldemexManager.instance.playerPant = pentIndex;
        CaldemexManager.instance.playerShoe = shoeIndex;

        // Closes the screen through the main menu; that call does nothing while the main menu's
        // canOpenCustomizationPanel flag is false.
        MainMenuUIManager.instance.ShowCustomizationPanel(false);
    }
    #endregion
}
