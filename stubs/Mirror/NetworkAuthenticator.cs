// Stand-in for the networking library's NetworkAuthenticator (Mirror.NetworkAuthenticator): the
// component on the network manager's object that checks a connecting client. Subclasses register
// their message handlers when the server/client starts and answer with ServerAccept/ServerReject
// (server side) and ClientAccept/ClientReject (client side).
using UnityEngine;

namespace Mirror
{
    public abstract class NetworkAuthenticator : MonoBehaviour
    {
        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }
        public virtual void OnServerAuthenticate(NetworkConnectionToClient conn) { }

        public virtual void OnStartClient() { }
        public virtual void OnStopClient() { }
        public virtual void OnClientAuthenticate() { }

        protected void ServerAccept(NetworkConnectionToClient conn)
        {
            NetLoop.Run(() => NetworkManager.singleton?.ServerAuthenticated(conn));
        }

        protected void ServerReject(NetworkConnectionToClient conn)
        {
            conn?.Disconnect();
        }

        protected void ClientAccept()
        {
            NetLoop.Run(() => NetworkManager.singleton?.ClientAuthenticated());
        }

        protected void ClientReject()
        {
            var conn = NetworkClient.connection;
            if (conn == null) return;
            conn.isAuthenticated = false;
            conn.Disconnect();
        }
    }
}
