/*
 * Shows one film poster as a button and passes that film to the purchase and cinema screens when
 * it is clicked, highlighting it among its siblings. SetMovieData stores the film and downloads
 * its poster. The button stays disabled, with no click handler, until the sprite is in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

public class SelectedMovieInfo : MonoBehaviour
{
    [SerializeField]
    private SelectedMovie currMovie;

    Button button;

    private void OnEnable()
    {
        // Clears handlers and disables the button on every enable, so a reused button can't be
        // clicked before its new poster arrives.
        button = GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.interactable = false;
    }

    public void SetMovieData(SelectedMovie _mov)
    {
        currMovie = _mov;
        StartCoroutine(DownloadImage(_mov.posterLocal));

    }

    [System.Obsolete]
    IEnumerator DownloadImage(string MediaUrl)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            // On a network or HTTP error, the download starts again with the same URL.
            StartCoroutine(DownloadImage(MediaUrl));
        }


        else
        {
            yield return new WaitForEndOfFrame();

            Texture2D DownloadedTexture = ((DownloadHandlerTexture)request.downloadHandler).texture;

            Sprite tempIcon = Sprite.Create(DownloadedTexture, new Rect(0.0f, 0.0f, DownloadedTexture.width, DownloadedTexture.height), new Vector2(0.5f, 0.5f));

            StartCoroutine(SetIcon(tempIcon));
        }
        request.Dispose();
    }

    IEnumerator SetIcon(Sprite icon)
    {
        yield return new WaitForEndOfFrame();
        button.image.sprite = icon;
        button.onClick.AddListener(SelectedMovie);
        button.interactable = true;
    }

    public void SelectedMovie()
    {
        // Works from the clicked object's parent: every sibling is dimmed to 70% alpha and shrunk
        // to 0.95 scale, then this one is restored to full alpha and scaled to 1.05.
        Transform parentT = EventSystem.current.currentSelectedGameObject.transform.parent;
        for (int i = 0; i < parentT.childCount; i++)
        {
            parentT.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 0.7f);
            parentT.GetChild(i).localScale = Vector3.one * 0.95f;
        }
        button.image.color = new Color(1, 1, 1, 1f);
        transform.localScale = Vector3.one * 1.05f;

        // Child 3 of the ancestor three levels above the list is the button that is enabled, with
        // white text, once a film is picked.
        Transform wraper = parentT.parent.parent.parent.GetChild(3);

        wraper.GetComponent<Button>().interactable = true;

        wraper.GetChild(0).GetComponent<Text>().color = Color.white;

        PurchasedMoviesScreen.instance?.SetSelectedMovie(currMovie);
        CinemaManager.instance?.SetSelectedMovie(currMovie);
    }
}
