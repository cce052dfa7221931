/*
 * Drives one individual chat window, whose title text holds the other client's name. Sending
 * passes the input field and that name to `ChatMenuUI`, then reloads that name's history so the
 * window refreshes. The submit button is enabled only for non-blank input, and the Close button is
 * wired to `ChatMenuUI` in `Start` and unhooked on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CustomizeChatBoxManager : Mirror.NetworkBehaviour
{
    public Button Close_Btn;
    public Button Submit_Btn;
    public Text TitleofClient;
    public GameObject ContentofChat;
    [SerializeField] private InputField chatMessage;
    [SerializeField] private ScrollRect scrollRect;

    private void Awake()
    {
    }
    private void OnEnable()
    {
        Invoke("ResetPosition", .1f); // Required for Mousewheel to work first time
    }
    public void Clear()
    {
        chatMessage.gameObject.SetActive(false);
        chatMessage.text = "";
        // `RemoveAllListeners` drops only listeners added from code, not those set in the
        // Inspector.
        Submit_Btn.onClick.RemoveAllListeners();
    }
    public void ResetPosition()
    {
        ContentofChat.GetComponent<VerticalLayoutGroup>().reverseArrangement = true;
        // The content's children are laid out in reverse order, and the scroll position is pushed
        // below the bottom end of the 0–1 range.
        scrollRect.verticalNormalizedPosition = -0.5f;
    }
    // Login or Send button pop back ready to type
    public void ActivateNewChat()
    {
        chatMessage.ActivateInputField();
    }
    public void Client_Name_Setting(string Name)
    {
        TitleofClient.text = Name;
    }
    public void ToggleButton(string input)
    {
        // An empty input, or one that is only spaces or tabs, leaves the button disabled.
        Submit_Btn.interactable = !string.IsNullOrWhiteSpace(input);
    }
    public void OnEndEdit(string input)
    {
        // If Enter or Return key are pressed sending message...
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("Submit"))
        {
            SendMessage_Individually();
        }
    }
    public void SendMessage_Individually()
    {
        Debug.Log("Clicking On SendMessage Individual");
        ChatMenuUI.instance?.SendMessage_Individually(chatMessage, TitleofClient.text);
        // History is requested by the same title name right after sending, so the new message
        // shows up.
        ChatMenuUI.instance?.GetIndividual_ChatHistory(TitleofClient.text);
    }
    private void Start()
    {
        // This needs `ChatMenuUI.instance` to already exist; unlike the send path, it has no null
        // check.
        Close_Btn.onClick.AddListener(ChatMenuUI.instance.ClosetheInstantiatedChatBox);
    }
    private void OnDestroy()
    {
        Close_Btn.onClick.RemoveAllListeners();
    }
}
