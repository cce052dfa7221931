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
        public const int LocalConnectionId = 0;

        public readonly int connectionId;
        public bool isAuthenticated;
        public object authenticationData;
        public bool isReady;
        public NetworkIdentity identity { get; internal set; }

        protected NetworkConnection(int connectionId) { this.connectionId = connectionId; }

        public void Send<T>(T message, int channelId = 0) where T : struct, NetworkMessage => Deliver(message);

        internal abstract void Deliver(object message);

        public abstract void Disconnect();

        public override string ToString() => $"connection({connectionId})";
    }

    public partial class NetworkConnectionToClient : NetworkConnection
    {
        internal NetworkConnectionToClient(int connectionId) : base(connectionId) { }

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
