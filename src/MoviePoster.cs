/*
 * Puts the poster texture from movieInfo on this object's mesh material at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoviePoster : MonoBehaviour
{
    public MovieInfo movieInfo;

    public Material material;

    private void Start()
    {
        // Renderer.material gives this renderer its own material copy, so other objects are
        // untouched.
        material = GetComponent<MeshRenderer>().material;
        material.mainTexture = movieInfo.GetMoviePoster().texture;
    }


    public MovieInfo GetMovieInfo()  
    {
        return movieInfo;
    }
}
