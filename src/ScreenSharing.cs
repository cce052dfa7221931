/*
 * Toggles a local screen-sharing state behind a button and relays raw frame bytes from the sharer
 * through the server to the other clients. ShareScreen switches the button label and flags.
 * PlayerVideoEnabled sends a frame as a command, the server rebroadcasts it with the sender's
 * identity, and each remote client draws it on that sender's screen child. A fading toast appears
 * when sharing is refused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using System.Text;
using System;
using Newtonsoft.Json;
using UnityEngine.UI;

public class ScreenSharing : NetworkBehaviour
{
    private bool isSender;
    private Texture2D videoTex;

    private bool isSharingScreen;
    bool canShareScreen = true;

    [SerializeField]
    Transform toast;
    [SerializeField]
    Dropdown myScreensDropdown;

    /// <summary>
    /// A press while idle and allowed sets the label to Stop Sharing and marks sharing. A press
    /// while sharing restores the label to Share and allows sharing again. A press while idle and
    /// not allowed shows the toast.
    /// </summary>
    public void ShareScreen()
    {
        if (!isSharingScreen && canShareScreen)
        {
            GameplayUIManager.instance.shareSceenButton.transform.GetChild(0).GetComponent<Text>().text = "Stop Sharing";
            isSharingScreen = true;
            canShareScreen = false;
        }
        else if(!isSharingScreen && !canShareScreen)
        {
            StartCoroutine(ToastMsg());
        }
        else
        {
            GameplayUIManager.instance.shareSceenButton.transform.GetChild(0).GetComponent<Text>().text = "Share";
            isSharingScreen = false;
            canShareScreen = true;
        }
    }

    /// <summary>
    /// Shows the toast fully opaque for half a second, then lowers alpha by the frame time each
    /// frame, so it fades over about one second. At 60 fps that is about 60 steps of 0.017. The
    /// last step can drop below zero, so alpha is set to exactly 0 afterward.
    /// </summary>
    IEnumerator ToastMsg()
    {
        float alpha = 1.0f;

        toast.GetComponent<Image>().color = Color.white;
        toast.GetChild(0).GetComponent<Text>().color = Color.white;

        yield return new WaitForSeconds(0.5f);
        while (alpha > 0)
        {
            toast.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
            toast.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, alpha);
            alpha -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        toast.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        toast.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, 0);
    }

    public void PlayerVideoEnabled(Texture2D rendTexture, bool isPlayer)
    {
        isSender = isPlayer;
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
        // Set only on the client that called PlayerVideoEnabled with true, so that client ignores
        // its own frame.
        if (isSender)
            return;

        if (videoTex == null) videoTex = new Texture2D(640, 480);
        videoTex.LoadRawTextureData(data);
        videoTex.Apply();

        // Child 5 of the sender's object holds the screen, and its child 1 renders the frame; both
        // are switched on if hidden.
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
}
