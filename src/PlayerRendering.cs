/*
 * Relays a player's raw texture bytes through the server to every client, which shows them on the
 * sending player's screen object. The owning client calls PlayerVideoEnabled, which sends a
 * command, and the server rebroadcasts the bytes with the sender's identity. Each remote client
 * then loads the bytes onto child 5 of that player. DisablePlayerRendering takes the same
 * command-then-broadcast route to hide that screen everywhere.
 */
using Mirror;
using Newtonsoft.Json;
using System;
using System.Text;
using UnityEngine;

public class PlayerRendering : NetworkBehaviour
{
    /// <summary>
    /// When true, RpcUpdateVideoTexture returns early on this client, so the sender does not reload
    /// its own frame.
    /// </summary>
    private bool isSender;
    private Texture2D videoTex;

    public void PlayerVideoEnabled(Texture2D rendTexture, bool isPlayer)
    {
        isSender = isPlayer;
        // Raw bytes carry no width or format. Receivers must therefore hold a texture of the same
        // size and format, or LoadRawTextureData will reject the data.
        byte[] data = rendTexture.GetRawTextureData();
        CmdVideoTextureUpdate(data);
    }

    byte[] SerializeObject<T>(T objectToSerialize)
    {
        string json = JsonConvert.SerializeObject(objectToSerialize);
        return Encoding.UTF8.GetBytes(json);
    }

    [Command]
    void CmdVideoTextureUpdate(byte[] data, NetworkConnectionToClient sender = null)
    {
        sender ??= NetworkServer.localConnection;
        SendingDataToAllClients(data, sender);
    }

    [ClientRpc]
    void RpcUpdateVideoTexture(byte[] data, NetworkIdentity target)
    {
        NetworkServer.SendRpcToPeers(nameof(RpcUpdateVideoTexture), data, target);
        if (isSender)
            return;

        if (videoTex == null) videoTex = new Texture2D(640, 480);
        videoTex.LoadRawTextureData(data);
        videoTex.Apply();

        // The screen is child 5 of the sending player's object, and its renderer sits on that
        // screen's child 1. Both are switched on when a frame arrives while they are inactive.
        Transform screenTransform = target.gameObject.transform.GetChild(5);
        screenTransform.GetChild(1).GetComponent<MeshRenderer>().material.mainTexture = videoTex;
        if (!screenTransform.gameObject.activeInHierarchy)
        {
            screenTransform.gameObject.SetActive(true);
            screenTransform.GetChild(1).gameObject.SetActive(true);
        }
    }

    [Server]
    void SendingDataToAllClients(byte[] data, NetworkConnectionToClient sender = null)
    {
        RpcUpdateVideoTexture(data, sender.identity);
    }

    T DeserializeObject<T>(byte[] dataStream)
    {
        string json = Encoding.UTF8.GetString(dataStream);
        return JsonConvert.DeserializeObject<T>(json);
    }

    sealed class VersionFixer : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            string exeAssembly = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            if (assemblyName != exeAssembly)
            {
                assemblyName = exeAssembly;
            }
            return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
        }
    }

    public void DisablePlayerRendering()
    {
        WebCamDisableCommand();
    }

    [Command]
    void WebCamDisableCommand(NetworkConnectionToClient sender = null)
    {
        sender ??= NetworkServer.localConnection;
        SendingDataToAllClients(sender);
    }

    [Server]
    void SendingDataToAllClients(NetworkConnectionToClient sender = null)
    {
        WebCamDisableOnAllClients(sender.identity);
    }

    [ClientRpc]
    void WebCamDisableOnAllClients(NetworkIdentity target)
    {
        NetworkServer.SendRpcToPeers(nameof(WebCamDisableOnAllClients), target);
        Transform screenTransform = target.gameObject.transform.GetChild(5);
        screenTransform.gameObject.SetActive(false);
        screenTransform.GetChild(1).gameObject.SetActive(false);
    }
}
