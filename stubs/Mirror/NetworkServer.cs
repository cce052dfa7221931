// Stand-in for the networking library's server (Mirror.NetworkServer), running in the same process
// as the host's own client: connections, message handlers, spawning and destroying networked
// objects, players per connection, and readiness. Scene objects with a NetworkIdentity are spawned
// when the server starts and when a later scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mirror
{
    public static partial class NetworkServer
    {
        struct Handler { internal Action<NetworkConnectionToClient, object> invoke; internal bool requireAuthentication; }

        static readonly Dictionary<Type, Handler> handlers = new Dictionary<Type, Handler>();
        static uint nextNetId = 1;

        public static bool active { get; internal set; }
        /// <summary>Every connected client by connection id (0: the host's own client; 1, 2, ...: peers).</summary>
        public static readonly Dictionary<int, NetworkConnectionToClient> connections = new Dictionary<int, NetworkConnectionToClient>();
        /// <summary>The server's side of the host's own client connection (id 0), while it is connected.</summary>
        public static NetworkConnectionToClient localConnection { get; internal set; }
        /// <summary>Spawned objects by netId.</summary>
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();

        // ---- messages

        public static void RegisterHandler<T>(Action<NetworkConnectionToClient, T> handler, bool requireAuthentication = true)
            where T : struct, NetworkMessage
        {
            handlers[typeof(T)] = new Handler { invoke = (conn, msg) => handler(conn, (T)msg), requireAuthentication = requireAuthentication };
        }

        public static bool UnregisterHandler<T>() where T : struct, NetworkMessage => handlers.Remove(typeof(T));

        internal static void HandleMessage(NetworkConnectionToClient conn, object message)
        {
            if (!IsConnected(conn)) return;
            if (!handlers.TryGetValue(message.GetType(), out var h))
            {
                Debug.LogWarning($"Unknown message {message.GetType().Name} for connection: {conn}. May be due to no existing RegisterHandler for this message.");
                return;
            }
            if (h.requireAuthentication && !conn.isAuthenticated)
            {
                Debug.LogWarning($"Dropped message {message.GetType().Name} from unauthenticated {conn}.");
                return;
            }
            NetLoop.Safe(() => h.invoke(conn, message));
        }

        /// <summary>Sends a message to every ready connection.</summary>
        public static void SendToAll<T>(T message, int channelId = 0) where T : struct, NetworkMessage
        {
            foreach (var conn in connections.Values.ToList())
                if (conn.isReady) conn.Send(message);
        }

        internal static bool IsConnected(NetworkConnectionToClient conn)
            => conn != null && connections.TryGetValue(conn.connectionId, out var c) && c == conn;

        // ---- start and stop (called by the NetworkManager)

        internal static void Start()
        {
            active = true;
            connections.Clear();
            localConnection = null;
            nextPeerId = 1;
            HookScenes();
        }

        internal static void Stop()
        {
            foreach (var conn in connections.Values.ToList())
            {
                conn.isReady = false;
                conn.identity = null;
            }
            connections.Clear();
            localConnection = null;
            foreach (var id in spawned.Values.OrderByDescending(i => i.netId).ToList())
            {
                if (id == null) continue;
                bool scene = id.isSceneObject;
                Unspawn(id);
                if (!scene) { id.destroying = true; UnityEngine.Object.Destroy(id.gameObject); }
            }
            spawned.Clear();
            handlers.Clear();
            active = false;
        }

        internal static void ResetStatics()
        {
            active = false;
            connections.Clear();
            localConnection = null;
            spawned.Clear();
            handlers.Clear();
            nextNetId = 1;
            nextPeerId = 1;
        }

        /// <summary>Drops every connection (each gets the disconnect callbacks).</summary>
        public static void DisconnectAll()
        {
            foreach (var conn in connections.Values.ToList()) conn.Disconnect();
        }

        /// <summary>Server side of a disconnect: forget the connection, then the manager's OnServerDisconnect (whose base destroys the player).</summary>
        internal static void DisconnectConnection(NetworkConnectionToClient conn)
        {
            if (!IsConnected(conn)) return;
            connections.Remove(conn.connectionId);
            if (localConnection == conn) localConnection = null;
            conn.isReady = false;
            var manager = NetworkManager.singleton;
            if (manager != null) NetLoop.Safe(() => manager.OnServerDisconnect(conn));
            // A connection's player cannot outlive it, even if an override did not reach the base call.
            DestroyPlayerForConnection(conn);
        }

        // ---- readiness and players

        /// <summary>Marks the connection ready; the host's own client then sees every spawned object.</summary>
        public static void SetClientReady(NetworkConnectionToClient conn)
        {
            if (conn == null) return;
            conn.isReady = true;
            if (conn == localConnection) NetLoop.Post(ShowAllToLocalClient);
        }

        public static bool AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player)
        {
            var identity = player != null ? player.GetComponent<NetworkIdentity>() : null;
            if (identity == null)
            {
                Debug.LogWarning($"AddPlayer: playerGameObject has no NetworkIdentity. Please add a NetworkIdentity to {player}");
                return false;
            }
            if (conn.identity != null)
            {
                Debug.Log("AddPlayer: player object already exists");
                return false;
            }
            conn.identity = identity;
            identity.connectionToClient = conn;
            if (!conn.isReady) SetClientReady(conn);
            SpawnObject(identity, conn);
            return true;
        }

        internal static void AddPlayerRequested(NetworkConnectionToClient conn)
        {
            var manager = NetworkManager.singleton;
            if (!IsConnected(conn) || manager == null) return;
            if (!conn.isAuthenticated)
            {
                Debug.LogWarning($"Dropped the add-player request of unauthenticated {conn}.");
                return;
            }
            if (conn.identity != null)
            {
                Debug.LogError("There is already a player for this connection.");
                return;
            }
            manager.OnServerAddPlayer(conn);
        }

        public static void DestroyPlayerForConnection(NetworkConnectionToClient conn)
        {
            var player = conn.identity;
            conn.identity = null;
            if (player != null) Destroy(player.gameObject);
        }

        // ---- spawning

        public static void Spawn(GameObject obj, NetworkConnection ownerConnection = null)
        {
            var identity = obj != null ? obj.GetComponent<NetworkIdentity>() : null;
            if (identity == null)
            {
                Debug.LogError($"SpawnObject {obj} has no NetworkIdentity. Please add a NetworkIdentity to {obj}");
                return;
            }
            SpawnObject(identity, ownerConnection as NetworkConnectionToClient);
        }

        public static void Spawn(GameObject obj, GameObject ownerPlayer)
        {
            var owner = ownerPlayer != null ? ownerPlayer.GetComponent<NetworkIdentity>() : null;
            if (owner == null)
            {
                Debug.LogError("Player object has no NetworkIdentity");
                return;
            }
            if (owner.connectionToClient == null)
            {
                Debug.LogError($"Player object is not a player in the connection");
                return;
            }
            Spawn(obj, owner.connectionToClient);
        }

        static void SpawnObject(NetworkIdentity identity, NetworkConnectionToClient owner)
        {
            if (!active)
            {
                Debug.LogError($"SpawnObject for {identity.gameObject}, NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            if (identity.netId != 0 && spawned.TryGetValue(identity.netId, out var existing) && existing == identity)
            {
                Debug.LogWarning($"{identity.gameObject} with netId={identity.netId} was already spawned.");
                return;
            }
            identity.netId = nextNetId++;
            spawned[identity.netId] = identity;
            identity.isServer = true;
            if (owner != null) identity.connectionToClient = owner;
            // Spawned objects belong to the server, which does not change scene with the local client.
            if (!identity.isSceneObject) UnityEngine.Object.DontDestroyOnLoad(identity.gameObject);
            identity.Each(b => b.OnStartServer());
            if (NetworkClient.active && localConnection != null && localConnection.isReady)
                NetLoop.Post(() => ShowToLocalClient(identity));
        }

        /// <summary>Unspawns and destroys a networked object (its stop callbacks run first).</summary>
        public static void Destroy(GameObject obj)
        {
            if (obj == null) return;
            var identity = obj.GetComponent<NetworkIdentity>();
            if (identity != null) { Unspawn(identity); identity.destroying = true; }
            UnityEngine.Object.Destroy(obj);
        }

        static void Unspawn(NetworkIdentity identity)
        {
            if (identity.netId != 0 && spawned.TryGetValue(identity.netId, out var s) && s == identity) spawned.Remove(identity.netId);
            if (identity.isClient) NetworkClient.HideFromLocalClient(identity);
            if (identity.isServer) identity.Each(b => b.OnStopServer());
            foreach (var conn in connections.Values)
                if (conn.identity == identity) conn.identity = null;
            identity.ResetState();
        }

        internal static void Forget(NetworkIdentity identity)
        {
            if (identity.netId != 0 && spawned.TryGetValue(identity.netId, out var s) && ReferenceEquals(s, identity)) spawned.Remove(identity.netId);
            if (ReferenceEquals(NetworkClient.localPlayer, identity)) NetworkClient.localPlayer = null;
        }

        // ---- what the host's own client sees

        static void ShowAllToLocalClient()
        {
            foreach (var identity in spawned.Values.OrderBy(i => i.netId).ToList()) ShowToLocalClient(identity);
        }

        static void ShowToLocalClient(NetworkIdentity identity)
        {
            if (identity == null || identity.isClient || identity.netId == 0) return;
            if (!NetworkClient.active || !NetworkClient.ready || localConnection == null) return;
            bool owned = identity.connectionToClient != null && identity.connectionToClient == localConnection;
            bool player = owned && localConnection.identity == identity;
            identity.isClient = true;
            identity.isOwned = owned;
            identity.isLocalPlayer = player;
            if (owned) identity.connectionToServer = NetworkClient.connection;
            if (player)
            {
                NetworkClient.connection.identity = identity;
                NetworkClient.localPlayer = identity;
            }
            identity.Each(b => b.OnStartClient());
            if (owned) identity.Each(b => b.OnStartAuthority());
            if (player) identity.Each(b => b.OnStartLocalPlayer());
        }

        // ---- scene objects

        /// <summary>Follows scene loads (again after an engine reset, which drops the scene listeners).</summary>
        internal static void HookScenes()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            NetLoop.Run(() =>
            {
                if (active) SpawnSceneObjects();
                var manager = NetworkManager.singleton;
                if (manager != null) manager.ClientSceneLoaded(scene);
            });
        }

        /// <summary>
        /// Spawns every active NetworkIdentity of the loaded scenes not spawned yet. A copy of a scene
        /// object the server already runs (its scene loaded again) stays unspawned and is switched off,
        /// as the library does with scene objects the server does not know.
        /// </summary>
        internal static void SpawnSceneObjects()
        {
            var prefab = NetworkManager.singleton != null ? NetworkManager.singleton.playerPrefab : null;
            foreach (var identity in UnityEngine.Object.FindObjectsOfType<NetworkIdentity>())
            {
                if (identity.netId != 0 || identity.destroying || !identity.gameObject.scene.IsValid()) continue;
                if (prefab != null && identity.gameObject == prefab) continue;
                string key = identity.gameObject.scene.name + ":" + PathOf(identity.transform);
                if (spawned.Values.Any(s => s != null && s.isSceneObject && s.sceneKey == key))
                {
                    identity.gameObject.SetActive(false);
                    continue;
                }
                identity.isSceneObject = true;
                identity.sceneKey = key;
                SpawnObject(identity, null);
            }
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
