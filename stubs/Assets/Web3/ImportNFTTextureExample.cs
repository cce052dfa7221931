// Stand-in for the web3 SDK's ImportNFTTextureExample component (only used as a field type).
using UnityEngine;

public class ImportNFTTextureExample : MonoBehaviour
{
}
