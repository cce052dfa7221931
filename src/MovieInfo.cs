/*
 * Asset describing one movie: its poster, price, URL and time slots, with getters for the first
 * three.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "MovieInfo", menuName = "ScriptableObjects/MovieInfo", order = 6)]
public class MovieInfo : ScriptableObject
{
    public Sprite moviePoster;
    public float moviePrice;
    public string movieURL;
    public MovieTimeSlot[] timeSlots;


    public string GetMovieURL()
    {
        return movieURL;
    }

    public float GetMoviePrice()
    {
        return moviePrice;
    }

    public Sprite GetMoviePoster()
    {
        return moviePoster;
    }
}
