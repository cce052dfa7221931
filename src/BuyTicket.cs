/*
 * Collects one ticket purchase into a single buyTicketData owned by BuyTicket. SetData writes
 * every field of that instance in place, and GetData returns the same reference, so a result
 * fetched earlier changes with later SetData calls.
 */
using UnityEngine;

public class BuyTicket
{
    public buyTicketData data = new buyTicketData();

    public buyTicketData GetData()
    {
        return data;
    }

    public void SetData(string _tokenId, string _owner, string creator, string quantity, string totalQuantity, string _nft, string _signature, string _amount, string percent, string royality,string _encodeKey,string _nonce, string _erc20token, int currency)
    {
        data.tokenId = _tokenId;
        data.owner = _owner;
        data.creator = creator;
        data.quantity = quantity;
        data.totalQuantity = totalQuantity;
        data.nft = _nft;
        data.signature = _signature;
        data.amount = _amount;
        data.percent = percent;
        // The parameter spelled royality fills the royalty field.
        data.royalty = royality;
        data.encodeKey = _encodeKey;
        data.nonce = _nonce;
        data.erc20token = _erc20token;
        data.currency = currency;
    }
}

public class buyTicketData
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
    /// Has no initializer, so it reads 0 until SetData runs, unlike buyShopData, which defaults to
    /// 2.
    /// </summary>
    public int currency;


    public buyTicketData()
    {

    }
}
