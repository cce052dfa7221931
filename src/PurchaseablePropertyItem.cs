/*
 * Shows a property's banner: a sold shop gets its banner image downloaded and its name displayed,
 * and an unsold one gets a fixed texture. PropertyManager supplies the data and banner. UpdateShop
 * then stores the shop record in both this item and its PropertyDataClass before refreshing the
 * banner. Both download methods end in SetTexture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Threading.Tasks;
using TMPro;


public class PurchaseablePropertyItem : MonoBehaviour
{
    public PropertyDataClass propertyData;
    [SerializeField] private string shopName;
    [SerializeField] private Shop shop;
    public MeshRenderer propertyBanner;
    public Texture unPurchasedTexture;
    public Texture PurchasedTexture;
    public bool test;

    void Start()
    {

        // Taken from the GameObject name at Start.
        shopName = gameObject.name;
    }

    public void UpdateShop(Shop _shop) 
    { 
        shop = _shop;
        propertyData.shop = _shop;
        InitProperty(); 
    }
    public void InitProperty()
    {
        CheckForPurchased();
    }

    public string GetShopName() { return shopName; }

    public void CheckForPurchased()
    {
        if (shop.isSold)
        {
            // Uses the shop's bannerLocal URL; a failed download leaves the previous texture in
            // place.
            StartCoroutine(DownloadImage(shop.bannerLocal));
        }
        else
        {
            propertyBanner.material.mainTexture = unPurchasedTexture;
        }
    }

    public Shop GetShop() { return shop; }

    public async void GetImage(string MediaUrl)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);

        if (request.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.Log(request.error);
        }
        else
        {
            Debug.Log("Fetched Image : " + MediaUrl);
        }

        var operation = request.SendWebRequest();
        // Polls once per frame with Task.Yield until the request finishes. The cast to
        // DownloadHandlerTexture sits inside try, so a failure is logged instead of thrown, and
        // the request is disposed in both cases.
        while (!operation.isDone )
        {
            await Task.Yield();
        }
        try
        {
            Texture2D myTexture = ((DownloadHandlerTexture)request.downloadHandler).texture;
            SetTexture(myTexture);
        }
        catch (System.Exception err)
        {
            Debug.LogError(string.Format("{0} Could not parse response {1}", this, err.Message));
        }
        request.Dispose();
    }

    IEnumerator DownloadImage(string MediaUrl)
    {
        Debug.Log("Fetching image : " + MediaUrl);
        UnityWebRequest www =  UnityWebRequest.Get(MediaUrl);
        // A DownloadHandlerTexture turns the response body into a Texture2D, which is read from
        // textD.texture on success.
        DownloadHandlerTexture textD = new DownloadHandlerTexture();
        www.downloadHandler = textD;
        yield return www.SendWebRequest();
        while(!www.isDone)
        {
            yield return www;
        }
        // Only a Success result applies the texture; any error is logged and the banner stays as
        // it was.
        if(www.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError("Error in Downloading image::" + www.error);
        }
        else
        {
            Debug.Log("Successfully downloaded texture : " + textD.text);
            SetTexture(textD.texture);
        }
        www.Dispose();
    }

    void SetTexture(Texture2D texture)
    {
        if (texture)
        {
            // Renderer.material gives this renderer its own material copy, so only this banner
            // changes. The banner's first child holds the TextMeshPro that shows the shop name.
            propertyBanner.material.mainTexture = texture;
            propertyBanner.transform.GetChild(0).GetComponent<TextMeshPro>().text = shop.name;
            propertyBanner.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
