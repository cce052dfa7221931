/// <summary>
/// Serializable pair of a material array and one skinned mesh renderer.
/// </summary>
[System.Serializable]
public struct PlayerBodyItem
{
    public UnityEngine.Material[] itemMaterials;
    public UnityEngine.SkinnedMeshRenderer itemSkinnedRenderer;
}
