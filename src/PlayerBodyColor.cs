/// <summary>
/// Serializable pair of a color array and one skinned mesh renderer.
/// </summary>
[System.Serializable]
public struct PlayerBodyColor
{
    public UnityEngine.Color[] bodyColors;
    public UnityEngine.SkinnedMeshRenderer itemSkinnedRenderer;
}
