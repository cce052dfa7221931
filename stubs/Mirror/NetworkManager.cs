// Stand-in for the networking library's NetworkManager (Mirror.NetworkManager), for one process that
// is both the server and the host's own client. StartClient starts the in-process server when none
// runs (it stands for the game's remote server, so stopping the client leaves it running; only a
// server started by StartHost/StartServer stops with StopHost/StopServer), connects the local
// client and runs the authenticator; an accepted client loads the online scene, becomes ready and
// gets its player prefab spawned. The virtual callbacks are those the game overrides.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mirror
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton { get; internal set; }

        [Header("Configuration")]
        [Tooltip("The manager's object survives scene loads; a second manager in a later scene is destroyed.")]
        public bool dontDestroyOnLoad = true;

        [Header("Scene Management")]
        [Tooltip("Scene the client loads once the server has accepted it (empty: stay).")]
        public string onlineScene = "";
        [Tooltip("Scene loaded when the client stops (empty: stay).")]
        public string offlineScene = "";

        [Header("Authentication")]
        public NetworkAuthenticator authenticator;

        [Header("Player Object")]
        public GameObject playerPrefab;
        [Tooltip("Ask the server for a player as soon as the client is ready.")]
        public bool autoCreatePlayer = true;

        public string networkAddress = "localhost";

        public bool isNetworkActive => NetworkServer.active || NetworkClient.active;
        /// <summary>Connections that have a player.</summary>
        public int numPlayers => NetworkServer.connections.Values.Count(c => c.identity != null);

        [System.NonSerialized] bool serverStartedExplicitly;
        [System.NonSerialized] bool clientLoadingScene;
        [System.NonSerialized] bool stoppingClient;

        protected internal override void EngineAwake()
        {
            if (singleton != null && singleton != this && singleton.dontDestroyOnLoad)
            {
                Debug.LogWarning("Multiple NetworkManagers detected in the scene. Only one NetworkManager can exist at a time. The duplicate NetworkManager will be destroyed.");
                Destroy(gameObject);
                return;
            }
            if (singleton == null)
            {
                // A fresh start (first manager, or the previous one was destroyed with the whole engine state).
                NetworkServer.ResetStatics();
                NetworkClient.ResetStatics();
                NetLoop.Reset();
            }
            singleton = this;
            // The editor fills this in when the authenticator sits on the manager's object.
            if (authenticator == null) authenticator = GetComponent<NetworkAuthenticator>();
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
            NetworkServer.HookScenes();
        }

        // ---- starting and stopping

        public void StartServer()
        {
            if (NetworkServer.active) { Debug.LogWarning("Server already started."); return; }
            NetLoop.Run(() => { StartServerInternal(); serverStartedExplicitly = true; });
        }

        public void StartHost()
        {
            if (NetworkServer.active || NetworkClient.active) { Debug.LogWarning("Server or Client already started."); return; }
            NetLoop.Run(() =>
            {
                StartServerInternal();
                serverStartedExplicitly = true;
                ConnectLocalClient();
            });
        }

        /// <summary>Connects the host's own client, starting the in-process server first if none runs.</summary>
        public void StartClient()
        {
            if (NetworkClient.active) { Debug.LogWarning("Client already started."); return; }
            NetLoop.Run(() =>
            {
                if (!NetworkServer.active) StartServerInternal();
                ConnectLocalClient();
            });
        }

        /// <summary>Disconnects the host's own client (the server keeps running unless StartHost/StartServer started it).</summary>
        public void StopClient() => NetLoop.Run(StopLocalClient);

        public void StopHost()
        {
            NetLoop.Run(() =>
            {
                StopLocalClient();
                if (serverStartedExplicitly) StopServerInternal();
            });
        }

        public void StopServer()
        {
            NetLoop.Run(() =>
            {
                StopLocalClient();
                StopServerInternal();
            });
        }

        internal void StartServerInternal()
        {
            NetworkServer.Start();
            serverStartedExplicitly = false;
            if (authenticator != null) NetLoop.Safe(authenticator.OnStartServer);
            NetLoop.Safe(OnStartServer);
            NetworkServer.SpawnSceneObjects();
        }

        void StopServerInternal()
        {
            if (!NetworkServer.active) return;
            if (authenticator != null) NetLoop.Safe(authenticator.OnStopServer);
            NetLoop.Safe(OnStopServer);
            NetworkServer.Stop();
            serverStartedExplicitly = false;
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

        /// <summary>A client connected to the server: the authenticator checks it (or it is accepted at once).</summary>
        internal void ServerConnected(NetworkConnectionToClient conn)
        {
            if (!NetworkServer.IsConnected(conn)) return;
            if (authenticator != null) authenticator.OnServerAuthenticate(conn);
            else ServerAuthenticated(conn);
        }

        /// <summary>Disconnects the host's own client on both sides.</summary>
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
                if (!string.IsNullOrEmpty(offlineScene) && SceneManager.GetActiveScene().name != offlineScene)
                    SceneManager.LoadScene(offlineScene);
            }
            finally { stoppingClient = false; }
        }

        // ---- authentication results (from the authenticator)

        internal void ServerAuthenticated(NetworkConnectionToClient conn)
        {
            if (!NetworkServer.IsConnected(conn) || conn.isAuthenticated) return;
            conn.isAuthenticated = true;
            NetLoop.Safe(() => OnServerConnect(conn));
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
            NetLoop.Safe(OnClientConnect);
        }

        internal void ClientSceneLoaded(Scene scene)
        {
            if (!clientLoadingScene || !NetworkClient.isConnected || scene.name != onlineScene) return;
            clientLoadingScene = false;
            NetLoop.Safe(OnClientSceneChanged);
        }

        // ---- server callbacks

        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }

        /// <summary>On the server, when a client has connected and been authenticated.</summary>
        public virtual void OnServerConnect(NetworkConnectionToClient conn) { }

        /// <summary>On the server, when a client disconnects; the base destroys its player object.</summary>
        public virtual void OnServerDisconnect(NetworkConnectionToClient conn)
        {
            NetworkServer.DestroyPlayerForConnection(conn);
        }

        /// <summary>On the server, when a client is ready.</summary>
        public virtual void OnServerReady(NetworkConnectionToClient conn)
        {
            NetworkServer.SetClientReady(conn);
        }

        /// <summary>On the server, when a client asks for its player: the base spawns the player prefab for it.</summary>
        public virtual void OnServerAddPlayer(NetworkConnectionToClient conn)
        {
            if (playerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
                return;
            }
            if (playerPrefab.GetComponent<NetworkIdentity>() == null)
            {
                Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab.");
                return;
            }
            GameObject player = Instantiate(playerPrefab);
            player.name = $"{playerPrefab.name} [connId={conn.connectionId}]";
            NetworkServer.AddPlayerForConnection(conn, player);
        }

        // ---- client callbacks

        public virtual void OnStartClient() { }
        public virtual void OnStopClient() { }

        /// <summary>On the client, once accepted: the base makes it ready and asks for its player (after the online scene, if one loads).</summary>
        public virtual void OnClientConnect()
        {
            if (clientLoadingScene) return;
            if (!NetworkClient.ready) NetworkClient.Ready();
            if (autoCreatePlayer) NetworkClient.AddPlayer();
        }

        /// <summary>On the client, when it is disconnected; the base marks it not connected and not ready.</summary>
        public virtual void OnClientDisconnect()
        {
            NetworkClient.isConnected = false;
            NetworkClient.ready = false;
        }

        /// <summary>On the client, once the online scene has loaded: the base makes it ready and asks for its player.</summary>
        public virtual void OnClientSceneChanged()
        {
            if (NetworkClient.isConnected && !NetworkClient.ready) NetworkClient.Ready();
            if (NetworkClient.isConnected && autoCreatePlayer && NetworkClient.localPlayer == null) NetworkClient.AddPlayer();
        }
    }
}
