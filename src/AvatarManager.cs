/*
 * Fills a scrolling list with one button per avatar entry, downloads each entry's picture into its
 * button, and tracks which avatar is highlighted and which is chosen. SetAvatarImages starts
 * GetAllImages, which adds the buttons one at a time. Each button's highlight Image goes into
 * SelectedImages in data order, so a data index also indexes the highlights. A click only marks an
 * avatar; DoneBtnSelectedAvatar commits it to MyGlobalValues and PlayerProfile. When the menu flag
 * is set, the stored index is reapplied instead of the one matched from the profile.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class AvatarManager : MonoBehaviour
{
    public static AvatarManager instance;

    [Header("Avatar Data")]
    [SerializeField] AvatarsData avatarsData;

    [Header("UI References")]
    [SerializeField] GameObject AvatarPanel;
    [SerializeField] Button avatarBtnPrefab;
    [SerializeField] Transform content;
    [SerializeField] Datum selectedAvatarObj;
    [SerializeField] Sprite selectedAvatarTexture;
    [SerializeField] List<Button> instantiatedAvatars;
    [SerializeField] List<Image> SelectedImages;
    [SerializeField] List<Sprite> DownloadedImages;
    [SerializeField] List<GameObject> AvatarBtnList;

    int totalAvatarsCount;
    int dpIndex;

    private void Awake()
    {
        // The first instance is kept; later ones don't replace it.
        if (instance == null) instance = this;
    }

    public void ShowAvatarPanel(bool val)
    {
        AvatarPanel.SetActive(val);

        if(!val)
        {
            Debug.Log("Called from here");
            PlayerProfile.instance?.INIT_Profile();
            PlayerProfile.instance?.CreateProfile();
        }
    }
    public void SetAvatarImages(AvatarsData data)
    {
        Debug.Log("data received : " + data);
        avatarsData = data;
        StartCoroutine(GetAllImages());
    }

    IEnumerator GetAllImages()
    {
        // Entries are added 0.5 s apart after a 1 s wait, so with 4 avatars the loop ends about 3
        // s after the start.
        yield return new WaitForSeconds(1f);
        totalAvatarsCount = avatarsData.data.Count;

        foreach (Datum data in avatarsData.data)
        {
            AddAvatarToUI(data);
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForEndOfFrame();

        if (MyGlobalValues.isCommingFromMenu)
        {
                SetSelected(MyGlobalValues.selectedDpIndex);
        }
    }

    private void AddAvatarToUI(Datum datum)
    {

        Button btn = Instantiate(avatarBtnPrefab);
        btn.transform.SetParent(content);
        btn.transform.localScale = new Vector3(1, 1, 1);
        btn.transform.localPosition = new Vector3(0, 0, 0);
        // Overwritten for each entry, so until a choice is made, selectedAvatarObj holds the last
        // entry added.
        selectedAvatarObj = datum;
        dpIndex = AvatarBtnList.Count;
        // The lambda captures this entry's id, so each button selects its own avatar.
        btn.onClick.AddListener(() => { SelectAvatar(datum._id); });
        AddSelectedImages(btn);
        DownloadedImages.Add(null);
        AvatarBtnList.Add(btn.gameObject);
        StartCoroutine(DownloadImage(datum, btn));
    }


    public void DestroyAvatarBtn()
    {
        SetSelected(MyGlobalValues.selectedDpIndex);
    }

    IEnumerator DownloadImage(Datum datum, Button instantiatedBtn)
    {
        Debug.Log("Fetching image : " + datum.avatarLocal);
        UnityWebRequest www = UnityWebRequest.Get(datum.avatarLocal);
        DownloadHandlerTexture textD = new DownloadHandlerTexture();
        www.downloadHandler = textD;
        yield return www.SendWebRequest();

        while (!www.isDone) { yield return www; }

        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("Error in Downloading image::" + www.error);
        }
        else
        {
            Debug.Log("Successfully downloaded texture : " + textD.text);

            instantiatedBtn.transform.GetChild(0).GetComponent<Image>().sprite = DownloadedImages[instantiatedAvatars.IndexOf(instantiatedBtn)] = GetPicture(textD.texture);

            // When the downloaded URL matches the profile's current avatar, that entry is
            // highlighted after SetDpIcon's delay.
            if (datum.avatarLocal == PlayerProfile.instance?.GetPlayerData().player.avatar)
            {
                Debug.Log("Selected Avatar ID:  " + datum._id);

                StartCoroutine(SetDpIcon(datum._id));
                PlayerProfile.instance?.INIT_Profile();
            }
        }
        www.Dispose();
    }

    private Sprite GetPicture(Texture2D texture)
    {
        // Takes a fixed 150-by-150 region from the lower-left corner of the texture, pivoted at
        // its centre at 100 pixels per unit.
        return Sprite.Create(texture, new Rect(0, 0, 150, 150), new Vector2(.5f, .5f), 100.0f);
    }

    void AddSelectedImages(Button button)
    {
        instantiatedAvatars.Add(button);
        // Child 1 of the button is the highlight image shown for the selected avatar.
        SelectedImages.Add(button.transform.GetChild(1)?.GetComponent<Image>());
    }


    public void SetSelected(int index)
    {
        for (int i = 0; i < SelectedImages.Count; i++)
        {
            SelectedImages[i]?.gameObject.SetActive(false);
        }
        // index must lie within SelectedImages, which holds one entry per button created.
        SelectedImages[index]?.gameObject.SetActive(true);
    }

    /// <summary>
    /// Finds the entry by id, highlights it and stores its index in dpIndex; nothing is saved until
    /// DoneBtnSelectedAvatar runs.
    /// </summary>
    void SelectAvatar(string _id)
    {
        Debug.Log("Avatar Selected : " + avatarsData.data.Count);
        for (int i = 0; i < avatarsData.data.Count; i++)
        {

            if (_id == avatarsData.data[i]._id)
            {
                selectedAvatarObj = avatarsData.data[i];
                selectedAvatarTexture = DownloadedImages[i];
                Debug.Log("Avatar Selected : " + selectedAvatarObj._id);
                dpIndex = i;
                SetSelected(i);
            }
            Debug.Log("Vavat ID::" + i);
        }
    }



    public IEnumerator SetDpIcon(string _id)
    {
        yield return new WaitForSeconds(0.75f);

        for (int i = 0; i < avatarsData.data.Count; i++)
        {
            if (_id == avatarsData.data[i]._id)
            {
                selectedAvatarObj = avatarsData.data[i];
                selectedAvatarTexture = DownloadedImages[i];
                dpIndex = i;
                // When coming from the menu, the stored index is kept, so the earlier choice stays
                // highlighted.
                if (!MyGlobalValues.isCommingFromMenu)
                {
                    MyGlobalValues.selectedDpIndex = i;
                }
                SetSelected(MyGlobalValues.selectedDpIndex);
            }

            yield return new WaitForEndOfFrame();
        }
    }
    public void SelectImage(int id)
    {
        SetSelected(id);
    }
    public void DoneBtnSelectedAvatar()
    {
        MyGlobalValues.selectedDpIndex = dpIndex;
        MyGlobalValues.isCommingFromMenu = false;
        PlayerProfile.instance?.SetPlayerAvatar(selectedAvatarObj.avatarLocal);
        PlayerProfile.instance?.INIT_Profile();
        MainMenuUIManager.instance.ShowWaitText();
    }

    public Sprite GetSelectedAvatarSprite()
    {
        if (selectedAvatarTexture != null)
        {
            return selectedAvatarTexture;
        }
        return null;
    }

    public Datum GetSelectedAvatar()
    {
        // When avatarLocal is empty, falls back to the first entry, so avatarsData.data must not
        // be empty.
        if(selectedAvatarObj.avatarLocal == "")
        {
            selectedAvatarObj = avatarsData.data[0];
        }
        return selectedAvatarObj;
    }
}
