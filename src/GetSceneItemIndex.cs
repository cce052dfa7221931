/*
 * Carries a per-player seat name as a SyncVar that `ServerSpawnMan` writes and compares.
 */
using UnityEngine;
using Mirror;

public class GetSceneItemIndex : NetworkBehaviour
{
    [SerializeField]
    [SyncVar]
    public string Scene_ItemIndex;

}
