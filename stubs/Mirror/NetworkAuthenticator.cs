// Stand-in for the networking library's NetworkAuthenticator (Mirror.NetworkAuthenticator): the
// component on the network manager's object that checks a connecting client. Subclasses register
// their message handlers when the server/client starts and answer with ServerAccept/ServerReject
// (server side) and ClientAccept/ClientReject (client side).
using UnityEngine;

namespace Mirror
{
    public abstract class NetworkAuthenticator : MonoBehaviour
    {
        /// <summary>When the server starts: register the server's message handlers here.</summary>
        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }
        /// <summary>On the server, when a client connects.</summary>
        public virtual void OnServerAuthenticate(NetworkConnectionToClient conn) { }

        /// <summary>When the client starts: register the client's message handlers here.</summary>
        public virtual void OnStartClient() { }
        public virtual void OnStopClient() { }
        /// <summary>On the client, once connected: send the credentials to the server here.</summary>
        public virtual void OnClientAuthenticate() { }

        /// <summary>The server accepts the connection: it is authenticated and the manager goes on (player spawn).</summary>
        protected void ServerAccept(NetworkConnectionToClient conn)
        {
            NetLoop.Run(() => NetworkManager.singleton?.ServerAuthenticated(conn));
        }

        /// <summary>The server refuses the connection: it is disconnected.</summary>
        protected void ServerReject(NetworkConnectionToClient conn)
        {
            conn?.Disconnect();
        }

        /// <summary>The client accepts the server's answer: the manager goes on (online scene, ready, player).</summary>
        protected void ClientAccept()
        {
            NetLoop.Run(() => NetworkManager.singleton?.ClientAuthenticated());
        }

        /// <summary>The client gives up: it disconnects.</summary>
        protected void ClientReject()
        {
            var conn = NetworkClient.connection;
            if (conn == null) return;
            conn.isAuthenticated = false;
            conn.Disconnect();
        }
    }
}
