/*
 * Holds purchase parameters as caller-supplied strings plus an integer currency code, for
 * single-token purchases (buy1155Data) and multi-asset shop purchases (buyShopData). BuyShop keeps
 * one buyShopData for its lifetime: SetData overwrites its fields in place, and GetData returns
 * that same reference.
 */
using UnityEngine;

public class buy1155Data
{
    public string tokenId;
    public string owner;
    public string creator;
    public string quantity;
    public string totalQuantity;
    public string nft;
    public string signature;
    public string amount;
    public string percent;
    public string royalty;


    public string encodeKey;
    public string nonce;
    public string erc20token;


    /// <summary>
    /// Stays 0 with the parameterless constructor; only the full constructor sets it.
    /// </summary>
    public int currency;
    public buy1155Data()
    {

    }

    /// <summary>
    /// Takes the nonce before the encode key, the reverse of the field order, so positional callers
    /// must follow this signature.
    /// </summary>
    public buy1155Data(string _tokenId,string _owner,string _creator,string _quantity,string _totalQuantity,string _nft,string _signature,string _amount,string _percent,string _royalty,string _nonce,string _encodeKey,string _erc20token)
    {
        tokenId = _tokenId;
        owner = _owner;
        creator = _creator;
        quantity = _quantity;
        totalQuantity = _totalQuantity;
        nft = _nft;
        signature = _signature;
        amount = _amount;
        percent = _percent;
        royalty = _royalty;
        encodeKey = _encodeKey;
        nonce = _nonce;
        erc20token = _erc20token;

        // Always set to 2 here, because this constructor takes no currency parameter.
        currency = 2;

    }
   
}

public class BuyShop 
{
    /// <summary>
    /// Created once and never replaced, so a reference returned by GetData shows every later
    /// SetData write.
    /// </summary>
    public buyShopData data = new buyShopData();

    public buyShopData GetData()
    {
        return data;
    }

    public void SetData(ShopAsset[] _shopAssets, string _contract, string _signature, string _amount, string _encodeKey,string _nonce,string _erc20token,int _currency)
    {
        // Stores the array reference rather than a copy, so later changes to the caller's array
        // show through.
        data._assetsData = _shopAssets;
        data.nft = _contract;
        data.signature = _signature;
        data.amount = _amount;
        data.encodeKey = _encodeKey;
        data.nonce = _nonce;
        data.erc20token = _erc20token;
        data.currency = _currency;
    }
}

public class buyShopData
{
   public ShopAsset[] _assetsData;
   public string nft;
   public string signature;
   public string amount;
   public string encodeKey;
   public string nonce;
   public string erc20token;
   /// <summary>
   /// The initializer gives 2 even through the empty constructor.
   /// </summary>
   public int  currency = 2;

    public buyShopData()
    {
        
    }

    public buyShopData(
    ShopAsset[] _shopAssets,
    string _contract,
    string _signature,
    string _amount,
    string _encodeKey,
    string _nonce,
    string _erc20token, 
    int _currency)
    {
        _assetsData = _shopAssets;
        nft = _contract;
        signature = _signature;
        amount = _amount;
        encodeKey = _encodeKey;
        nonce = _nonce;
        erc20token = _erc20token;
        currency = _currency;

    }
}
