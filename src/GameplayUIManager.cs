/*
 * Holds the gameplay UI references and shows or hides its panels for other scripts through the
 * static instance. Awake wires the sitting, furniture and full-screen buttons, and shows the
 * minimap only in the scene named "Environment". Start caches CaldemexManager.instance, and the
 * click handlers forward to that cached manager's controller and raycasting objects. Most other
 * methods show or hide one panel, some first handing it the data it displays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameplayUIManager : MonoBehaviour
{
    public static GameplayUIManager instance;

    [Space]
    [Header("References For General UI")]
    public Button exitSittingButton;
    public Button SittingButton;
    public Button furnitureCustomizationButton;
    public Button swithcScreenButton;
    public Button shareSceenButton;
    public GameObject minimapController;
    public GameObject MessagePanel;
    public GameObject LoaderPanel;
    public Text messageTxt;
    public Text LoaderTxt;


    [Space]
    [Header("NFT Related References")]
    public GameObject propertyPurchasePanel;
    public NFTPanel nftPanel;
    public Buy1155Quantity buy1155Panel;
    public Transform infoPanel;
    public Button showNftBtn;


    [Space]
    [Header("Cinema Data")]
    public TicketPurchaseScreen CinemaTicketPurchasePanel;
    public MovieSelectScreen MovieSelectPanel;
    public PurchasedMoviesScreen PurchasedMoviesScreen;

    [Header("Cinema Scene Only")]
    public GameObject cinemaScreenObj;
    public Button fullScreenBtn;
    public Text fullScreenTxt;
    public Sprite enterBtnSprite;
    public Sprite exitBtnSprite;

    /// <summary>
    /// Assigned in Start, so the click handlers need Start to have run before they can reach the
    /// manager.
    /// </summary>
    CaldemexManager caldemexManager;

    /// <summary>
    /// Full-screen state; it starts false, so the first toggle turns the cinema screen on.
    /// </summary>
    bool isActive;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        exitSittingButton.onClick.AddListener(OnClickExitSitting);
        SittingButton.onClick.AddListener(OnClickSitting);

        furnitureCustomizationButton.onClick.AddListener(OnClickFurnitureCustomization);
        // The listener is added only when a full-screen button is assigned, since that button
        // exists only in some scenes.
        if(fullScreenBtn)
            fullScreenBtn.onClick.AddListener(ShowFullScreenMovie);

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Environment"))
        {
            minimapController?.SetActive(true);
        }
        else
        {
            minimapController?.SetActive(false);
        }
    }
    void Start()
    {
        caldemexManager = CaldemexManager.instance;
    }

    public void OnClickExitSitting()
    {
        caldemexManager.characterController.ExitSitting();
    }

    public void OnClickSitting()
    {
        caldemexManager.playerRaycasting.SittingButton();
    }

    public void OnClickFurnitureCustomization()
    {
        caldemexManager.playerRaycasting.CustomizationButtonDown();
    }

    public void ShowPropertyPurchasePanel(bool val, Shop propertyItem)
    {
        // The data is assigned after activation, so anything run during activation runs before
        // currentPropertyData is updated.
        propertyPurchasePanel.SetActive(val);
        propertyPurchasePanel.GetComponent<PropertyPurchaseScreen>().currentPropertyData = propertyItem;
    }

    public void ShowNftPBtn(bool val, NFT_Controller nftData)
    {
        showNftBtn.gameObject.SetActive(val);

        // A null nftData only toggles the button and leaves the panel's data unchanged.
        if (nftData != null)
        {
            nftPanel.SetNFTData(nftData);
        }
    }

    public void ShowNFTScreen(bool val)
    {
        nftPanel.gameObject.SetActive(val);
    }
    
    public void ShowFullScreenBtn(bool val)
    {
        // Has an effect only in the scene named "Cinema" and only when a full-screen button is
        // assigned.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Cinema") && fullScreenBtn)
        {
            fullScreenBtn.gameObject.SetActive(val);
        }
    }

    public void SetTimeScale(float _time)
    {
        // A value of 0 stops scaled time, such as physics and time-based animation; 1 restores
        // normal speed.
        Time.timeScale = _time;
    }

    public void ShowTicketPurchasePanel(bool val)
    {
        CinemaTicketPurchasePanel.gameObject.SetActive(val);
    }

    public void ShowMovieSelectPanel(bool val)
    {
        MovieSelectPanel?.gameObject.SetActive(val);
    }

    public void ShowPurchasedMoviesScreenPanel(bool val)
    {
        this.PurchasedMoviesScreen.gameObject.SetActive(val);
    }

    public void ShowMessagePanel(bool val, string message)
    {
        // The text is set even when hiding, so the last message stays in the text field.
        messageTxt.text = message;
        MessagePanel.SetActive(val);
    }

    public void ShowLoaderPanel(bool val, string message)
    {
        LoaderTxt.text = message;
        LoaderPanel.SetActive(val);
    }

    public void ShowFullScreenMovie()
    {
        // Example: starting from false, the first click shows the screen with the exit sprite and
        // "Exit Screen"; the next click hides it and restores "Full Screen".
        isActive = !isActive;

        cinemaScreenObj.SetActive(isActive);

        if (isActive)
        {
            fullScreenBtn.image.sprite = exitBtnSprite;
            fullScreenTxt.text = "Exit Screen";
        }
        else
        {
            fullScreenBtn.image.sprite = enterBtnSprite;
            fullScreenTxt.text = "Full Screen";
        }
    }

    public void ShowBuy1155Panel(bool val)
    {
        buy1155Panel.gameObject.SetActive(val);
    }

    /// <summary>
    /// Only hands the NFT to the panel; ShowBuy1155Panel opens the panel separately.
    /// </summary>
    public void Assign1155NFT(NFT_Controller nft)
    {
        buy1155Panel.SetNft(nft);
    }

    public void InfoPanel(bool val)
    {
        infoPanel.gameObject.SetActive(val);
    }
}
