/*
 * On start, resets the shared chat holder to unit scale and makes the chat button clickable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChatActivity : MonoBehaviour
{
    private void Start()
    {
        ChatMenuUI.instance.ChatHolder.transform.localScale = Vector3.one;
        ChatMenuUI.instance.chatBtnObj.GetComponent<Button>().interactable = true;
    }
}
