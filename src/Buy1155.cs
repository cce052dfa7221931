/*
 * Fills the single buy1155Data held in the data field from thirteen string arguments and hands it
 * out through GetData. SetData also sets currency to 2, whatever the arguments are.
 */
using UnityEngine;

public class Buy1155 
{
     public buy1155Data data = new buy1155Data();

     public buy1155Data GetData(){
     return data;
   }
        
    public void SetData( string _tokenId, string _owner, string _creator, string _quantity, string _totalQuantity, string _nft,string _signature, 
    string _amount, string _percent, string _royalty, string _encodeKey, string _nonce, string _erc20token)
    {
        data.tokenId= _tokenId;
        data.owner= _owner;
        data.creator= _creator;
        data.quantity= _quantity;
        data.totalQuantity= _totalQuantity;
        data.nft= _nft;
        data.signature= _signature;
        data.amount= _amount;
        data.percent= _percent;
        data.royalty= _royalty;
        data.encodeKey= _encodeKey;
        data.nonce= _nonce;
        data.erc20token= _erc20token;
        // currency is the only field not taken from an argument, so every SetData call leaves it
        // at 2.
        data.currency= 2;
    }
}
