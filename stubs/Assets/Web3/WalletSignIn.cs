// Stand-in for the wallet sign-in of the WebLogin scene (a sign-in service, not rebuilt): it stores
// the account address that the host was given under the "Account" key, as the wallet scene does
// once the player has signed in.
using UnityEngine;

public class WalletSignIn : MonoBehaviour
{
    public string account = "";

    void Awake()
    {
        PlayerPrefs.SetString("Account", account);
        PlayerPrefs.Save();
    }
}
