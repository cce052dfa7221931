// Stand-in for the networking library's connections (Mirror.NetworkConnection,
// NetworkConnectionToClient, NetworkConnectionToServer). In this one-process stand-in the host's
// own client has a pair of them (id 0): the server-side NetworkServer.localConnection and the
// client-side NetworkClient.connection. Extra server-side connections (ids 1, 2, ...) stand for
// other players driven by the host program (see Peers.cs).
using UnityEngine;

namespace Mirror
{
    public abstract class NetworkConnection
    {
        /// <summary>The id of the host's own client connection.</summary>
        public const int LocalConnectionId = 0;

        public readonly int connectionId;
        /// <summary>Set once the authenticator has accepted the connection.</summary>
        public bool isAuthenticated;
        /// <summary>Whatever the authenticator stores for the connection (here: the player's name).</summary>
        public object authenticationData;
        /// <summary>Whether the other side is ready to receive spawned objects.</summary>
        public bool isReady;
        /// <summary>The connection's player object, once added.</summary>
        public NetworkIdentity identity { get; internal set; }

        protected NetworkConnection(int connectionId) { this.connectionId = connectionId; }

        public virtual string address => "localhost";

        /// <summary>Sends a message to the other side's handler for its type.</summary>
        public void Send<T>(T message, int channelId = 0) where T : struct, NetworkMessage => Deliver(message);

        internal abstract void Deliver(object message);

        /// <summary>Closes the connection; both sides get their disconnect callbacks.</summary>
        public abstract void Disconnect();

        public override string ToString() => $"connection({connectionId})";
    }

    /// <summary>The server's side of a client's connection.</summary>
    public partial class NetworkConnectionToClient : NetworkConnection
    {
        internal NetworkConnectionToClient(int connectionId) : base(connectionId) { }

        public override string address => isPeer ? "peer:" + label : "localhost";

        internal override void Deliver(object message)
        {
            var self = this;
            if (isPeer) NetLoop.Post(() => NetworkServer.DeliverToPeer(self, message));
            else NetLoop.Post(() => NetworkClient.HandleMessage(self, message));
        }

        public override void Disconnect()
        {
            var self = this;
            NetLoop.Run(() =>
            {
                // The host's own client, while it is still the current one, is disconnected on both sides.
                if (!isPeer && NetworkServer.localConnection == self && NetworkClient.active && NetworkManager.singleton != null)
                    NetworkManager.singleton.StopLocalClient();
                else
                    NetworkServer.DisconnectConnection(self);
            });
        }
    }

    /// <summary>The client's side of its connection to the server (the host's own client).</summary>
    public class NetworkConnectionToServer : NetworkConnection
    {
        internal NetworkConnectionToClient serverSide;

        internal NetworkConnectionToServer() : base(LocalConnectionId) { }

        internal override void Deliver(object message)
        {
            var target = serverSide;
            NetLoop.Post(() => NetworkServer.HandleMessage(target, message));
        }

        public override void Disconnect()
        {
            var self = this;
            NetLoop.Run(() =>
            {
                if (NetworkClient.connection == self && NetworkManager.singleton != null)
                    NetworkManager.singleton.StopLocalClient();
            });
        }
    }
}
