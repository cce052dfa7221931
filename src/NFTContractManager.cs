/*
 * Holds a static instance, set on Awake, and a token text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NFTContractManager : MonoBehaviour
{
    public static NFTContractManager instance;
    public Text tokenText;

    private void Awake()
    {
        instance = this;
    }
}
