/*
 * Quantity prompt for buying an NFT that has several copies. SetNft records the NFT controller and
 * takes its copies count as the upper limit. Typing toggles the submit button, and submit checks
 * the typed quantity against that limit: it either opens the info panel through GameplayUIManager
 * or fades in a toast. In the scene with build index 4, submit only logs the entry. Cancel closes
 * the panel through GameplayUIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Buy1155Quantity : MonoBehaviour
{
    [SerializeField]
    NFT_Controller currentNFT;

    public Image image;
    public Sprite sprite;
    public Text totalQuantityTxt;

    [SerializeField]
    InputField inputField;

    [SerializeField]
    public Button submitBtn;

    [SerializeField]
    public Button cancelBtn;

    [SerializeField]
    Text inputQuantity;

    [SerializeField]
    Transform toastMsg;

    /// <summary>
    /// Set once LateUpdate has copied sprite into image, so that copy happens a single time per
    /// component.
    /// </summary>
    bool isPlaced;
    int totalNFT_Quantity;

    void Awake()
    {
       submitBtn.onClick.AddListener(OnSubmitBtnClick);
       cancelBtn.onClick.AddListener(OnCancelBtnClick);
       inputField.onValueChanged.AddListener(OnInputFieldValueChanged);
    }

    void OnEnable()
    {
        inputField.text = "";
        // Focus is deferred to the end of the frame by SelectInputField rather than set here,
        // after the text has been cleared.
        StartCoroutine(SelectInputField());
    }

    IEnumerator SelectInputField()
    {
        yield return new WaitForEndOfFrame();
        inputField.ActivateInputField();
    }

    void LateUpdate()
    {
        if(sprite && !isPlaced)
        {
            image.sprite = sprite;
            isPlaced = true;
        }
    }

    public void SetNft(NFT_Controller nft)
    {
         currentNFT = nft;
         totalNFT_Quantity = nft.GetNFT().nftDetail.copies;
         totalQuantityTxt.text = "Total Quantity : " + totalNFT_Quantity.ToString();
         inputField.characterLimit = 15;
         image.sprite = currentNFT.GetNFTSprite();
    }
    public void OnSubmitBtnClick() 
    {
        if(SceneManager.GetActiveScene().buildIndex == 4)
        {
            Debug.Log("Quantity Entered : " + inputField.text);
            return;
        }

        if(GameplayUIManager.instance)
        {
            // Reads the inputQuantity Text, not inputField.text; a leading minus sign or exactly
            // "0" is rejected before parsing.
            if(inputQuantity.text.ToCharArray()[0].ToString() == "-" || inputQuantity.text == "0")
            {
                StartCoroutine(ShowToast("Entered Quantity must be greater than zero"));
                return;
            }

            long sum = long.Parse(inputQuantity.text);

            // With 10 copies, "12" shows the greater-than-total toast and "5" opens the info
            // panel.
            if(totalNFT_Quantity >= sum && sum > 0)
            {
                GameplayUIManager.instance.InfoPanel(true);
            }
            else
            {
                StartCoroutine(ShowToast("Entered Quantity is greater than Total quantity"));
            }
        }
    }
    IEnumerator ShowToast(string toastStr)
    {
        Image toastImg = toastMsg.GetComponent<Image>();
        Text toastText = toastMsg.GetChild(0).GetComponent<Text>();
        toastText.text = toastStr;
        float alpha = 1f;
        toastImg.color = Color.white;
        toastText.color = Color.white;
        
        yield return new WaitForSeconds(1f);
        
        // The toast is shown fully for one second. Alpha then drops by the frame time each frame,
        // so the fade takes about one second before alpha is forced to zero.
        while(alpha >= 0f)
        {
            toastImg.color = new Color(1,1,1,alpha);
            toastText.color = new Color(1,1,1,alpha);
            alpha -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        toastImg.color = new Color(1,1,1,0);
        toastText.color = new Color(1,1,1,0);
    }
    public void BuyShopProduct()
    {
    }
    /// <summary>
    /// Submit stays disabled while the field is empty and is enabled as soon as any text is
    /// present.
    /// </summary>
    void OnInputFieldValueChanged(string value)
    {
        if(!string.IsNullOrEmpty(value))
        {
            submitBtn.interactable = true;
        }
        else
        {
            submitBtn.interactable = false;
        }
    }
    public void OnCancelBtnClick()
    {
        if(GameplayUIManager.instance)
        {
            GameplayUIManager.instance.ShowBuy1155Panel(false);
        }
    }
}
