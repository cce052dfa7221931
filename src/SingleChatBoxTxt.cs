/*
 * Chat-list entry. Clicking it opens a chat box for `Btn_Name` through `ChatMenuUI`, loads that
 * name's history, and hides the notification image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleChatBoxTxt : MonoBehaviour
{
    public string Btn_Name;
    public Image notificationImage;

    public void CallForinstantiate()
    {
        ChatMenuUI.instance.InstantiateChatBox(Btn_Name);
        ChatMenuUI.instance.GetIndividual_ChatHistory(Btn_Name);

        ShowNotification(false);
    }

    public void ShowNotification(bool val) => notificationImage.gameObject.SetActive(val);
}
