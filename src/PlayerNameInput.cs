using System.Collections.Generic;
using UnityEngine;
using Mirror;
public class PlayerNameInput : NetworkBehaviour
{
    #region PlayerNamesStaticHashSet
    internal static readonly HashSet<string> playerNames = new HashSet<string>();

    [UnityEngine.RuntimeInitializeOnLoadMethodAttribute]
    static void ResetStatics()
    {
        playerNames.Clear();
    }
    #endregion

    #region PlayerNameRefresh
    [SerializeField]
    [SyncVar]
    internal string playerName;

    #endregion

    // Called on Server when the Player is Authenticated or Enters the game
    public override void OnStartServer() => playerName = (string)connectionToClient.authenticationData;

    // Basically when 'OnStartLocalPlayer()' is Called on the Client-side
    public override void OnStartLocalPlayer() => ChatMenuUI.localPlayerName = playerName;

    // Called 'From Client' to update the playerName on the Server
    [Command]
    public void CmdUpdatePlayerName(string _name)
    {
        // Names stay unique across all connected players
        if (IsNameTaken(_name, playerName))
            return;

        if (playerName != null)
            playerNames.Remove(playerName);
        playerNames.Add(_name);
        connectionToClient.authenticationData = _name;

        playerName = _name; // SyncVar
        if (isLocalPlayer)
            ChatMenuUI.localPlayerName = playerName; // Putting Local to have the desired Result..
    }

    private static bool IsNameTaken(string name, string ownName)
    {
        foreach (string existing in playerNames)
        {
            if (existing != ownName && existing != null && existing.Equals(name, System.StringComparison.InvariantCultureIgnoreCase))
                return true;
        }
        return false;
    }

    public void SetNameOutside(string name)
    {
        playerName = name;
        ChatMenuUI.localPlayerName = playerName;
    }
}
