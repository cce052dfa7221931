/*
 * Keeps a single scene-persistent spawner that creates the player prefab when the server starts.
 * It stores the new object in both `Players` and `instantiadPlayer`. It then asks the server to
 * network-spawn it, with this object as its owner. `CmdNetworkSpawnPlayer` spawns the shared field
 * `go`, so `CanSpawnPlayer` must assign `go` first. When enabled, the spawner hands itself to
 * `DradeLorNetworkManager.instance`, if that exists.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class CreatePlayerInstance : NetworkBehaviour
{
    public static CreatePlayerInstance instance;
    [SerializeField] private NetworkIdentity _playerPrefab = null;
    public GameObject instantiadPlayer;
    [SerializeField] private List<GameObject> Players = new List<GameObject>();

    private bool canSpawn;
    GameObject go;
    private void Awake()
    {
        // The first instance wins; any later copy destroys its own GameObject before it can
        // overwrite the static reference.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }
    private void OnEnable()
    {
        DradeLorNetworkManager.instance?.AssignCreateInstance(instance);
    }
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public override void OnStartServer()
    {
        Debug.Log("Server started for spawning player");
        base.OnStartServer();
        CanSpawnPlayer();
    }
    [Client]
    public void CanSpawnPlayer()
    {
        Debug.Log("Client Function (CanSpawnPlayer) Started.....");
        canSpawn = true;
        go = Instantiate(_playerPrefab.gameObject);
        Players.Add(go);

        instantiadPlayer = go;
        CmdNetworkSpawnPlayer();
    }
    [Command]
    public void CmdNetworkSpawnPlayer()
    {
        Debug.Log("Server Command (CmdNetworkSpawnPlayer) Entered.....");
        NetworkServer.Spawn(go, gameObject);
    }

    [ClientRpc]
    void RpcOnFurtherFunction()
    {
        NetworkServer.SendRpcToPeers(nameof(RpcOnFurtherFunction));
    }

    void DeleteExtraPlayers()
    {
        // This loops over a copy of `Players`, because removing from a `List` while enumerating it
        // directly would throw. Only `instantiadPlayer` is kept.
        foreach (var item in new List<GameObject>(Players))
        {
            if (item != instantiadPlayer)
            {
                Players.Remove(item);
                Destroy(item);
            }
        }
    }
}
