/*
 * Runs a networked chat panel on Mirror with two channels: a public one that every client sees,
 * and private one-to-one rooms kept on the server. Clients call commands (CmdSend,
 * CmdSend_Message_Individually, CmdGetChatHistory, GetIndividual_ChatHistory). The server escapes
 * and colours the text, stores it in ListofChatHistory or in a Rooms entry, then pushes it back
 * through ClientRpc calls to everyone or TargetRpc calls to one connection. Server state lives in
 * the static connNames map and in the history, name and room lists, while each client rebuilds its
 * UI children from what it receives. On joining, a client registers its name and then requests
 * history, and the reply gives it its index in the server's join-order name list.
 */
using System;
using System.Collections;
using Mirror;
using System.Linq;
using System.Collections.Generic;

using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// One component carries both the server logic (methods marked [Server] or reached through
/// commands) and the client UI code (RPC bodies and button handlers).
/// </summary>
public class ChatMenuUI : NetworkBehaviour
{
    /// <summary>
    /// Set to this component in both OnStartServer and OnStartClient.
    /// </summary>
    public static ChatMenuUI instance;

    [Header("UI Elements")]
    [SerializeField] private Text chatHistory;
    [SerializeField] private Scrollbar scrollbar;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private InputField chatMessage;
    [SerializeField] private GameObject ChatHistoryGO;
    [SerializeField] private GameObject ParentofSpawningChatHistory;
    [SerializeField] private GameObject ParentofSpawningChatBox;
    [SerializeField] private GameObject ParentofSpawningChatBoxIndividual;
    [SerializeField] private Button sendButton;
    [SerializeField] private Button SingChatBtn;
    [SerializeField] private Sprite Online_Sprite_ChatBox;
    [SerializeField] private Sprite Offline_Sprite_ChatBox;
    /// <summary>
    /// Reset on client start and filled with the name buttons this client creates; entries can turn
    /// null once their objects are destroyed, which SearchClient checks for.
    /// </summary>
    [SerializeField] private List<GameObject> AllChatButtons;
    [SerializeField] private InputField SearchPlayer;
    [SerializeField] private GameObject ChatBox_View;
    [SerializeField] private GameObject ChatBox_Individual;
    [SerializeField] private GameObject chatCanvas;


    /// <summary>
    /// Tracks ChatBox_View visibility for ChatBoxOpen_Close.
    /// </summary>
    private bool chatboxopen = false;
    /// <summary>
    /// This client's position in the server's ConnectedClientList. Update_IndexOfClient sets it,
    /// and DeletetheBtninChatBox lowers it when an earlier entry leaves. ShowChatHistoryOnClients
    /// skips that position so a player gets no button for themself. It is static, so it outlives
    /// this instance.
    /// </summary>
    private static int IndexOfClient;
    private string ClientNamefor_IndividualChat;
    private List<string> MessagesOnClient;
    private GameObject InstantiatedGO;


    //Connecting Client To Server
    internal static string localPlayerName;
    public Transform parentObj;
    /// <summary>
    /// Server-side map from each connection to its player name, filled as the commands first see
    /// each sender. It is static, so OnStartServer clears it to drop entries left from an earlier
    /// session. Names are also looked up in reverse with GetKey, so two players with the same name
    /// resolve to whichever key is found first.
    /// </summary>
    internal static readonly Dictionary<NetworkConnectionToClient, string> connNames = new Dictionary<NetworkConnectionToClient, string>();

    /// <summary>
    /// Server's public log of formatted lines, including join and leave notices; it is replayed
    /// whole to clients when someone joins or leaves.
    /// </summary>
    public List<string> ListofChatHistory;
    /// <summary>
    /// Server's player names in join order; a name's position is the index handed to that client
    /// and later reported when it leaves.
    /// </summary>
    public List<string> ConnectedClientList;
    /// <summary>
    /// Server's private conversations, one entry per pair of connections regardless of which side
    /// spoke first.
    /// </summary>
    public List<Rooms> RoomsList;

    public UnityEngine.UI.ScrollRect chatBoxScrollRect;
    public GameObject ChatHolder;
    public GameObject chatBtnObj;
    public UnityEngine.UI.Image notificatoionImage;
    private void Start()
    {
        
    }


    /// <summary>
    /// Resets all server state. DontDestroyOnLoad is applied to the parent transform, and Unity
    /// keeps only root objects across loads, so the chat's parent must be a scene root to survive a
    /// scene change.
    /// </summary>
    public override void OnStartServer()
    {
        instance = this;
        Debug.Log(" From Server called");
        ListofChatHistory = new List<string>();
        ConnectedClientList = new List<string>();
        RoomsList = new List<Rooms>();
        RoomsList.Clear();
        connNames.Clear();
        DontDestroyOnLoad(this.transform.parent);

    }
    /// <summary>
    /// Hides parentObj and its first child once the server stops.
    /// </summary>
    public override void OnStopServer()
    {
        base.OnStopServer();
        parentObj.gameObject.SetActive(false);
        parentObj.GetChild(0).gameObject.SetActive(false);
    }
    /// <summary>
    /// Clears the local UI state, then sends the name registration before the history request; the
    /// server's reply to the history request also carries this client's index.
    /// </summary>
    public override void OnStartClient()
    {
        instance = this;
        MessagesOnClient = new List<string>();
        AllChatButtons = new List<GameObject>();
        chatHistory.text = "";

        Debug.Log("From Client Called");
        Update_Connections_Dictionary();

        CmdGetChatHistory(MessagesOnClient);
        DontDestroyOnLoad(transform.parent);

    }
    /// <summary>
    /// Records the caller's name only on first contact; later calls from the same connection change
    /// nothing, even if its PlayerNameInput name has changed since. sender falls back to the host's
    /// local connection when none is supplied.
    /// </summary>
    [Command(requiresAuthority = false)]
    public void Update_Connections_Dictionary(NetworkConnectionToClient sender = null)
    {
        sender ??= NetworkServer.localConnection;
        
        if (!connNames.ContainsKey(sender))
        {
            Debug.Log("This is " + sender.identity.GetComponent<PlayerNameInput>().playerName);
            connNames.Add(sender, sender.identity.GetComponent<PlayerNameInput>().playerName);
        }
    }


    /// <summary>
    /// Public message entry point: registers the sender if it was never registered, drops blank or
    /// whitespace-only text and trims the rest before formatting.
    /// </summary>
    [Command(requiresAuthority = false)]
    void CmdSend(string message, NetworkConnectionToClient sender = null)
    {
        sender ??= NetworkServer.localConnection;
        
        if (!connNames.ContainsKey(sender))
        {
            connNames.Add(sender, sender.identity.GetComponent<PlayerNameInput>().playerName);
        }
        if (!string.IsNullOrWhiteSpace(message))
            CmdRpcReceive(connNames[sender], message.Trim());

    }

    /// <summary>
    /// Private message entry point. Both the sender and a player named TitleofOtherclient must be
    /// registered, and checking ContainsValue first keeps GetKey from throwing. Unknown receivers
    /// and blank text are dropped with no reply.
    /// </summary>
    [Command(requiresAuthority = false)]
    void CmdSend_Message_Individually(string message, string TitleofOtherclient,NetworkConnectionToClient sender = null)
    {
        sender ??= NetworkServer.localConnection;
        
        

        if (connNames.ContainsValue(TitleofOtherclient) && connNames.ContainsKey(sender))
        {
            NetworkConnectionToClient ReceiverConn = GetKey(connNames, TitleofOtherclient);
            Debug.Log("CMD Server Individually");
            if (!string.IsNullOrWhiteSpace(message))
                CmdRpcReceive_Individually(ReceiverConn, sender, connNames[sender], message.Trim());
        }

    }
    /// <summary>
    /// Matches a room in either direction: a room stored as A→B is found by a lookup for B→A, so
    /// each pair shares one room. Returns the first match's index, or -1 when none exists.
    /// </summary>
    [Server]
    public int ChecktheRoomListForRoomExistence(NetworkConnectionToClient Sender, NetworkConnectionToClient Receiver)
    {
        for (int i=0;i< RoomsList.Count;i++)
        {
            if((RoomsList[i].SenderConn==Sender && RoomsList[i].ReceiverConn == Receiver) || (RoomsList[i].SenderConn == Receiver && RoomsList[i].ReceiverConn == Sender))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the index of the first room in which the given connection is either party, or -1.
    /// </summary>
    [Server]
    public int ChecktheRoomListForRoomExistence(NetworkConnectionToClient LeavingClientConn)
    {
        for (int i = 0; i < RoomsList.Count; i++)
        {
            if (RoomsList[i].SenderConn == LeavingClientConn || RoomsList[i].ReceiverConn == LeavingClientConn)
            {
                return i;
            }
        }

        return -1;
    }


    /// <summary>
    /// Reverse lookup by linear scan over a copy of the keys, comparing values with Equals. Returns
    /// the first matching key in enumeration order and throws KeyNotFoundException when no value
    /// matches, which is why callers test ContainsValue first.
    /// </summary>
    [Server]
    public static TKey GetKey<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TValue Value)
    {
        foreach (TKey key in new List<TKey>(dictionary.Keys))
        {
            var val = dictionary[key];
            if (val.Equals(Value))
            {
                return key;
            }
        }
        throw new KeyNotFoundException();
    }

    /// <summary>
    /// Formats a public line. The name is red when it equals the static localPlayerName and blue
    /// otherwise, and both name and text are escaped so typed tags show as plain text.
    /// </summary>
    [Server]
    public void CmdRpcReceive(string playerName, string message)
    {
        
       


        string prettyMessage = playerName == localPlayerName ?
            $"<color=red>{EscapeRichText(playerName)}:</color> {EscapeRichText(message)}" :
            $"<color=blue>{EscapeRichText(playerName)}:</color> {EscapeRichText(message)}";

        // Update chat history on all clients (including localhost)
        AppendMessageforAllClients(prettyMessage);
    }


    /// <summary>
    /// Same formatting as the public path, but other senders are shown in green, and the line goes
    /// into the pair's room instead of the public log.
    /// </summary>
    [Server]
    public void CmdRpcReceive_Individually(NetworkConnectionToClient ReceiverConn, NetworkConnectionToClient SenderConn, string SenderName, string message)
    {
        
        

        string prettyMessage = SenderName == localPlayerName ?
            $"<color=red>{EscapeRichText(SenderName)}:</color> {EscapeRichText(message)}" :
            $"<color=green>{EscapeRichText(SenderName)}:</color> {EscapeRichText(message)}";
        Debug.Log("CMDRPCReceive Server Individually" );
        AppendMessageforIndividually(ReceiverConn,SenderConn,prettyMessage,SenderName);
    }


    /// <summary>
    /// Puts a zero-width space after every '&lt;' so the rich-text parser no longer sees a tag:
    /// "&lt;b&gt;hi" becomes "&lt;", a zero-width space, then "b&gt;hi". Null and empty strings
    /// come back unchanged.
    /// </summary>
    private static string EscapeRichText(string text)
    {
        return string.IsNullOrEmpty(text) ? text : text.Replace("<", "<\u200B");
    }

    [Server]
    void AppendMessageforAllClients(string message)
    {
        CmdSendMessagefromServertoAllClients(message);
        
    }

    /// <summary>
    /// Appends the line to the pair's room, creating the room on first contact, then sends that
    /// room's whole chat list to the receiver only; the sender's own view is not updated here.
    /// </summary>
    [Server]
    void AppendMessageforIndividually(NetworkConnectionToClient ReceiverConn, NetworkConnectionToClient SenderConn, string message,string NameOfSender)
    {

        
        if(RoomsList==null)
        {
            Rooms room = new Rooms();
            room.SenderConn = SenderConn;
            room.ReceiverConn = ReceiverConn;
            room.Chat.Add(message);
            RoomsList.Add(room);

            int index = RoomsList.Count - 1;
            Debug.Log("CAppemd<essage1" );

            ShowOnClient_Individually(ReceiverConn, RoomsList[index].Chat,NameOfSender);
            return;
        }


        if (ChecktheRoomListForRoomExistence(SenderConn, ReceiverConn) != -1)
        {
            Debug.Log("CAppemd<essage12222");
            int index = ChecktheRoomListForRoomExistence(SenderConn, ReceiverConn);

            RoomsList[index].Chat.Add(message);

            ShowOnClient_Individually(ReceiverConn, RoomsList[index].Chat, NameOfSender);
            return;
        }

        // No room yet for this pair. The direction stored here does not affect later lookups,
        // which match either order.
        Rooms r = new Rooms();
        r.Chat = new List<string>();
        r.SenderConn = SenderConn;
        r.ReceiverConn = ReceiverConn;
        Debug.Log("CAppemd<essage1444555555555555555555555555");
        r.Chat.Add(message);
        RoomsList.Add(r);
        int index2 = RoomsList.Count - 1;
        Debug.Log("CAppemd<essag33333" + index2);
        Debug.Log("CAppemd<essag33333" + RoomsList[index2].Chat);

        ShowOnClient_Individually(ReceiverConn, RoomsList[index2].Chat, NameOfSender);
    }
    



    /// <summary>
    /// Appends to the server log before broadcasting the single new line, so players who join later
    /// still get it through the history replay.
    /// </summary>
    [Server]
    public void CmdSendMessagefromServertoAllClients(string message)
    {
        
        ListofChatHistory.Add(message);

        ShowOnClients(message);
    }



    /// <summary>
    /// Join handler. It posts a join notice, appends the sender's name to ConnectedClientList and
    /// tells that client its position, then broadcasts the full history and name list. Example:
    /// with two names already listed, the third joiner gets index 2.
    /// </summary>
    [Command(requiresAuthority = false)]
    public void CmdGetChatHistory(List<string> mesagelist, NetworkConnectionToClient sender = null)
    {
        sender ??= NetworkServer.localConnection;
        if (ListofChatHistory != null)
        {
            string connectionMessage = "New Player named : " + EscapeRichText(sender.identity.GetComponent<PlayerNameInput>().playerName) + " has been Joined";
            ConnectedClientList.Add(sender.identity.GetComponent<PlayerNameInput>().playerName);

            int index = ConnectedClientList.Count - 1;
            NetworkIdentity conn = sender.identity;
            // Sent before the broadcast below, so the target client already holds its index when
            // it filters the name buttons.
            Update_IndexOfClient(conn.connectionToClient, index);
            Debug.Log("Index of Saved Client Name :" + IndexOfClient);
            ListofChatHistory.Add(connectionMessage);
            ShowChatHistoryOnClients(ListofChatHistory, ConnectedClientList);
        }
    }


    //Individual Manipulation
    [TargetRpc]
    void Update_IndexOfClient(NetworkConnection target, int index)
    {
        // Forwarding step shared by the RPC bodies in this class: when SendRpcToPeer reports true
        // the method stops here; otherwise it goes on only on the connection whose id is the local
        // connection id.
        if (NetworkServer.SendRpcToPeer(target, nameof(Update_IndexOfClient), index)) return;
        if (target.connectionId != NetworkConnection.LocalConnectionId) return;
        IndexOfClient = index;
    }


    public void ChatBoxOpen_Close()
    {
        chatboxopen = !chatboxopen;

        if (chatboxopen)
        {
            ChatBox_View.SetActive(true);
        }
        else
        {
            ChatBox_View.SetActive(false);
        }

    }

    /// <summary>
    /// Rebuilds the public history view and the name buttons from scratch. Each new child is moved
    /// to sibling index 0, so the last entry ends up on top: [a, b, c] shows as c, b, a.
    /// </summary>
    [ClientRpc] 
    public void ShowChatHistoryOnClients(List<string> mesagelist, List<string> ClientNames)
    {
        NetworkServer.SendRpcToPeers(nameof(ShowChatHistoryOnClients), mesagelist, ClientNames);
        if (mesagelist != null)
        {
            if (ParentofSpawningChatHistory.transform.childCount!=0)
            {

                while (ParentofSpawningChatHistory.transform.childCount != 0)
                {
                    GameObject chl = ParentofSpawningChatHistory.transform.GetChild(0).gameObject;
                    // Detaching before Destroy is needed: Unity destroys at the end of the frame,
                    // so without it childCount would never drop and this loop would not end.
                    chl.transform.parent = null;
                    Destroy(chl);
                    Debug.Log("Destroying :" + ParentofSpawningChatHistory.transform.childCount);
                }
            }
            
            foreach (string message in mesagelist)
            {
                GameObject go = Instantiate(ChatHistoryGO, ParentofSpawningChatHistory.transform);
                go.transform.SetSiblingIndex(0);
                go.GetComponent<Text>().text = message;
                scrollRect.verticalNormalizedPosition = -0.5f;
            }
        }

        if (ClientNames != null)
        {
            if (ParentofSpawningChatBox.transform.childCount != 0)
            {
                Debug.Log("Before Destroy :" + ParentofSpawningChatBox.transform.childCount);
                while (ParentofSpawningChatBox.transform.childCount!=0)
                { 
                    
                    GameObject chl = ParentofSpawningChatBox.transform.GetChild(0).gameObject;
                    chl.transform.parent = null;
                    Destroy(chl);
                    Debug.Log("Destroying :" + ParentofSpawningChatBox.transform.childCount);
                }
                Debug.Log("After Destroy :" + ParentofSpawningChatBox.transform.childCount);
            }
            
            for (int i = 0; i < ClientNames.Count; i++)
            {
                Debug.Log("Array Index :" + i);
                Debug.Log("Index Of Client :" + IndexOfClient);
                // Skips this client's own name. Example: names [Ann, Bob, Cy] with IndexOfClient 1
                // give buttons for Ann and Cy, with Cy on top.
                if ( i != IndexOfClient)
                {

                    GameObject go = Instantiate(SingChatBtn, ParentofSpawningChatBox.transform).gameObject;
                    go.transform.GetChild(0).gameObject.GetComponent<Text>().text = ClientNames[i];
                    go.GetComponent<SingleChatBoxTxt>().Btn_Name = ClientNames[i];
                    go.transform.SetAsFirstSibling();
                    // Tracked for SearchClient, which matches the search text against these
                    // buttons' labels.
                    AllChatButtons.Add(go);
                    Debug.Log("Sssss11 :" + ParentofSpawningChatBox.transform.childCount);
                    Debug.Log("Added :" + i);
                }


            }

        }

    }

    /// <summary>
    /// History-only overload used when a player leaves; the name buttons are then handled
    /// separately by DeletetheBtninChatBox.
    /// </summary>
    [ClientRpc]
    public void ShowChatHistoryOnClients(List<string> mesagelist)
    {
        NetworkServer.SendRpcToPeers(nameof(ShowChatHistoryOnClients), mesagelist);
        if (mesagelist != null)
        {
            if (ParentofSpawningChatHistory.transform.childCount != 0)
            {

                while (ParentofSpawningChatHistory.transform.childCount != 0)
                {
                    GameObject chl = ParentofSpawningChatHistory.transform.GetChild(0).gameObject;
                    chl.transform.parent = null;
                    Destroy(chl);
                    Debug.Log("Destroying :" + ParentofSpawningChatHistory.transform.childCount);
                }
            }

            foreach (string message in mesagelist)
            {
                GameObject go = Instantiate(ChatHistoryGO, ParentofSpawningChatHistory.transform);
                go.transform.SetSiblingIndex(0);
                go.GetComponent<Text>().text = message;
                scrollRect.verticalNormalizedPosition = -0.5f;
            }

        }

    }

    /// <summary>
    /// Adds one public line on top of the history and turns on the notification marker; a null
    /// message only logs.
    /// </summary>
    [ClientRpc]
    void ShowOnClients(string Message)
    {
        NetworkServer.SendRpcToPeers(nameof(ShowOnClients), Message);
        if(Message!=null)
        {
            GameObject go = Instantiate(ChatHistoryGO, ParentofSpawningChatHistory.transform);
            go.transform.SetSiblingIndex(0);
            go.GetComponent<Text>().text = Message;
            scrollRect.verticalNormalizedPosition = -0.5f;
            notificatoionImage.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("Issue.");
        }
    }

    /// <summary>
    /// Runs on the receiver when a private message arrives. It makes sure an individual chat box
    /// exists, creating a hidden one if needed, and asks the server for that box's current
    /// conversation. It then finds the sender's name button, flags it and moves it to the top. If
    /// the box already belongs to the sender, it requests the history again, clears the flag and
    /// calls ActivateNewChat.
    /// </summary>
    [TargetRpc]
    void ShowOnClient_Individually(NetworkConnection target, List<string> Chat,string NameOfSender)
    {
        if (NetworkServer.SendRpcToPeer(target, nameof(ShowOnClient_Individually), Chat, NameOfSender)) return;
        if (target.connectionId != NetworkConnection.LocalConnectionId) return;

        Debug.LogError("entered here 1");

        SingleChatBoxTxt senderChatButton = new SingleChatBoxTxt();
        CustomizeChatBoxManager chatBoxManager = new CustomizeChatBoxManager();

        if (ParentofSpawningChatBoxIndividual.transform.childCount > 0)
        {
            chatBoxManager = ParentofSpawningChatBoxIndividual.transform.GetChild(0)?.GetComponent<CustomizeChatBoxManager>();
        }
        else
        {
            GameObject ChatBox = Instantiate(ChatBox_Individual, ParentofSpawningChatBoxIndividual.transform);
            ChatBox.SetActive(false); 
            chatBoxManager = ChatBox.GetComponent<CustomizeChatBoxManager>();
        }
        Debug.LogError("entered here 2");
        if (chatBoxManager)
        {
            // The reply comes back as UpdateChatHistory_ClientSide, which refreshes or replaces
            // the box depending on whether its title matches.
            GetIndividual_ChatHistory(chatBoxManager.TitleofClient.text);

        }

        // With no name buttons there is nothing to flag.
        if (ParentofSpawningChatBox.transform.childCount < 1) 
        {
            Debug.LogError("Returning from here");
            return;
        }
        for (int i = 0; i < ParentofSpawningChatBox.transform.childCount; i++)
        {
            // Matches on Btn_Name, which ShowChatHistoryOnClients and SearchClient set to the
            // player name, so NameOfSender must be the exact registered name.
            if (NameOfSender == ParentofSpawningChatBox.transform.GetChild(i).GetComponent<SingleChatBoxTxt>().Btn_Name)
            {
                senderChatButton = ParentofSpawningChatBox.transform.GetChild(i).GetComponent<SingleChatBoxTxt>();
                ParentofSpawningChatBox.transform.GetChild(i).GetComponent<SingleChatBoxTxt>().ShowNotification(true);
                Debug.LogError("shhowing notification");
                ParentofSpawningChatBox.transform.GetChild(i).SetSiblingIndex(0);
                notificatoionImage.gameObject.SetActive(true);

                if(senderChatButton.Btn_Name == chatBoxManager.TitleofClient.text)
                {
                    GetIndividual_ChatHistory(chatBoxManager.TitleofClient.text);
                    senderChatButton.ShowNotification(false);
                    chatBoxManager.ActivateNewChat();
                }
              
                break;
            }
        }

    }
    

    /// <summary>
    /// Removes the leaving player's button by comparing its label text, then corrects this client's
    /// index. When the removed position is below IndexOfClient, the arithmetic lowers IndexOfClient
    /// by one. Example: removed 1 and index 3 give dif 2, so indexofremovedclient becomes 3 and
    /// IndexOfClient becomes 2. On later iterations 3 &lt; 2 fails, so the shift happens once per
    /// call, and not at all when there are no buttons.
    /// </summary>
    [ClientRpc]
    public void DeletetheBtninChatBox(string ClientName, int indexofremovedclient)
    {
        NetworkServer.SendRpcToPeers(nameof(DeletetheBtninChatBox), ClientName, indexofremovedclient);
        if (ClientName!=null )
        {
            if (ParentofSpawningChatBox.transform.childCount != 0)
            {
                Debug.Log("Childs are 1 :" + ParentofSpawningChatBox.transform.childCount);
                for (int i = 0; i < ParentofSpawningChatBox.transform.childCount; i++)
                {
                    Debug.Log("Childs are 2 :" + ParentofSpawningChatBox.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.name);

                    Debug.Log("Childs are 3 :" + ParentofSpawningChatBox.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text);

                    Debug.Log("Childs are 4 :" + ClientName);

                    if (ParentofSpawningChatBox.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text == ClientName)
                    {
                        GameObject childofParent = ParentofSpawningChatBox.transform.GetChild(i).gameObject;
                        childofParent.transform.parent = null;
                        Destroy(childofParent);
                        Debug.Log("Deleted and index is :" + i);
                    }
                    if (indexofremovedclient < IndexOfClient)
                    {
                        int dif = IndexOfClient - indexofremovedclient;
                        indexofremovedclient = indexofremovedclient + dif;
                        if (indexofremovedclient == IndexOfClient)
                        {
                            IndexOfClient = indexofremovedclient - 1;
                        }
                    }

                }

            }
        }
            
    }


    /// <summary>
    /// Posts a leave notice and updates clients; sender must be a live connection, and nothing
    /// happens once its identity is gone.
    /// </summary>
    [Server]
    public void HandleLeaveClient(NetworkConnectionToClient sender = null)
    {
        if (ListofChatHistory != null && sender.identity != null)
        {
           
            string connectionMessage = EscapeRichText(sender.identity.GetComponent<PlayerNameInput>().playerName)+ " leave the conversation";
            ListofChatHistory.Add(connectionMessage);
            UpdateSendToClientsFromServer(sender.identity.GetComponent<PlayerNameInput>().playerName);

        }
    }



    /// <summary>
    /// Broadcasts the history first, then removes list entries equal to the name and sends each
    /// one's former position, so clients can adjust their own index.
    /// </summary>
    [Server]
    public void UpdateSendToClientsFromServer(string NameOfClient)
    {
        ShowChatHistoryOnClients(ListofChatHistory);
        for (int i=0;i< ConnectedClientList.Count;i++)
        {
            if (NameOfClient == ConnectedClientList[i])
            {
                int index = i;
                ConnectedClientList.RemoveAt(i);
                DeletetheBtninChatBox(NameOfClient,index);
            }
        }


    }

    /// <summary>
    /// Drops the first room that involves sender, provided both sender and a player named
    /// NameOfClient are registered; a sender in several rooms loses one per call.
    /// </summary>
    [Server]
    public void Delete_Individual_ChatHistory(string NameOfClient,int index, NetworkConnectionToClient sender = null)
    {
        if (connNames.ContainsValue(NameOfClient) && connNames.ContainsKey(sender))
        {
            var value = GetKey(connNames, NameOfClient);
            if (RoomsList != null)
            {
                if (ChecktheRoomListForRoomExistence(sender) != -1)
                {
                    int indexoflist2 = ChecktheRoomListForRoomExistence(sender);
                    RoomsList.RemoveAt(indexoflist2);
                }
            }
        }
    }




    /// <summary>
    /// Stops this client's connection through the network manager.
    /// </summary>
    public void ExitButtonOnClick()
    {

        NetworkManager.singleton.StopClient();
    }


    //Individual Manipulation
    [Client]
    public void SaveClientName(string name)
    {
        ClientNamefor_IndividualChat = name;
        
    }


    /// <summary>
    /// Keeps at most one individual chat box: any existing one is detached and destroyed before a
    /// new one is created and titled with Name.
    /// </summary>
    [Client]
    public void InstantiateChatBox(string Name)
    {
        Debug.Log("ClientName " + Name);
        Debug.Log("Childs are:  : "+ ParentofSpawningChatBoxIndividual.transform.childCount);
        if (ParentofSpawningChatBoxIndividual.transform.childCount < 1)
        {
            GameObject InstantiatedGO = Instantiate(ChatBox_Individual, ParentofSpawningChatBoxIndividual.transform);
            Debug.Log("sssss" + ClientNamefor_IndividualChat);
            InstantiatedGO.GetComponent<CustomizeChatBoxManager>().Client_Name_Setting(Name);
        }
        else
        {
            GameObject child = ParentofSpawningChatBoxIndividual.transform.GetChild(0).gameObject;
            child.transform.parent = null;
            Destroy(child);
            GameObject InstantiatedGO = Instantiate(ChatBox_Individual, ParentofSpawningChatBoxIndividual.transform);
            InstantiatedGO.GetComponent<CustomizeChatBoxManager>().Client_Name_Setting(Name);
        }


    }

    /// <summary>
    /// Finds the room between the caller and the named player and sends its full chat to the caller
    /// only. If either name is unregistered or no room exists yet, no reply is sent.
    /// </summary>
    [Command(requiresAuthority = false)]
    public void GetIndividual_ChatHistory(string ReceiverName,NetworkConnectionToClient sender = null)
    {
        sender ??= NetworkServer.localConnection;
        if (connNames.ContainsValue(ReceiverName) && connNames.ContainsKey(sender))
        {
            NetworkConnectionToClient ReceiverConn = GetKey(connNames, ReceiverName);
            Debug.Log("CMD Server Individually");
            if (RoomsList != null)
            {
                if (ChecktheRoomListForRoomExistence(sender, ReceiverConn) != -1)
                {
                    int index = ChecktheRoomListForRoomExistence(sender, ReceiverConn);
                    UpdateChatHistory_ClientSide(sender, RoomsList[index].Chat, ReceiverName);
                }
            }
        }
    }


    /// <summary>
    /// If the open box is titled ReceiverName, its content is cleared and refilled with the newest
    /// line on top, then ResetPosition is called. Otherwise every existing box is removed and a
    /// fresh one titled ReceiverName is filled.
    /// </summary>
    [TargetRpc]
    public void UpdateChatHistory_ClientSide(NetworkConnection Target, List<string> ChatHistory, string ReceiverName)
    {
        if (NetworkServer.SendRpcToPeer(Target, nameof(UpdateChatHistory_ClientSide), ChatHistory, ReceiverName)) return;
        if (Target.connectionId != NetworkConnection.LocalConnectionId) return;
        
        
        if (ParentofSpawningChatBoxIndividual.transform.GetChild(0)?.GetComponent<CustomizeChatBoxManager>().TitleofClient.text == ReceiverName)
        {
            Debug.Log("Refreshing Chat");
            CustomizeChatBoxManager chatBoxManager=null;

            if (ParentofSpawningChatBoxIndividual.transform.childCount <= 0) return;
           chatBoxManager = ParentofSpawningChatBoxIndividual.transform.GetChild(0)?.GetComponent<CustomizeChatBoxManager>();
            if (chatBoxManager == null)
            {
                Debug.LogError("Returning from chat");
                return;
            }
            foreach (Transform child in chatBoxManager.ContentofChat.transform)
            {
                // Destroy waits until the end of the frame, so enumerating the transform while
                // destroying its children stays valid.
                Destroy(child.gameObject);
            }

            foreach (string s in ChatHistory)
            {
                GameObject go = Instantiate(ChatHistoryGO, chatBoxManager.GetComponent<CustomizeChatBoxManager>().ContentofChat.transform);
                go.transform.SetSiblingIndex(0);
                go.GetComponent<Text>().text = s;
            }
            chatBoxManager.ResetPosition();
        }
        else
        {
            Debug.Log("Generating new Chat");

            while (ParentofSpawningChatBoxIndividual.transform.childCount!=0)
            {
                // Removes children from the last one backwards, detaching each so childCount falls
                // and the loop ends.
                int index = ParentofSpawningChatBoxIndividual.transform.childCount - 1;
                GameObject ch = ParentofSpawningChatBoxIndividual.transform.GetChild(index).gameObject;
                ch.transform.parent = null;
                Destroy(ch);
                Debug.Log("Destroying_Individual :" + ParentofSpawningChatBoxIndividual.transform.childCount);
            }

                GameObject ChatBox = Instantiate(ChatBox_Individual, ParentofSpawningChatBoxIndividual.transform);
                ChatBox.GetComponent<CustomizeChatBoxManager>().Client_Name_Setting(ReceiverName);
                foreach (string s in ChatHistory)
                {
                    GameObject go = Instantiate(ChatHistoryGO, ChatBox.GetComponent<CustomizeChatBoxManager>().ContentofChat.transform);
                    go.transform.SetSiblingIndex(0);
                    go.GetComponent<Text>().text = s;
                }

            
        }
    }



    /// <summary>
    /// Clears and destroys the open individual chat box.
    /// </summary>
    [Client]
    public void ClosetheInstantiatedChatBox()
    {

        if (ParentofSpawningChatBoxIndividual.transform.GetChild(0)?.gameObject)
        {
            GameObject childtoDelete = ParentofSpawningChatBoxIndividual.transform.GetChild(0).gameObject;
            childtoDelete.GetComponent<CustomizeChatBoxManager>().Clear();
            childtoDelete.transform.parent = null;
            Destroy(childtoDelete);
        }
    }


    /// <summary>
    /// Compares the search text against button labels, exactly and case-sensitively. A hit replaces
    /// that button with a new one at the top of the list. A miss shows the not-found toast, and
    /// empty text shows the enter-name toast.
    /// </summary>
    [Client]
    public void SearchClient()
    { 
        Debug.Log("going in the loop  :::" + AllChatButtons.Count);
        if (AllChatButtons != null)
        {
            if (SearchPlayer.text != "")
            {
                for (int i = 0; i < AllChatButtons.Count; i++)
                {
                    if (AllChatButtons[i] != null)
                    {
                        if (AllChatButtons[i].transform.GetChild(0).gameObject.GetComponent<Text>()?.text == SearchPlayer.text)
                        {
                            Destroy(AllChatButtons[i]);
                            AllChatButtons.RemoveAt(i);

                            GameObject chatBtn = Instantiate(SingChatBtn, ParentofSpawningChatBox.transform).gameObject;
                            chatBtn.transform.SetAsFirstSibling();

                            chatBtn.transform.GetChild(0).gameObject.GetComponent<Text>().text = SearchPlayer.text;
                            chatBtn.GetComponent<SingleChatBoxTxt>().Btn_Name = SearchPlayer.text;
                            AllChatButtons.Add(chatBtn);
                            UserFound = true;
                            break;
                        }
                        else
                        {
                            // Reset on each mismatch; the break above keeps a match from being
                            // overwritten.
                            UserFound = false;
                        }

                    }

                }

                if(!UserFound)
                {
                    StartCoroutine(ShowToast(NotFoundSearchPnl));
                }
            }
            else
            {
                StartCoroutine(ShowToast(EnterUserNamePnl));
            }
        }

    }

    //Toast Declarations
    [SerializeField] private Transform NotFoundSearchPnl;
    [SerializeField] private Transform EnterUserNamePnl;
    /// <summary>
    /// Result of the last search, read right after the loop.
    /// </summary>
    private bool UserFound = false;
    /// <summary>
    /// Shows the toast at full opacity for half a second, then lowers alpha by the frame time each
    /// frame. The fade therefore takes about one second before alpha is pinned to 0.
    /// </summary>
    IEnumerator ShowToast(Transform Searchpnl)
    {
        Image toastImg = Searchpnl.GetChild(0).GetComponent<Image>();
        Text toastText = Searchpnl.GetChild(0).GetChild(0).GetComponent<Text>();

        float alpha = 1;
        toastImg.color = Color.white;
        toastText.color = Color.white;


        yield return new WaitForSeconds(0.5f);
        while (alpha >= 0f)
        {

            toastImg.color = new Color(1, 1, 1, alpha);
            toastText.color = new Color(1, 1, 1, alpha);
            alpha -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        toastImg.color = new Color(1, 1, 1, 0);
        toastText.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// Enables the send button only while the input holds non-whitespace text.
    /// </summary>
    public void ToggleButton(string input)
    {
        sendButton.interactable = !string.IsNullOrWhiteSpace(input);
    }

    /// <summary>
    /// Sends only when editing ended with Enter, keypad Enter or Submit in this frame, so clicking
    /// away from the field does not send.
    /// </summary>
    public void OnEndEdit(string input)
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetButtonDown("Submit"))
        {
            SendMessage();
        }
    }



    /// <summary>
    /// Sends the trimmed text, then clears the field and refocuses it for the next message; blank
    /// text leaves the field untouched.
    /// </summary>
    public void SendMessage()
    {
        if (!string.IsNullOrWhiteSpace(chatMessage.text.Trim()))
        {
            CmdSend(chatMessage.text.Trim());
            chatMessage.text = string.Empty;
            chatMessage.ActivateInputField();
        }
    }
    
    /// <summary>
    /// Private send from the given input field to the player titled TitleofOtherclient; a null or
    /// destroyed field is ignored.
    /// </summary>
    public void SendMessage_Individually(InputField chatMssage,string TitleofOtherclient)
    {
        Debug.Log("Sending message Individually");
        if (!chatMssage) return;
        if (!string.IsNullOrWhiteSpace(chatMssage.text))
        {
            Debug.Log("Sending..................");
            CmdSend_Message_Individually(chatMssage.text.Trim(),TitleofOtherclient);
            chatMssage.text = string.Empty;
            chatMssage.ActivateInputField();
        }
    }

    public void EnableChat()
    {
        chatCanvas.SetActive(true);
    }

    /// <summary>
    /// Drives the Animator bool "Open" and hides the chat button while the panel is open. Player
    /// controls are disabled until it closes, and both states reset the scroll and hide the
    /// notification marker.
    /// </summary>
    public void OpenChat(bool val)
    {
        ChatHolder?.GetComponent<Animator>().SetBool("Open", val);
        chatBtnObj.SetActive(!val);
        if (val)
        {
            CaldemexManager.instance?.characterController?.DisableControls();
            scrollRect.verticalNormalizedPosition = -0.5f;
            notificatoionImage?.gameObject.SetActive(false);
        }
        else
        {
            CaldemexManager.instance?.characterController?.EnableControls();
            scrollRect.verticalNormalizedPosition = -0.5f;
            notificatoionImage?.gameObject.SetActive(false);
        }
    }
}
