/*
 * Unity component whose startup and per-frame callbacks run no code.
 */
using UnityEngine;

public class PlacementSave : MonoBehaviour
{
    void Start()
    {
      
    }

    void Update()
    {
        
    }
}
