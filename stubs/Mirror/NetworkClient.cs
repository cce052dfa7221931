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

        public static bool active { get; internal set; }
        public static bool isConnected { get; internal set; }
        public static bool ready { get; internal set; }
        public static NetworkConnection connection { get; internal set; }
        public static NetworkIdentity localPlayer { get; internal set; }

        public static void RegisterHandler<T>(Action<T> handler, bool requireAuthentication = true) where T : struct, NetworkMessage
        {
            // A second registration for the same message type silently replaces the first in this
            // stub, whereas Mirror also replaces it but logs a warning that points to
            // ReplaceHandler.
            handlers[typeof(T)] = new Handler { invoke = msg => handler((T)msg), requireAuthentication = requireAuthentication };
        }

        public static bool UnregisterHandler<T>() where T : struct, NetworkMessage => handlers.Remove(typeof(T));

        internal static void HandleMessage(NetworkConnectionToClient serverSide, object message)
        {
            if (!active || !(connection is NetworkConnectionToServer c) || c.serverSide != serverSide) return;
            if (!handlers.TryGetValue(message.GetType(), out var h))
            {
                Debug.LogWarning($"Unknown message {message.GetType().Name}");
                return;
            }
            // Here an unauthenticated message is only logged and dropped, whereas Mirror also
            // disconnects the connection.
            if (h.requireAuthentication && !connection.isAuthenticated)
            {
                Debug.LogWarning($"Dropped message {message.GetType().Name}: not authenticated");
                return;
            }
            NetLoop.Safe(() => h.invoke(message));
        }

        public static bool Ready()
        {
            // When the client is already ready or has no connection, this returns false without
            // the error Mirror logs.
            if (ready || connection == null) return false;
            ready = true;
            connection.isReady = true;
            var serverSide = ((NetworkConnectionToServer)connection).serverSide;
            NetLoop.Post(() => { if (NetworkServer.IsConnected(serverSide)) NetworkServer.SetClientReady(serverSide); });
            return true;
        }

        public static bool AddPlayer()
        {
            // Refusals here return false silently, whereas Mirror logs an error for each.
            if (connection == null || !ready || connection.identity != null) return false;
            var serverSide = ((NetworkConnectionToServer)connection).serverSide;
            NetLoop.Post(() => NetworkServer.AddPlayerRequested(serverSide));
            return true;
        }

        // ---- internal

        internal static void Connect(NetworkConnectionToServer clientSide)
        {
            active = true;
            isConnected = true;
            ready = false;
            connection = clientSide;
            localPlayer = null;
        }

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
