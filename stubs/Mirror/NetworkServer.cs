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
        public static readonly Dictionary<int, NetworkConnectionToClient> connections = new Dictionary<int, NetworkConnectionToClient>();
        public static NetworkConnectionToClient localConnection { get; internal set; }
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
                Debug.LogWarning($"Unknown message {message.GetType().Name}");
                return;
            }
            if (h.requireAuthentication && !conn.isAuthenticated)
            {
                Debug.LogWarning($"Dropped message {message.GetType().Name}: not authenticated");
                return;
            }
            NetLoop.Safe(() => h.invoke(conn, message));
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

        public static void SetClientReady(NetworkConnectionToClient conn)
        {
            if (conn == null) return;
            conn.isReady = true;
            if (conn == localConnection) NetLoop.Post(ShowAllToLocalClient);
        }

        /// <summary>
        /// Mirror's version returns a bool and refuses, with a logged message, a player object that
        /// has no NetworkIdentity or a connection that already has a player. This stub returns
        /// nothing, throws on a missing identity, and overwrites conn.identity when the connection
        /// already has a player.
        /// </summary>
        public static void AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player)
        {
            var identity = player.GetComponent<NetworkIdentity>();
            conn.identity = identity;
            identity.connectionToClient = conn;
            if (!conn.isReady) SetClientReady(conn);
            SpawnObject(identity, conn);
        }

        internal static void AddPlayerRequested(NetworkConnectionToClient conn)
        {
            var manager = NetworkManager.singleton;
            if (!IsConnected(conn) || manager == null || !conn.isAuthenticated || conn.identity != null) return;
            manager.OnServerAddPlayer(conn);
        }

        /// <summary>
        /// Only the player object is destroyed here. Mirror's version also destroys every other
        /// object the connection owns.
        /// </summary>
        public static void DestroyPlayerForConnection(NetworkConnectionToClient conn)
        {
            var player = conn.identity;
            conn.identity = null;
            if (player != null) Destroy(player.gameObject);
        }

        // ---- spawning

        public static void Spawn(GameObject obj, GameObject ownerPlayer) => SpawnObject(obj.GetComponent<NetworkIdentity>(), ownerPlayer.GetComponent<NetworkIdentity>().connectionToClient);

        static void SpawnObject(NetworkIdentity identity, NetworkConnectionToClient owner)
        {
            // When the server is not active, this stub returns without a word. Mirror logs a
            // warning that objects cannot be spawned without an active server.
            if (!active || identity.netId != 0 && spawned.TryGetValue(identity.netId, out var existing) && existing == identity) return;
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
