using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;

// Derive from Mirror.NetworkAuthenticator
[AddComponentMenu("")]
public class MyChatAuthenticator : NetworkAuthenticator
{
    HashSet<NetworkConnection> connectionsPendingDisconnect = new HashSet<NetworkConnection>();
    // Client information
    [Header("Client Username")]
    public string playerName;

    #region Messages

    public struct AuthRequestMessage : NetworkMessage
    {
        // Username will be set by the Login function..
        public string authUsername;
    }

    public struct AuthResponseMessage : NetworkMessage
    {
        public byte code;
        public string message;
    }

    #endregion

    #region Server

    /// <summary>
    /// Called on server from StartServer to initialize the Authenticator
    /// <para>Server message handlers should be registered in this method.</para>
    /// </summary>
    public override void OnStartServer()
    {
        CallRegisterHandler();
    }
    public void CallRegisterHandler()
    {
        Debug.Log("Register handler called ");
        // register a handler for the authentication request we expect from client
        NetworkServer.RegisterHandler<AuthRequestMessage>(OnAuthRequestMessage, false);
    }
    /// <summary>
    /// Called on server from StopServer to reset the Authenticator
    /// <para>Server message handlers should be unregistered in this method.</para>
    /// </summary>
    public override void OnStopServer()
    {
        // unregister the handler for the authentication request
        NetworkServer.UnregisterHandler<AuthRequestMessage>();
    }

    /// <summary>
    /// Called on server when a client is authenticated
    /// </summary>
    /// <param name="conn">Connection to client.</param>
    public override void OnServerAuthenticate(NetworkConnectionToClient conn)
    {
        // Nothing to do when server authenticates a client...yet
    }

    /// <summary>
    /// Called on server when playername is received.
    /// <para>This is called when the AuthRequestMessage from OnAuthRequestMessage() is received by the server.</para>
    /// <para>Override if you wish to provide more information to the clients, such as error codes or server information.</para>
    /// </summary>
    /// <param name="conn">Connection to client.</param>
    /// <param name="msg">The message payload</param>
    public void OnAuthRequestMessage(NetworkConnectionToClient conn, AuthRequestMessage msg)
    {
        Debug.Log($"Authentication Request: {msg.authUsername}");

        // reject if this connection is pending a disconnect
        if (connectionsPendingDisconnect.Contains(conn))
            return;

        // check the playername and store to authenticationData..
        // this will be available to the ChatNetworkManager OnServerAddPlayer
        // reject if duplicate

        foreach (string name in PlayerNameInput.playerNames)
        {
            if (name.Equals(msg.authUsername, System.StringComparison.InvariantCultureIgnoreCase))
            {
                // Set flag so OnServerDisconnect knows what's happening
                connectionsPendingDisconnect.Add(conn);

                // Invoke this delegate some time later after the message has fully sent
                AuthResponseMessage authResponseMessage = new AuthResponseMessage
                {
                    code = 200, // Mirror Auth code 200
                    message = "Username already in use...try again"
                };

                conn.Send(authResponseMessage);

                // Must set NetworkConnection isAuthenticated = false
                conn.isAuthenticated = false;

                StartCoroutine(DelayedDisconnect(conn, 1f));
                return;
            }
        }
        if (!PlayerNameInput.playerNames.Contains(msg.authUsername))
        {
            PlayerNameInput.playerNames.Add(msg.authUsername);

            conn.authenticationData = msg.authUsername;

            AuthResponseMessage authResponseMessage = new AuthResponseMessage
            {
                code = 100, // Mirror Auth code 100
                message = "Success"
            };

            conn.Send(authResponseMessage);

            // notify the local NetworkManager - Mandatory
            ServerAccept(conn);
        }
        else
        {
            // Set flag so OnServerDisconnect knows what's happening
            connectionsPendingDisconnect.Add(conn);

            // This Else statement Helps Not to allow Second Player with same Name To create a Prefab,
            // As it refuses to Authenticate, So No Prefabs are formed..
            // Invoke this delegate some time later after the message has fully sent
            AuthResponseMessage authResponseMessage = new AuthResponseMessage
            {
                code = 200, // Mirror Auth code 200
                message = "Username already in use...try again"
            };

            conn.Send(authResponseMessage);

            // Must set NetworkConnection isAuthenticated = false
            conn.isAuthenticated = false;

            StartCoroutine(DelayedDisconnect(conn, 1f));
        }
    }
    IEnumerator DelayedDisconnect(NetworkConnectionToClient conn, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Reject the unsuccessful authentication
        ServerReject(conn);
        yield return null;
        connectionsPendingDisconnect.Remove(conn);
    }
    #endregion

    #region Client



    public void SetPlayername(string username)
    {
        playerName = username;
        Debug.Log("working1");

        if (LoginMenuUI.instance)
        {
            LoginMenuUI.instance.errorText.text = string.Empty;
            LoginMenuUI.instance.errorText.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Called on client from StartClient to initialize the Authenticator
    /// <para>Client message handlers should be registered in this method.</para>
    /// </summary>
    public override void OnStartClient()
    {
        // register a handler for the authentication response we expect from server
        NetworkClient.RegisterHandler<AuthResponseMessage>(OnAuthResponseMessage, false);
    }

    /// <summary>
    /// Called on client from StopClient to reset the Authenticator
    /// <para>Client message handlers should be unregistered in this method.</para>
    /// </summary>
    public override void OnStopClient()
    {
        // unregister the handler for the authentication response
        NetworkClient.UnregisterHandler<AuthResponseMessage>();
    }

    /// <summary>
    /// Called on client from OnClientConnectInternal when a client needs to authenticate
    /// </summary>
    public override void OnClientAuthenticate()
    {
        AuthRequestMessage authRequestMessage = new AuthRequestMessage
        {
            authUsername = playerName
        };

        NetworkClient.connection.Send(authRequestMessage);
    }

    /// <summary>
    /// Called on client when the server's AuthResponseMessage arrives
    /// </summary>
    /// <param name="msg">The message payload</param>
    public void OnAuthResponseMessage(AuthResponseMessage msg)
    {
        if (msg.code == 100)
        {
            Debug.Log($"Authentication Response: {msg.message}");

            // When 'SUCCESS' authentication is hit
            // notify the local NetworkManager mandatory
            ClientAccept();
        }
        else
        {
            Debug.LogError($"Authentication Response: {msg.message}");

            // Authentication has been rejected
            NetworkManager.singleton.StopHost();

            LoginMenuUI.instance.errorText.text = msg.message;
            LoginMenuUI.instance.errorText.gameObject.SetActive(true);
        }
    }

    #endregion
}
