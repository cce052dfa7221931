/*
 * Manages the client's connection lifecycle and the server-side cleanup when a player leaves.
 * ConnectClient checks the typed name, starts the client and, one second later, lets Update begin
 * polling for the local player object and then its camera. On the server, a disconnect removes the
 * player's entries from the shared name and chat records before the base class runs. GetAllPlayers
 * takes a fresh snapshot of every character controller, and UpdateClientCharacter pushes each
 * character's body data through that snapshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Object = UnityEngine.Object;

public class DradeLorNetworkManager : NetworkManager
{
    /// <summary>
    /// Shared access point; the first manager to wake claims it and later ones leave it unchanged.
    /// </summary>
    public static new DradeLorNetworkManager instance;
    [SerializeField] private bool StartOnAwake = false;
    public GameObject instantiatedPlayer;
    public GameObject instantiatedCamera;
    public CreatePlayerInstance createInstance;
    private bool searchingPlayer = false, playerFound = false;
    [SerializeField]private bool canLookPlayers;
    [SerializeField] private CustomCharacterController[] Players;
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        if (StartOnAwake)
        {
            ConnectClient();
        }
    }
    public void ConnectClient()
    {
        // The name must be non-empty and at least five characters long. For example, "Ana" gets
        // the length message and "Talro" connects.
        if(GetComponent<MyChatAuthenticator>().playerName != "")
        {
            if(GetComponent<MyChatAuthenticator>().playerName.Length >=5)
            {
                Debug.Log("Starting connection");
                StartClient();
                // The one-second delay means Update only starts looking for the local player after
                // the client has had time to connect.
                Invoke(nameof(StartSearching), 1f);
                LoginMenuUI.instance?.ShowErrorText(false);
                return;
            }
            
            LoginMenuUI.instance?.ShowErrorMessage("Username must be at least five letters!");
            return;
        }
       
        LoginMenuUI.instance?.ShowErrorMessage("Please enter your username!");
    }
    public void CanLookForOtherPlayers(bool val)
    {
        canLookPlayers = val;
    }
    private void StartSearching()
    {
        searchingPlayer = true;
    }
    public override void OnStartServer()
    {
    }

    private void Update()
    {
        // While not connected, either Enter key runs the same name check and connection attempt as
        // ConnectClient.
        if ((Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) && !NetworkClient.active)
        {
            ConnectClient();
        }
        if (searchingPlayer && NetworkClient.connection?.identity)
        {
            // This takes two frames: one frame stores the player object, and a later frame reads
            // the camera from its ThirdPersonUserControl.
            if (!instantiatedPlayer)
            {
                var identity = NetworkClient.connection.identity;
                if (identity)
                {
                    instantiatedPlayer = identity.gameObject;
                }
            }
            else if (!instantiatedCamera)
            {
                if (instantiatedPlayer)
                {
                    instantiatedCamera =
                        instantiatedPlayer.GetComponent<ThirdPersonUserControl>().m_Cam.gameObject;
                    playerFound = true;
                }
            }
        }
    }
    private void ChatOffByDefault()
    {
        if (instantiatedPlayer.GetComponent<CustomCharacterController>())
        {
            instantiatedPlayer.GetComponent<CustomCharacterController>().EnableChat(false);
        }
    }
    public void AssignCreateInstance(CreatePlayerInstance instance)
    {
        createInstance = instance;
    }

    public override void OnServerDisconnect(NetworkConnectionToClient conn)
    {
        // The authentication data is cast to the player's name string, and that name is dropped
        // from the shared name list.
        if (conn.authenticationData != null)
        {
            PlayerNameInput.playerNames.Remove((string)conn.authenticationData);
        }

        ChatMenuUI.connNames.Remove(conn);
        if (ChatMenuUI.instance != null)
        {
            Debug.Log("Entering");
            ChatMenuUI.instance.HandleLeaveClient(conn);
        }

        Debug.Log("Disconnect");
       
        // The base class runs last, so the name and chat records are cleared while the connection
        // is still known.
        base.OnServerDisconnect(conn);
    }

    public override void OnClientDisconnect()
    {
        base.OnClientDisconnect();

        if (LoginMenuUI.instance != null)
        {
            // The login screen is reopened with an empty, focused name field so a name can be
            // typed straight away.
            LoginMenuUI.instance.gameObject.SetActive(true);
            LoginMenuUI.instance.usernameInput.text = "";
            LoginMenuUI.instance.usernameInput.ActivateInputField();
        }
    }

    public void GetAllPlayers()
    {
        // Players holds this search result, which is the snapshot that
        // UpdateClientCharacter walks.
        Players = FindObjectsOfType<CustomCharacterController>();
        foreach (var p in Players)
        {
            Debug.Log($"Updating player :{p.name} => {JsonUtility.ToJson(p?.player)}");
            if(p?.player._id != "")
            UpdateClientCharacter(p.player);
        }
    }
    [Server]
    public void UpdateClientCharacter(Player character)
    {
         foreach (var controller in Players)
         {
             // Player has no overloaded ==, so this compares references: only the controller holding
             // this exact Player instance is updated.
             if (controller.GetComponent<CustomCharacterController>().player == character)
             {
                controller.SetPlayerBodyOnServer(character);
             }
         }
    }
}
