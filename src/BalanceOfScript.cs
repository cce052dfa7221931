using UnityEngine;
using UnityEngine.UI;
public class BalanceOfScript : MonoBehaviour
{
    //Public variables

    //Name of the chain (Mumbai, Ethereum, etc.)
    public string chain = "ethereum";
    //Name of the network (Testnet, Mainnet, etc.)
    public string network = "goerli";
    //Smart contract address
    public string contract = "0x2c1867bc3026178a47a677513746dcc6822a137a";
    //Token ID to check balance off
    public string tokenId = "0x01559ae4021aee70424836ca173b6a4e647287d15cee8ac42d8c2d8d128927e5";


    public Text textObj;

    public ImportNFTTextureExample ImportNFTTexture;

    #region Private variables
    //Balance of the specified token ID
    private System.Numerics.BigInteger balanceOf;
    #endregion

    //Start Called before the first frame update
    private async void Start()
    {
        textObj.text = "";
       string account = GameConfiguration.GetStringValue(GameConfiguration.PlayerAccountKey);



        //Obtain balance of funds from the specified ERC1155 smart contract
         balanceOf = await ERC1155.BalanceOf(chain,
            network,
            contract, account,
            tokenId, "");


        //Print last operation in the console
        print(balanceOf);

        //Show balance in the user interface
        ShowBalnce();
    }


    void ShowBalnce()
    {
        //Check object
        if (textObj)
        {
            //Change text
            textObj.text = "Balance of : " + balanceOf.ToString();
        }
    }
}
