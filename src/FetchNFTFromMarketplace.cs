using System;
using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.Networking;

public class FetchNFTFromMarketplace : MonoBehaviour
{
    public static FetchNFTFromMarketplace instance;

    [Header("API Form Data")]
    public string url = "https://marketplace.example/v1/nfts/list";
    public FormRequestData[] formRequestData;

    [Space, Header("NFT FRAMES References Runtime")]
    public List<NFT_Controller> nfts;

    [Space, Header("Received Data from API Runtime")]
    public NftsData data;

    private void Awake()
    {
        // Later instances leave the static reference unchanged and are not destroyed.
        if (instance == null)
        {
            instance = this;
        }
    }
    private void Start()
    {
        GetAllNFTFrames();
        StartCoroutine(Upload());
        
    }

    public void GetAllNFTFrames()
    {
       
        // Only active objects are found by default. Found frames are appended, so calling this
        // again adds duplicates to nfts.
        NFT_Controller[] frames = FindObjectsOfType<NFT_Controller>();

        for (int i = 0; i < frames.Length; i++)
        {
            nfts.Add(frames[i]);
        }

        // Names compare as text, so "Frame 10" sorts before "Frame 2"; this order decides which
        // reply entry each frame receives.
        nfts.Sort((p1, p2) => { return p1.name.CompareTo(p2.name);});
    }

    public WWWForm GetForm(WWWForm form)
    {
        foreach (FormRequestData data in formRequestData)
        {
            form.AddField(data.key, data.value);
        }

        return form;
    }
    IEnumerator Upload()
    {
        yield return new WaitForSeconds(0.1f);
        Debug.Log("Entered in upload");
        WWWForm form = new WWWForm();
        form = GetForm(form);

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);
            }
            else
            {
                data = JsonUtility.FromJson<NftsData>(www.downloadHandler.text);
                Debug.Log("Result nEW => : " + data.nfts.Count);
                AssignNFTS(data);
               
                Debug.Log("Form upload complete!");
                Debug.Log("Result nEW => : " + www.downloadHandler.text);
            }
        }
    }

    public void AssignNFTS(NftsData _data)
    {
        // maxCount is the smaller of the two counts: with 12 NFTs and 8 frames, the first 8 NFTs
        // are assigned and the rest are ignored.
        int maxCount = 0;

        if(_data.nfts.Count > nfts.Count)
        {
            maxCount = nfts.Count;
        }
        else
        {
            maxCount = _data.nfts.Count;
        }

        for (int i = 0; i < maxCount; i++)
        {
            nfts[i].SetNFT(_data.nfts[i]);

            // ShowSingleNFT reads the URL from the data field, not from _data, so _data must be
            // the same list, as it is when Upload calls this.
            ShowSingleNFT(i,nfts[i]);
        }
    }

    public void ShowNFTs(List<Nft> nftsData)
    {
        foreach (Nft n in nftsData)
        {
            string img = n.image;
            if (img.StartsWith("ipfs://"))
            {
                Debug.Log("enetered here");
                img = img.Replace("ipfs://", "https://ipfs.io/ipfs/");
                StartCoroutine(DownloadImage(img));
            }
            else
            {
                Debug.Log("enetered here 1");
                StartCoroutine(DownloadImage(img));
            }
        }
    }
    public void ShowSingleNFT(int _index , NFT_Controller nft_Controller)
    {
            string img2 = data.nfts[_index].image;

            if (img2.StartsWith("ipfs://"))
            {
                Debug.Log("enetered here");
                img2 = img2.Replace("ipfs://", "https://ipfs.io/ipfs/");
                StartCoroutine(DownloadImage(img2, nft_Controller));
            }
            else
            {
                Debug.Log("enetered here 1");
                StartCoroutine(DownloadImage(img2, nft_Controller));
            }
        
    }

    IEnumerator DownloadImage(string MediaUrl, NFT_Controller nft_Controller)
    {
        Debug.Log("Fetching image : " + MediaUrl);
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.Log(request.error);
        }
        else
        {
            Debug.Log("Fetched Image : " + MediaUrl);
            var loadedTexture = ((DownloadHandlerTexture)request.downloadHandler).texture;

            // The controller gets the raw texture here and a sprite made from it on the next step.
            nft_Controller.SetTexture(loadedTexture);

            Sprite loadedSprite = SpriteFromTexture2D(loadedTexture);

            nft_Controller.SetNFTSprite(loadedSprite);
        }
        // Disposed after either branch, since no using block wraps the request.
        request.Dispose();
    }
    IEnumerator DownloadImage(string MediaUrl)
    {
        Debug.Log("Fetching image : " + MediaUrl);
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError)
            Debug.Log(request.error);
        else
        {
            Debug.Log("Fetched Image : " + MediaUrl);
            var loadedTexture = ((DownloadHandlerTexture)request.downloadHandler).texture;

            Sprite loadedSprite = SpriteFromTexture2D(loadedTexture);
        }
        request.Dispose();
    }

    Sprite SpriteFromTexture2D(Texture2D texture)
    {
        // The sprite covers the whole texture with a centred pivot at 100 pixels per unit, so a
        // 512 by 512 texture spans 5.12 units.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
    }


}
