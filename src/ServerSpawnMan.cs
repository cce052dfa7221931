/*
 * Tracks seat occupancy on the server through each player's `GetSceneItemIndex.Scene_ItemIndex`.
 * Clients set or clear the seat name on their own player, and they ask whether a seat is free. The
 * server answers that question by counting how many connected players carry the requested name(s).
 * The answer goes back to the asking connection through `SetValueOnClient`, which updates
 * `PlayerRaycasting`. `instance` is set on both server and client start, and the object survives
 * scene loads.
 */
using UnityEngine;
using Mirror;
public class ServerSpawnMan : NetworkBehaviour
{
    public static ServerSpawnMan instance;
    public string DoubleString;
    public string Temp_String;
    private string[] substrings;
    private char[] delimiter = { '_' };

    public override void OnStartServer()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }
    public override void OnStartClient()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Any client may call this, even without owning this object; Mirror fills `sender` with the
    /// calling connection.
    /// </summary>
    [Command(requiresAuthority = false)] // cannot be RequireAuthority..
    public void Sitting_Clear(NetworkConnectionToClient sender = null)
    {
        // When called without a sender, the host's local connection is used instead.
        sender ??= NetworkServer.localConnection;
        foreach (NetworkConnectionToClient otherConnection in NetworkServer.connections.Values)
        {
            NetworkIdentity otherIdentity = otherConnection.identity;
            NetworkIdentity myIdentity = sender.identity;
            // The only connection matched is the one whose player identity equals the sender's, so
            // the sender clears only their own seat.
            if (otherIdentity != null && otherIdentity == myIdentity)
            {
                otherIdentity.gameObject.GetComponent<GetSceneItemIndex>().Scene_ItemIndex = "";
            }
        }
    }


    [Command(requiresAuthority = false)] // cannot be RequireAuthority..
    public void Adding_SeatNameOnServer(string NameOfScene_Chair, NetworkConnectionToClient sender = null)
    {
        sender ??= NetworkServer.localConnection;
        foreach (NetworkConnectionToClient otherConnection in NetworkServer.connections.Values)
        {
            NetworkIdentity otherIdentity = otherConnection.identity;
            NetworkIdentity myIdentity = sender.identity;
            if (otherIdentity != null && otherIdentity == myIdentity)
            {
                otherIdentity.gameObject.GetComponent<GetSceneItemIndex>().Scene_ItemIndex = NameOfScene_Chair;
            }
        }
    }

    [Command(requiresAuthority = false)] // cannot be RequireAuthority..
    public void CmdCheckSittingPositionOccupiedorNot(int valforsit, int counterfordouble, string TagofItem, string[] NameforSearching, NetworkConnectionToClient sender = null)
    {
        sender ??= NetworkServer.localConnection;
        // The passed `valforsit` and `counterfordouble` values are overwritten here, so only the
        // tag and names affect the result.
        counterfordouble = 0;
        valforsit = 0;
        DoubleString = "";
        // A single seat is checked only with one name; any other tag or array length falls through
        // and sends no reply. Example: if exactly one player carries the name, the reply is (0,
        // 0); if zero or two carry it, the reply is (0, 1).
        if (TagofItem == "SittingItems" && NameforSearching.Length == 1)
        {
            foreach (NetworkConnectionToClient otherConnection in NetworkServer.connections.Values)
            {
                NetworkIdentity otherIdentity = otherConnection.identity;
                if (otherIdentity != null && otherIdentity.gameObject.GetComponent<GetSceneItemIndex>().Scene_ItemIndex == NameforSearching[0])
                {
                    counterfordouble++;
                }
            }
            if (counterfordouble == 1)
            {
                valforsit = 0;
                SetValueOnClient(sender, valforsit, 0);
            }
            else
            {
                valforsit = 0;
                SetValueOnClient(sender, valforsit, 1);
            }
        }
        else if (TagofItem == "SittingItemDouble" && NameforSearching.Length == 2)
        {
            foreach (NetworkConnectionToClient otherConnection in NetworkServer.connections.Values)
            {
                NetworkIdentity otherIdentity = otherConnection.identity;
                // Each player is compared against both names, so the count can reach 2 or more.
                // `DoubleString` ends up holding the last matched name in iteration order.
                for (int i = 0; i < NameforSearching.Length; i++)
                {
                    if (otherIdentity != null && otherIdentity.gameObject.GetComponent<GetSceneItemIndex>().Scene_ItemIndex == NameforSearching[i])
                    {
                        counterfordouble++;
                        DoubleString = NameforSearching[i];
                    }
                }
            }
            // The fifth underscore-separated field of the matched name sets `valforsit`. For
            // example, "a_b_c_d_0" gives 1 and "a_b_c_d_1" gives 0; any other value keeps 0, and
            // fewer than five fields would throw.
            if (DoubleString != "")
            {
                substrings = DoubleString.Split(delimiter);
                if (substrings[4] == "0")
                {
                    valforsit = 1;
                }
                else if (substrings[4] == "1")
                {
                    valforsit = 0;
                }
            }
            // One match replies (valforsit from the name, 1), no match replies (0, 1), and two
            // matches reply (1, 0). Three or more matches send nothing.
            if (counterfordouble == 1)
                SetValueOnClient(sender, valforsit, 1);
            else if (counterfordouble == 0)
            {
                valforsit = 0;
                SetValueOnClient(sender, valforsit, 1);
            }
            else if (counterfordouble == 2)
            {
                valforsit = 1;
                SetValueOnClient(sender, valforsit, 0);
            }
        }
    }

    [TargetRpc] // This Rpc Can be Only Called From Server and Executed on Target Client
    public void SetValueOnClient(NetworkConnection sender, int ValueForSitting, int canSit)
    {
        // If this call returns true, the method stops without touching local state. Otherwise only
        // the local connection goes on to update `PlayerRaycasting`.
        if (NetworkServer.SendRpcToPeer(sender, nameof(SetValueOnClient), ValueForSitting, canSit)) return;
        if (sender.connectionId != NetworkConnection.LocalConnectionId) return;
        // `canSit` 1 sets `issittingbol` true and 0 sets it false; any other value changes
        // nothing.
        if (canSit == 1)
        {
            PlayerRaycasting.instance.issittingbol = true;
            PlayerRaycasting.instance.ValueforSit = ValueForSitting;
        }
        if (canSit == 0)
        {
            PlayerRaycasting.instance.issittingbol = false;
            PlayerRaycasting.instance.ValueforSit = ValueForSitting;
        }
    }
}
