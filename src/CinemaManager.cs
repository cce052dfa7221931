/*
 * Holds the movie list and downloads each poster in turn, making a sprite from each and placing
 * the first four textures on the large and small poster screens. GetData starts the chain at the
 * current counter, and each finished download starts the next. This makes posters arrive in list
 * order. Other scripts read the singleton for sprites and write the chosen index into it.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CinemaManager : MonoBehaviour
{
    public static CinemaManager instance;

    public AllMovies allMoviesData;
    public List<Sprite> moviesPosterList;
    [SerializeField]
    Transform moviePosterParent;//the parent having all movies poster images
    [SerializeField]
    Transform movieSmallPosterParent;//the parent having all movies smaller poster images
    /// <summary>
    /// Counts the posters downloaded so far. It is both the index of the next movie to fetch and
    /// the child index of the next screen to fill.
    /// </summary>
    int totalMoviesPoster;
    [HideInInspector]
    public int selectedMovieIndex;

    [SerializeField]
    SelectedMovie selectedMovie;//The selected movie whose selected button is clicked....

    private void Start()
    {
        // Only the first instance becomes the singleton; later ones leave it unchanged.
        if (!instance)
        {
            instance = this;
        }
    }

    public void SetSelectedMovie(SelectedMovie _movie)
    {
        selectedMovie = _movie;
    }

    public SelectedMovie GetSelectedNovie()
    {
        return this.selectedMovie;
    }

    [Obsolete]
    public void GetData(AllMovies moviesData)
    {
        this.allMoviesData = moviesData;

        if (allMoviesData.movies.Count > 0)
        {
            string MediaUploadURLL = allMoviesData.movies[totalMoviesPoster].posterLocal;
            StartCoroutine(DownloadImage(MediaUploadURLL));
        }
    }

    [Obsolete]
    IEnumerator DownloadImage(string MediaUrl)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);
        yield return request.SendWebRequest();
        // On a network or HTTP error the movie gets no poster, and the counter advances to the next.
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log(request.error);
            moviesPosterList.Add(null);
        }
        else
        {
            yield return new WaitForEndOfFrame();
            Texture2D texture = ((DownloadHandlerTexture)request.downloadHandler).texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            moviesPosterList.Add(sprite);

            // Only children 0 to 3 of each poster parent get textures; later posters exist only as
            // sprites in the list.
            if(totalMoviesPoster < 4)
            {
                moviePosterParent.GetChild(totalMoviesPoster).GetComponent<MeshRenderer>().material.mainTexture = texture;
                movieSmallPosterParent.GetChild(totalMoviesPoster).GetComponent<MeshRenderer>().material.mainTexture = texture;
            }
        }
        request.Dispose();

        totalMoviesPoster++;

        if(totalMoviesPoster < allMoviesData.movies.Count)
        {
            string url = allMoviesData.movies[totalMoviesPoster].posterLocal;
            StartCoroutine(DownloadImage(url));
        }
    }
}
