/*
 * Login screen helper reached through a static `instance`. It focuses the username field, enables
 * the client button only for non-blank names, and shows error text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoginMenuUI : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField] internal InputField usernameInput = null;
    [SerializeField] internal Button clientButton = null;
    [SerializeField] internal Text errorText = null;

    public static LoginMenuUI instance;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        StartCoroutine(SelectInputField());
    }
    IEnumerator SelectInputField()
    {
        // Waiting until the end of the first frame lets the field become active after the UI has
        // finished its first update.
        yield return new WaitForEndOfFrame();
        usernameInput.ActivateInputField();
    }
    public void ToggleButtons(string username)
    {
        // A name of only whitespace keeps the client button disabled.
        clientButton.interactable = !string.IsNullOrWhiteSpace(username);
    }

    public void ShowErrorMessage(string msg)
    {
        errorText.text = msg;
        ShowErrorText(true);
    }
    public void ShowErrorText(bool val) => errorText.gameObject.SetActive(val);
}
