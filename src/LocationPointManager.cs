/*
 * Maps named locations to trigger and spawner transforms and keeps the name of the last location
 * reached in PlayerPrefs under LocationKey, so a later session can read it back and find the
 * matching spawner.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class LocationPoints
{
    public string locationName;
    public Transform triggerPoint;
    public Transform spawnerPoint;
}

public class LocationPointManager : MonoBehaviour
{
    public List<LocationPoints> locationPoints;

    public static LocationPointManager instance;

    public bool IsLocationPointSet;
    private void Awake()
    {
        // Only the first manager to run Awake becomes instance; later ones are not destroyed.
        if (instance == false)
        {
            instance = this;
        }

        Debug.Log("Last Checkpoint Received => " + GameConfiguration.GetStringValue(GameConfiguration.LocationKey));
    }

    private void Start()
    {
        Debug.Log("Last Checkpoint Received => ");
        CaldemexManager.instance.CheckForLastCheckPoint();
    }
    public bool GetLocationTriggered()
    {
        return IsLocationPointSet;
    }

    public Transform GetlastCheckPoint()
    {
        for (int i = 0; i < locationPoints.Count; i++)
        {
            // Returns the spawner of the first entry whose locationName equals the stored name, or
            // null if none match.
            if (GameConfiguration.GetStringValue(GameConfiguration.LocationKey) == locationPoints[i].locationName)
            {
                return locationPoints[i].spawnerPoint;
            }
        }
        return null;
    }

    public void SetLastCheckPoint(Transform trigger)
    {
        for (int i = 0; i < locationPoints.Count; i++)
        {
            // Every entry with this trigger writes its name, so when two entries share a trigger
            // the later entry's name is the one left stored.
            if (trigger == locationPoints[i].triggerPoint)
            {
                GameConfiguration.SetStringValue(GameConfiguration.LocationKey, locationPoints[i].locationName);
            }
        }
    }



}
