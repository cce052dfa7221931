/*
 * Asset listing the movies; LoadData and SaveData go through GameConfiguration's property storage,
 * keyed by this asset's name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "MoviesData", menuName = "ScriptableObjects/MoviesData", order = 5)]
public class MoviesData : ScriptableObject
{
    public List<MovieInfo> moviesData;

    public void LoadData()
    {

        PropertyDataClass movieProperty = new PropertyDataClass();
        movieProperty =   GameConfiguration.LoadPropertyDetails(this.name);
    }

    public void SaveData()
    {

        PropertyDataClass dummyProperty = new PropertyDataClass();
        // Stores a freshly constructed PropertyDataClass under that name.
        GameConfiguration.SavePropertyDetails(dummyProperty, name);
    }

}
