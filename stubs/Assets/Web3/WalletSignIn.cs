// Stand-in for the wallet sign-in of the WebLogin scene (a sign-in service, not rebuilt): it stores
// the account address that the host was given under the "Account" key, as the wallet scene does
// once the player has signed in (which takes the player a moment), then shows what follows the sign-in.
using System.Collections;
using UnityEngine;

public class WalletSignIn : MonoBehaviour
{
    public string account = "";
    public float signingSeconds = 1f;
    public GameObject signedIn;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(signingSeconds);
        PlayerPrefs.SetString("Account", account);
        PlayerPrefs.Save();
        if (signedIn) signedIn.SetActive(true);
    }
}
