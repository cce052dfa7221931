/*
 * Buyer details form shown after the quantity step. OnEnable clears every input field, focuses the
 * first at the end of the frame, and starts ValueEditends every 0.2 seconds after one second.
 * ValueEditends enables the confirm button only when no InputField's second child Text is active,
 * the email has passed validation, and the name validator toast is hidden. Tab cycles focus
 * through four fields. Confirmation calls BuyShopProduct and then locks the button until the
 * connection toast fades. Each child of infoFormPanel must hold an InputField at child 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InfoPanel : MonoBehaviour
{
    [SerializeField]
    Transform infoFormPanel;
    [SerializeField]
    Transform confirmationBtn;
    [SerializeField]
    Buy1155Quantity buyScript;
    [SerializeField]
    Transform validatorToast;
    [SerializeField]
    Transform connectionToast;
    /// <summary>
    /// Set only by EmailValidator and not reset in OnEnable, so it keeps its value when the panel
    /// reopens.
    /// </summary>
    bool isEmailCorrect;

    public Transform nameValidatorToast;
    int currInputFieldIndex;

    void OnEnable()
    {
        currInputFieldIndex = 0;
        // Cancelling first keeps a reopened panel from stacking a second repeating call.
        CancelInvoke(nameof(ValueEditends));
        InvokeRepeating(nameof(ValueEditends),1f,0.2f);
        validatorToast.GetComponent<Image>().color = new Color(1,1,1,0);
        validatorToast.GetChild(0).GetComponent<Text>().color = new Color(1,1,1,0);
        StartCoroutine(SelectInputField());
    }

    IEnumerator SelectInputField()
    {
        yield return new WaitForEndOfFrame();
        for(int i = 0; i < infoFormPanel.childCount;i++)
        {
            infoFormPanel.GetChild(i).GetChild(0).GetComponent<InputField>().text = "";
        }
        infoFormPanel.GetChild(0).GetChild(0).GetComponent<InputField>().ActivateInputField();
    }
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Tab))
        {
            currInputFieldIndex++;
            // Wraps after the fourth field: Tab from index 3 goes back to 0, so the form needs at
            // least four rows.
            if(currInputFieldIndex == 4)
            {
                currInputFieldIndex = 0;
            }
            infoFormPanel.GetChild(currInputFieldIndex).GetChild(0).GetComponent<InputField>().ActivateInputField();
        }
    }
    public void GetInputIndex()
    {
        // Takes the sibling index of the selected field's parent row, so Tab continues from
        // wherever the user clicked; this needs a selected object.
        currInputFieldIndex = EventSystem.current.currentSelectedGameObject.transform.parent.GetSiblingIndex();
    }

    public void Confirmation()
    {
        buyScript.BuyShopProduct();
        // Turning off enabled blocks clicks until ConnectionToast turns it back on. That happens
        // about three seconds later: two seconds held plus a roughly one-second fade.
        confirmationBtn.GetComponent<Button>().enabled = false;
        StartCoroutine(ConnectionToast());
    }

    IEnumerator ConnectionToast()
    {
        Image connectionToastImage = connectionToast.GetComponent<Image>();
        Text connectiontoastText = connectionToast.GetChild(0).GetComponent<Text>();

        connectionToastImage.color = Color.white;
        connectiontoastText.color = Color.white;

        yield return new WaitForSeconds(2f);

        float alpha = 1f;
        while(alpha >= 0f)
        {
            connectionToastImage.color = new Color(1,1,1,alpha);
            connectiontoastText.color = new Color(1,1,1,alpha);
            alpha -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
            connectionToastImage.color = new Color(1,1,1,0);
            connectiontoastText.color = new Color(1,1,1,0);
            confirmationBtn.GetComponent<Button>().enabled = true;
    }

    public void Cancel()
    {
        if(GameplayUIManager.instance)
        {
            GameplayUIManager.instance.InfoPanel(false);
        }
    }

    void ValueEditends()
    {
        bool isEmpty = true;

        for(int i = 0; i < infoFormPanel.childCount; i++)
        {
            if(infoFormPanel.GetChild(i).GetChild(0).GetChild(1).GetComponent<Text>().isActiveAndEnabled)
            {
                isEmpty = false;
                break;
            }
        }

        if(isEmpty && isEmailCorrect && !nameValidatorToast.gameObject.activeInHierarchy)
        {
            confirmationBtn.GetComponent<Button>().interactable = true;
            confirmationBtn.GetChild(0).GetComponent<Text>().color = Color.white;
        }

        else
        {
            confirmationBtn.GetComponent<Button>().interactable = false;
            confirmationBtn.GetChild(0).GetComponent<Text>().color = new Color(1,1,1,0.5f);
        }
    }

    public void EmailValidator (Text email)
    {
        // Row 1 is treated as the email row, and validation runs only when that row's second-child
        // Text is not active.
        if(!infoFormPanel.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().isActiveAndEnabled)
        {
            if(!IsValidEmail(email.text))
            {
                isEmailCorrect = false;
                StartCoroutine(ToastMsg());
            }
            else
            {
                isEmailCorrect = true;
            }
        }
        else
        {
            return;
        }
    }

    IEnumerator ToastMsg()
    {
        Image toastImage = validatorToast.GetComponent<Image>();
        Text toastText = validatorToast.GetChild(0).GetComponent<Text>();

        toastImage.color = Color.white;
        toastText.color = Color.white;

        // Held for half a second before a roughly one-second fade.
        yield return new WaitForSeconds(0.5f);

        float alpha = 1f;
        while(alpha >= 0f)
        {
            toastImage.color = new Color(1,1,1,alpha);
            toastText.color = new Color(1,1,1,alpha);
            alpha -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
            toastImage.color = new Color(1,1,1,0);
            toastText.color = new Color(1,1,1,0);
        
    }

    private bool IsValidEmail(string email)
    {
        try {
            var addr = new System.Net.Mail.MailAddress(email);
           return addr.Address == email;
        }
        catch {
            return false;
        }
    }

}
