/// <summary>
/// Serializable wrapper around an array of GameObject prefab references.
/// </summary>
[System.Serializable]
public struct PlayerHairItem
{
    public UnityEngine.GameObject[] itemPrefabs;
}
