/*
 * Shows the player account string, read from GameConfiguration under PlayerAccountKey, in a UI
 * text when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAccount : MonoBehaviour
{
    public Text playerAccountText;

    void Start()
    {
        string playerAccount = GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey);
        playerAccountText.text = playerAccount;
    }
}
