/*
 * Keeps one shared manager that collects every NFT_Controller in the scene at Start, then hands
 * NFT records to those frames in list order: record i goes to frame i. Records beyond the frame
 * count are dropped. In the scene at build index 4 all frames are set in one pass; in other scenes
 * a coroutine sets one frame per rendered frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NFTsManager : MonoBehaviour
{
    public static NFTsManager instance;

    [Space(5)]
    [Header("NFT FRAMES References Runtime")]
    public List<NFT_Controller> nfts;            // For NFTs in game scene

    private void Awake()
    {
        // Only the first instance is kept as instance, and a later copy stays active without
        // replacing it.
        if(instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        GetAllNFTFrames();
    }

    public void GetAllNFTFrames()
    {
        // Appends without clearing, so a second call adds every frame again; FindObjectsOfType
        // returns only active objects, in no set order.
        NFT_Controller[] frames = FindObjectsOfType<NFT_Controller>();

        for (int i = 0; i < frames.Length; i++)
        {
            nfts.Add(frames[i]);
        }
    }

    public void AssignNFTS(NftsData _data)
    {
        int maximum;

        // maximum is the smaller of the two counts, e.g. 7 records and 5 frames gives 5.
        if (_data.nfts.Count > nfts.Count)
        {
            maximum = nfts.Count;
        }
        else
        {
            maximum = _data.nfts.Count;
        }

        // Setting Frames to same number as they are places in editor 
        if (SceneManager.GetActiveScene().buildIndex == 4)
        {
                for (int i = 0; i < maximum; i++)
                {
                    nfts[i].SetNFT(_data.nfts[i]);
                }
        }

        else
        {
            StartCoroutine(SetShopFrames(maximum, _data));
            
        }
    }

    IEnumerator SetShopFrames(int limit, NftsData _data)
    {
        // Runs over every record rather than up to limit, and the i < nfts.Count check keeps the
        // index in range. It yields at the end of every frame, even for records that set no frame.
        for (int i = 0; i < _data.nfts.Count; i++)
        {
              if (i < nfts.Count)
                {
                    nfts[i].SetNFT(_data.nfts[i]);
                }
            yield return new WaitForEndOfFrame();
        }
    }
}
