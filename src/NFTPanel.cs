/*
 * Shows the details of one NFT_Controller's NFT and lets the player buy it. SetNFTData stores the
 * controller, and SetUI fills every text field and the image from it. SetUI also hides the buy
 * button when the saved player account equals the NFT's ownerAddress. Clicking buy either fades
 * out an owner toast, when owner.address matches the account, or opens the 1155 buy panel through
 * GameplayUIManager and passes it the controller.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NFTPanel : MonoBehaviour
{
    public static NFTPanel instance;

    public Text nameTxt;
    public Image nftImage;
    public Text idTxt;
    public Text adressTxt;
    public Text priceTxt;

    public Text blockChainTxt;
    public Text chainTxt;
    public Text tokenTxt;
    public Text descriptionTxt;

    public Button buyBtn;
    public Button cancelBtn;

    [SerializeField] private NFT_Controller currentNftData;
    [SerializeField] private Transform nftOwnerToast;

    private Sprite nftSprite;
    private bool isPlaced = false;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Listeners are registered once in Awake, so they persist through later activations and
        // deactivations of the panel.
        buyBtn.onClick.AddListener(OnBuyBtnClick);
        cancelBtn.onClick.AddListener(OnCancelBtnClick);
    }
    
    void LateUpdate()
    {
        // Copies nftSprite into the image on the first frame it is non-null, and isPlaced blocks
        // any later copy.
        if(nftSprite && !isPlaced)
        {
            nftImage.sprite = nftSprite;
            isPlaced = true;
        }
    }

    public void SetNFTData(NFT_Controller nft)
    {
        currentNftData = nft;
        SetUI();
    }

    public void SetUI()
    {
        nameTxt.text = currentNftData.GetNFT().name;
        nftImage.sprite = currentNftData.GetNFTSprite();
        idTxt.text = currentNftData.GetNFT()._id;
        adressTxt.text = currentNftData.GetNFT().address;
        priceTxt.text = currentNftData.GetNFT().currentPrice.ToString();
        blockChainTxt.text = currentNftData.GetNFT().blockChain;
        chainTxt.text = currentNftData.GetNFT().chain;
        tokenTxt.text = currentNftData.GetNFT().mintType;
        descriptionTxt.text = currentNftData.GetNFT().description;
        IsPurchased();
        
    }


    private void IsPurchased()
    {
        // A player whose saved account equals the NFT's ownerAddress sees no buy button, and
        // everyone else sees it.
        if (GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey) == currentNftData.GetNFT().ownerAddress)
        {
            ShowBuyButton(false);
        }
        else
        {
            ShowBuyButton(true);
        }
    }

    public void OnBuyBtnClick()
    {
        if (currentNftData.GetNFT().owner.address == GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey))
        {
            StartCoroutine(OwnerNftToast());
        }
        else
        {
            GameplayUIManager.instance.ShowBuy1155Panel(true);
            GameplayUIManager.instance.Assign1155NFT(currentNftData);
        }
    }

    IEnumerator OwnerNftToast()
    {
        // The toast root must carry an Image, and its first child must carry a Text.
        Image toastImage = nftOwnerToast.GetComponent<Image>();
        Text toastText = nftOwnerToast.GetChild(0).GetComponent<Text>();

        toastImage.color = Color.white;
        toastText.color = Color.white;

        // Both colors stay fully opaque for one second before the fade starts.
        yield return new WaitForSeconds(1f);

        // Start from 1 (fully opaque) and decrease to 0
        float alpha = 1f;
        // Alpha drops by each frame's deltaTime, so the fade lasts about one second; at 60 fps it
        // falls about 0.0167 per frame, which is roughly 60 frames.
        while (alpha >= 0f)
        {
            toastImage.color = new Color(1, 1, 1, alpha);
            toastText.color = new Color(1, 1, 1, alpha);

            alpha -= Time.deltaTime;
            yield return new WaitForEndOfFrame();

        }

        // The last alpha applied inside the loop can still be slightly above zero, so after one
        // more frame both colors are forced to full transparency.
        yield return new WaitForEndOfFrame();
        // Set color to fully transparent at the end
        toastImage.color = new Color(1, 1, 1, 0);
        toastText.color = new Color(1, 1, 1, 0);
    }

    public void OnCancelBtnClick()
    {
        gameObject.SetActive(false);
    }

    public void ShowBuyButton(bool val)
    {
        buyBtn.gameObject.SetActive(val);
    }
}
