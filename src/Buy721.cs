/*
 * Buy721 fills and returns a buy721Data record of twelve strings plus an int currency. Both
 * SetData and the record's own full constructor set currency to 2, which no argument can change.
 */
using UnityEngine;

public class Buy721 
{
   public buy721Data data = new buy721Data();

   public buy721Data GetData(){
    return data;
    }

    public void SetData(string _metadata,string _tokenId, string _owner, string _creator, string _nft,string _signature, 
    string _amount, string _percent, string _royalty, string _encodeKey, string _nonce, string _erc20token)
    {
        data.metadata= _metadata;
        data.tokenId= _tokenId;
        data.owner= _owner;
        data.creator= _creator;
        data.nft= _nft;
        data.signature= _signature;
        data.amount= _amount;
        data.percent= _percent;
        data.royalty= _royalty;
        data.encodeKey= _encodeKey;
        data.nonce= _nonce;
        data.erc20token= _erc20token;
        data.currency= 2;
    }
}

/// <summary>
/// Serializable lets Unity serialize the public fields, for example through JsonUtility or in the
/// Inspector.
/// </summary>
[System.Serializable]
public class buy721Data
{
    //metadata, tokenId, owner, creator and nft
    public string metadata;
    public string tokenId;
    public string owner;
    public string creator;
    public string nft;

    //signature
    public string signature;

   public string amount;   
   public string percent;
   public string royalty;
   public string encodeKey;
   public string nonce;

   public string erc20token;
   public int currency;

  /// <summary>
  /// Leaves every string null and currency 0. Buy721's field initializer uses this constructor, so
  /// currency reads 0 until SetData runs.
  /// </summary>
  public buy721Data(){

    }

    /// <summary>
    /// Performs the same assignments as Buy721.SetData, but at construction time.
    /// </summary>
    public buy721Data(string _metadata,string _tokenId, string _owner, string _creator, string _nft,string _signature, 
    string _amount, string _percent, string _royalty, string _encodeKey, string _nonce, string _erc20token)
    
    {
        metadata = _metadata;
        tokenId= _tokenId;
        owner= _owner;
        creator= _creator;
        nft= _nft;
        signature= _signature;
        amount= _amount;
        percent= _percent;
        royalty= _royalty;
        encodeKey= _encodeKey;
        nonce= _nonce;
        erc20token= _erc20token;
        currency= 2;
    }
}
