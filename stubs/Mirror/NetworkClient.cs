// Stand-in for the networking library's client (Mirror.NetworkClient): the host's own client in the
// same process as the server. Its connection, readiness, local player and message handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror
{
    public static class NetworkClient
    {
        struct Handler { internal Action<object> invoke; internal bool requireAuthentication; }

        static readonly Dictionary<Type, Handler> handlers = new Dictionary<Type, Handler>();

        /// <summary>True from StartClient until the client stops.</summary>
        public static bool active { get; internal set; }
        /// <summary>True while connected to the server (before and after authentication).</summary>
        public static bool isConnected { get; internal set; }
        /// <summary>True once Ready() was called on this connection.</summary>
        public static bool ready { get; internal set; }
        /// <summary>The client's connection to the server; its identity is the local player once spawned.</summary>
        public static NetworkConnection connection { get; internal set; }
        public static NetworkIdentity localPlayer { get; internal set; }

        public static void RegisterHandler<T>(Action<T> handler, bool requireAuthentication = true) where T : struct, NetworkMessage
        {
            handlers[typeof(T)] = new Handler { invoke = msg => handler((T)msg), requireAuthentication = requireAuthentication };
        }

        public static bool UnregisterHandler<T>() where T : struct, NetworkMessage => handlers.Remove(typeof(T));

        /// <summary>A message the server sent through serverSide arrives here, if that is still this client's connection.</summary>
        internal static void HandleMessage(NetworkConnectionToClient serverSide, object message)
        {
            if (!active || !(connection is NetworkConnectionToServer c) || c.serverSide != serverSide) return;
            if (!handlers.TryGetValue(message.GetType(), out var h))
            {
                Debug.LogWarning($"Unknown message {message.GetType().Name} on the client. May be due to no existing RegisterHandler for this message.");
                return;
            }
            if (h.requireAuthentication && !connection.isAuthenticated)
            {
                Debug.LogWarning($"Dropped message {message.GetType().Name}: the client is not authenticated.");
                return;
            }
            NetLoop.Safe(() => h.invoke(message));
        }

        /// <summary>Tells the server this client is ready; it then sees the spawned objects.</summary>
        public static bool Ready()
        {
            if (ready)
            {
                Debug.LogError("NetworkClient is already ready. It shouldn't be called twice.");
                return false;
            }
            if (connection == null)
            {
                Debug.LogError("Ready() called with invalid connection object: conn=null");
                return false;
            }
            ready = true;
            connection.isReady = true;
            var serverSide = ((NetworkConnectionToServer)connection).serverSide;
            NetLoop.Post(() =>
            {
                var manager = NetworkManager.singleton;
                if (NetworkServer.IsConnected(serverSide) && manager != null) manager.OnServerReady(serverSide);
            });
            return true;
        }

        /// <summary>Asks the server for this client's player (the manager's OnServerAddPlayer).</summary>
        public static bool AddPlayer()
        {
            if (connection == null)
            {
                Debug.LogError("AddPlayer requires a valid NetworkClient.connection.");
                return false;
            }
            if (!ready)
            {
                Debug.LogError("AddPlayer requires a ready NetworkClient.");
                return false;
            }
            if (connection.identity != null)
            {
                Debug.LogError("NetworkClient.AddPlayer: a PlayerController was already added. Did you call AddPlayer twice?");
                return false;
            }
            var serverSide = ((NetworkConnectionToServer)connection).serverSide;
            NetLoop.Post(() => NetworkServer.AddPlayerRequested(serverSide));
            return true;
        }

        /// <summary>Disconnects the client from the server (the same as the manager's StopClient).</summary>
        public static void Disconnect() => connection?.Disconnect();

        // ---- internal

        internal static void Connect(NetworkConnectionToServer clientSide)
        {
            active = true;
            isConnected = true;
            ready = false;
            connection = clientSide;
            localPlayer = null;
        }

        /// <summary>Stop callbacks for an object the client saw.</summary>
        internal static void HideFromLocalClient(NetworkIdentity identity)
        {
            if (!identity.isClient) return;
            if (identity.isOwned) identity.Each(b => b.OnStopAuthority());
            if (identity.isLocalPlayer) identity.Each(b => b.OnStopLocalPlayer());
            identity.Each(b => b.OnStopClient());
            if (ReferenceEquals(localPlayer, identity)) localPlayer = null;
            if (connection != null && ReferenceEquals(connection.identity, identity)) connection.identity = null;
            identity.isClient = identity.isOwned = identity.isLocalPlayer = false;
            identity.connectionToServer = null;
        }

        internal static void Shutdown()
        {
            foreach (var identity in NetworkServer.spawned.Values.ToList())
                if (identity != null) HideFromLocalClient(identity);
            handlers.Clear();
            active = false;
            isConnected = false;
            ready = false;
            if (connection != null) connection.isReady = false;
            connection = null;
            localPlayer = null;
        }

        internal static void ResetStatics()
        {
            handlers.Clear();
            active = isConnected = ready = false;
            connection = null;
            localPlayer = null;
        }
    }
}
