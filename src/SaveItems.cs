/// <summary>
/// Serializable record pairing a string key with an integer purchased value.
/// </summary>
[System.Serializable]
public struct SaveItems
{
    public string ItemKey;
    public int purchased;
}
