/*
 * Plain serializable data shapes for key/value request entries, shop listings, shop assets and NFT
 * records, with no behaviour of their own. Each class is marked [System.Serializable] and uses
 * public fields, which is the form JsonUtility reads and writes, so field names must match the
 * JSON keys exactly. The wrapper classes ShopsData, NftShop and NftsData each pair a success flag
 * and a message with a list of their item type.
 */
using System.Collections.Generic;
using UnityEngine;







/// <summary>
/// One key/value pair; HeaderRequestData and FormRequestData have the same two fields but are kept
/// as separate types.
/// </summary>
[System.Serializable]
public class HeaderRequestData
{
    public string key;
    public string value;
}
[System.Serializable]
public class FormRequestData
{
    public string key;
    public string value;
}




[System.Serializable]
public class ShopsData
{
    public bool success;
    public string message;
    public List<Shop> shops;
}

/// <summary>
/// Price, chain id and contract addresses are all strings here, and the fields ending in Local sit
/// beside the banner and logo values.
/// </summary>
[System.Serializable]
public class Shop
{
    public string _id;
    public string price;
    public bool isSold;
    public string name;
    public string blockChain;
    public string logo;
    public string banner;
    public string metaData;
    public string owner;
    public List<DefaultAsset> defaultAssets;
    public string chainId;
    public string NFT1155Address;
    public string NFT721Address;
    public string marketplaceAddress;
    public string mutoTokenAddress;

    public string bannerLocal;
    public string logoLocal;
    public string blockChainName;
    public string chain;
    public string shopPlacementSaveItem;
}

/// <summary>
/// Pairs an asset type with an asset id as plain integers, so a DefaultAsset carries only ids, not
/// the asset data itself.
/// </summary>
[System.Serializable]
public class DefaultAsset
{
    public string _id;
    public int mAssetType;
    public int mAssetId;
}




[System.Serializable]
public class NftShop
{
    public bool success;
    public string message;
    public List<ShopAsset> shopAssets;
}

[System.Serializable]
public class ShopAsset
{
    public string metadata;
    public string resourceId;
    public int assetType;
}



[System.Serializable]
public class Attribute
{
    public string trait_type;
    public string value;
}



[System.Serializable]
public class ListingSchedule
{
    public string startDate;
    public string endDate;
    public string startTime;
    public string endTime;
}


/// <summary>
/// Here chainId and tokenId are integers, while Shop keeps chainId as a string, so values cannot be
/// copied between the two without conversion.
/// </summary>
[System.Serializable]
public class Nft
{
    public string _id;
    public int copies;
    public string serviceFeePercent;
    public List<Attribute> attributes;
    public bool createdByAdmin;
    public string name;
    public string description;
    public string royalty;
    public string address;
    public SellingConfig sellingConfig;
    public int chainId;
    public string metaData;
    public string currentPrice;
    public Owner owner;
    public NftDetail nftDetail;
    public string marketplaceAddress;
    public string mutoTokenAddress;
    public string ownerAddress;
    public string creatorAddress;
    public string image;
    public string blockChain;
    public string chain;
    public int tokenId;
    public string mintType;
}




[System.Serializable]
public class NftDetail
{
    public string _id;
    public int copies;
    public int sold;
    public int tokenStandard;
    public string ownerId;
    public string nftId;
    public string creatorId;
    public string collectionId;
    public string createdAt;
    public string updatedAt;
    public int __v;
}

[System.Serializable]
public class Owner
{
    public string _id;
    public int isVerify;
    public int adminVerified;
    public string username;
    public string address;
    public string email;
    public string signature;
    public string fullName;
    public string createdAt;
    public string updatedAt;
    public int __v;
}


/// <summary>
/// The amount stays a string, so numeric work needs parsing first; blockChain is an int here,
/// unlike the string blockChain on Shop and Nft.
/// </summary>
[System.Serializable]
public class Price
{
    public string currency;
    public string amount;
    public int blockChain;
}

[System.Serializable]
public class NftsData
{
    public bool success;
    public string message;
    public List<Nft> nfts;
}

[System.Serializable]
public class SellingConfig
{
    public Price price;
    public ListingSchedule listingSchedule;
    public string reserveFor;
    public int quantity;
}
