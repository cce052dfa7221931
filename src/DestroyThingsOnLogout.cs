/*
 * Keeps one instance alive across scene loads and, on RemoveObjs, destroys every object in
 * SpawningObjects; the list itself keeps its entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyThingsOnLogout : MonoBehaviour
{
    public static DestroyThingsOnLogout instance;

    public List<GameObject> SpawningObjects;



    private void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    public void RemoveObjs()
    {
        if (SpawningObjects is not null)
        {
            foreach (var item in SpawningObjects)
            {
                Destroy(item);
            }
        }
    }
}
