/*
 * Component that exposes a ShortPathRefernce so it can be assigned in the Inspector.
 */
using UnityEngine;

public class ShortestPathReferences : MonoBehaviour
{
    public ShortPathRefernce shortPathRefernce;
}
