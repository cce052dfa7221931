// Host-facing addition to the networking stand-in (no counterpart in the library): other players, as
// extra server-side connections (ids 1, 2, ...) the host drives: ConnectPeer, SendToServer, Command,
// Disconnect; what the server sends them goes to PeerReceived. An accepted peer is made ready and gets its player.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Mirror
{
    public static partial class NetworkServer
    {
        static int nextPeerId = 1;

        /// <summary>Everything the server sends to a peer connection (its messages, and RPCs forwarded by SendRpcToPeer).</summary>
        public static event Action<NetworkConnectionToClient, object> PeerReceived;

        /// <summary>Connects another player to the in-process server (started first if none runs) and returns its server-side connection.</summary>
        public static NetworkConnectionToClient ConnectPeer(string label)
        {
            var manager = NetworkManager.singleton;
            if (manager == null) throw new InvalidOperationException("No NetworkManager: a peer needs one to connect to.");
            NetworkConnectionToClient conn = null;
            NetLoop.Run(() =>
            {
                if (!active) manager.StartServerInternal();
                conn = new NetworkConnectionToClient(nextPeerId++) { label = label, isPeer = true };
                connections[conn.connectionId] = conn;
                var c = conn;
                NetLoop.Post(() => manager.ServerConnected(c));
            });
            return conn;
        }

        public static bool SendRpcToPeer(NetworkConnection target, string method, params object[] args)
        {
            if (!(target is NetworkConnectionToClient conn) || !conn.isPeer) return false;
            conn.Deliver(new RpcMessage { method = method, args = args ?? new object[0] });
            return true;
        }

        /// <summary>For a ClientRpc: hands the call to every ready peer as an RpcMessage (the host's own client runs the body).</summary>
        public static void SendRpcToPeers(string method, params object[] args)
        {
            foreach (var conn in connections.Values.Where(c => c.isPeer && c.isReady).ToList())
                conn.Deliver(new RpcMessage { method = method, args = args ?? new object[0] });
        }

        internal static void DeliverToPeer(NetworkConnectionToClient conn, object message)
        {
            if (IsConnected(conn)) PeerReceived?.Invoke(conn, message);
        }

        /// <summary>What an accepted peer's client does next: ready, then ask for its player.</summary>
        internal static void PeerClientSteps(NetworkConnectionToClient conn)
        {
            NetLoop.Post(() => { if (IsConnected(conn)) SetClientReady(conn); });
            NetLoop.Post(() => AddPlayerRequested(conn));
        }
    }

    public partial class NetworkConnectionToClient
    {
        /// <summary>The name the host gave this peer.</summary>
        public string label { get; internal set; }
        /// <summary>True for a connection that stands for another player (not the host's own client).</summary>
        public bool isPeer { get; internal set; }

        /// <summary>Sends a message as this peer's client to the server's handler for its type.</summary>
        public void SendToServer<T>(T message) where T : struct, NetworkMessage
        {
            var self = this;
            NetLoop.Post(() => NetworkServer.HandleMessage(self, message));
        }

        public object Command(NetworkBehaviour target, string method, params object[] args)
        {
            args = args ?? new object[0];
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo m = null;
            for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(flags | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && Fits(x, args.Length));
            if (m == null) throw new MissingMethodException(target.GetType().Name, method);
            var ps = m.GetParameters();
            var call = ps.Length == args.Length ? args : args.Concat(new object[] { this }).ToArray();
            object result = null;
            NetLoop.Run(() =>
            {
                try { result = m.Invoke(target, call); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            });
            return result;
        }

        static bool Fits(MethodInfo m, int count)
        {
            var ps = m.GetParameters();
            if (ps.Length == count) return true;
            return ps.Length == count + 1 && ps[count].ParameterType.IsAssignableFrom(typeof(NetworkConnectionToClient));
        }
    }

    /// <summary>A ClientRpc or TargetRpc call handed to a peer (see NetworkServer.SendRpcToPeer).</summary>
    public struct RpcMessage : NetworkMessage
    {
        public string method;
        public object[] args;
        public override string ToString() => $"{method}({string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString() ?? "null"))})";
    }
}
