// Stand-in for the networking library's NetworkManager (Mirror.NetworkManager), for one process that
// is both the server and the host's own client. StartClient starts the in-process server when none
// runs (it stands for the game's remote server: stopping the client leaves it running), connects the
// local client and runs the authenticator; an accepted client loads the online scene, becomes ready
// and gets its player prefab spawned. A stopped client loads the offline scene. The connection goes
// with the manager's object: destroying the manager stops its client, and the next manager to wake
// takes over the running server.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mirror
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton { get; internal set; }

        public string onlineScene = "";
        public string offlineScene = "";
        public NetworkAuthenticator authenticator;

        public GameObject playerPrefab;
        [System.NonSerialized] bool clientLoadingScene;
        [System.NonSerialized] bool stoppingClient;

        protected internal override void EngineAwake()
        {
            if (singleton != null && singleton != this)
            {
                Destroy(gameObject);
                return;
            }
            if (singleton == null && !NetworkServer.active)
            {
                NetworkServer.ResetStatics();
                NetworkClient.ResetStatics();
                NetLoop.Reset();
            }
            singleton = this;
            // The editor fills this in when the authenticator sits on the manager's object.
            if (authenticator == null) authenticator = GetComponent<NetworkAuthenticator>();
            // Taking over a running server: its authentication handlers now go to this manager's authenticator.
            if (NetworkServer.active && authenticator != null) NetLoop.Safe(authenticator.OnStartServer);
            DontDestroyOnLoad(gameObject);
            NetworkServer.HookScenes();
        }

        public void StartClient()
        {
            if (NetworkClient.active) { Debug.LogWarning("Client already started."); return; }
            NetLoop.Run(() =>
            {
                if (!NetworkServer.active) StartServerInternal();
                ConnectLocalClient();
            });
        }

        protected internal override void EngineOnDestroy()
        {
            if (ReferenceEquals(singleton, this)) StopClient();
        }

        public void StopClient() => NetLoop.Run(StopLocalClient);
        public void StopHost() => StopClient();

        internal void StartServerInternal()
        {
            NetworkServer.Start();
            if (authenticator != null) NetLoop.Safe(authenticator.OnStartServer);
            NetLoop.Safe(OnStartServer);
            NetworkServer.SpawnSceneObjects();
        }

        void ConnectLocalClient()
        {
            if (authenticator != null) NetLoop.Safe(authenticator.OnStartClient);
            NetLoop.Safe(OnStartClient);

            var serverSide = new NetworkConnectionToClient(NetworkConnection.LocalConnectionId);
            var clientSide = new NetworkConnectionToServer { serverSide = serverSide };
            NetworkServer.connections[serverSide.connectionId] = serverSide;
            NetworkServer.localConnection = serverSide;
            NetworkClient.Connect(clientSide);
            clientLoadingScene = false;

            // On the next frame the transport reports the connection to both sides: first the server, then the client.
            NetLoop.NextFrame(() =>
            {
                NetLoop.Post(() => ServerConnected(serverSide));
                NetLoop.Post(() =>
                {
                    if (NetworkClient.connection != clientSide) return;
                    if (authenticator != null) authenticator.OnClientAuthenticate();
                    else ClientAuthenticated();
                });
            });
        }

        internal void ServerConnected(NetworkConnectionToClient conn)
        {
            if (!NetworkServer.IsConnected(conn)) return;
            if (authenticator != null) authenticator.OnServerAuthenticate(conn);
            else ServerAuthenticated(conn);
        }

        internal void StopLocalClient()
        {
            if (!NetworkClient.active || stoppingClient) return;
            stoppingClient = true;
            try
            {
                var serverSide = (NetworkClient.connection as NetworkConnectionToServer)?.serverSide;
                if (serverSide != null) NetworkServer.DisconnectConnection(serverSide);
                NetworkClient.isConnected = false;
                NetworkClient.ready = false;
                clientLoadingScene = false;
                NetLoop.Safe(OnClientDisconnect);
                if (authenticator != null) NetLoop.Safe(authenticator.OnStopClient);
                NetLoop.Safe(OnStopClient);
                NetworkClient.Shutdown();
                if (!string.IsNullOrEmpty(offlineScene) && SceneManager.GetActiveScene().name != offlineScene) SceneManager.LoadScene(offlineScene);
            }
            finally { stoppingClient = false; }
        }

        // ---- authentication results (from the authenticator)

        internal void ServerAuthenticated(NetworkConnectionToClient conn)
        {
            if (!NetworkServer.IsConnected(conn) || conn.isAuthenticated) return;
            conn.isAuthenticated = true;
            if (conn.isPeer) NetworkServer.PeerClientSteps(conn);
        }

        internal void ClientAuthenticated()
        {
            var conn = NetworkClient.connection;
            if (conn == null || conn.isAuthenticated) return;
            conn.isAuthenticated = true;
            if (!string.IsNullOrEmpty(onlineScene) && SceneManager.GetActiveScene().name != onlineScene)
            {
                clientLoadingScene = true;
                SceneManager.LoadScene(onlineScene);
            }
            if (!clientLoadingScene) ReadyAndAddPlayer();
        }

        internal void ClientSceneLoaded(Scene scene)
        {
            if (!clientLoadingScene || !NetworkClient.isConnected || scene.name != onlineScene) return;
            clientLoadingScene = false;
            NetLoop.Safe(ReadyAndAddPlayer);
        }

        // ---- server callbacks

        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }

        public virtual void OnServerDisconnect(NetworkConnectionToClient conn)
        {
            NetworkServer.DestroyPlayerForConnection(conn);
        }

        public virtual void OnServerAddPlayer(NetworkConnectionToClient conn)
        {
            if (playerPrefab == null) { Debug.LogError("The PlayerPrefab is empty on the NetworkManager."); return; }
            GameObject player = Instantiate(playerPrefab);
            player.name = $"{playerPrefab.name} [connId={conn.connectionId}]";
            NetworkServer.AddPlayerForConnection(conn, player);
        }

        // ---- client callbacks

        public virtual void OnStartClient() { }
        public virtual void OnStopClient() { }

        public virtual void OnClientDisconnect()
        {
            NetworkClient.isConnected = false;
            NetworkClient.ready = false;
        }

        void ReadyAndAddPlayer()
        {
            if (!NetworkClient.isConnected) return;
            if (!NetworkClient.ready) NetworkClient.Ready();
            if (NetworkClient.localPlayer == null) NetworkClient.AddPlayer();
        }
    }
}
