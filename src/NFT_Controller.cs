/*
 * Shows one NFT's image on a picture frame. SetNFT stores the record and calls INIT, which starts
 * a coroutine to download the record's image URL as a texture. When the download finishes, the
 * texture goes onto the frame's material and a sprite of the same texture is kept for UI. GetNFT,
 * GetPictureRenderer and GetNFTSprite hand these back to callers, and the sprite stays at its
 * serialized value until a download completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class NFT_Controller : MonoBehaviour
{
    [SerializeField]
    MeshRenderer pictureObject;

    [SerializeField]
    Nft nftData;

    [SerializeField]
    Sprite nftSpriteForUI;

    public void INIT()
    {
        StartCoroutine(DownloadImage(nftData.image));
    }


    public Nft GetNFT()
    {
        return nftData;
    }

    public void SetNFT(Nft nft)
    {
        nftData = nft;
        INIT();
    }

    public MeshRenderer GetPictureRenderer()
    {
        return pictureObject;
    }


    public void SetTexture(Texture2D texture)
    {
        // Setting mainTexture through .material changes this renderer's own material instance, so
        // other frames sharing the material keep their textures.
        pictureObject.material.mainTexture = texture;
    }

    public Sprite GetNFTSprite()
    {
        return nftSpriteForUI;
    }

    public void SetNFTSprite(Sprite sprite)
    {
        nftSpriteForUI = sprite;
    }

    IEnumerator DownloadImage(string MediaUrl)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);
        yield return request.SendWebRequest();

        // Any result other than Success takes the logging branch, and then the frame's texture and
        // sprite are left as they were.
        if (request.result != UnityWebRequest.Result.Success)
            Debug.Log(request.error);
        else
        {
            Debug.Log("Fetched Image : " + MediaUrl);
            Texture2D _texture = ((DownloadHandlerTexture)request.downloadHandler).texture;
            SetTexture(_texture);
            Sprite _sprite = SpriteFromTexture2D(_texture);
            SetNFTSprite(_sprite);
        }
        request.Dispose();
    }

    Sprite SpriteFromTexture2D(Texture2D texture)
    {
        // The sprite covers the whole texture, pivots at its centre and uses 100 pixels per world
        // unit, so a 500×500 image becomes 5×5 units.
        return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);
    }
}
