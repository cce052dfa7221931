// The host's "peer <name> webcam on|off": what another player's client sends when its webcam runs and stops.
using System.Collections.Generic;
using Mirror;
using UnityEngine;

namespace Host
{
    sealed partial class Session
    {
        void PeerWebcam(NetworkConnectionToClient conn, List<string> words, string line)
        {
            var rendering = conn.identity?.GetComponent<PlayerRendering>() ?? throw new HostError($"'{words[1]}' has no player");
            if (words.Count > 3 && words[3] == "on")
                // one frame of its camera (640x480, as WebCamRender copies it)
                conn.Command(rendering, "CmdVideoTextureUpdate", new Texture2D(640, 480).GetRawTextureData());
            else if (words.Count > 3 && words[3] == "off") conn.Command(rendering, "WebCamDisableCommand");
            else throw new HostError("peer <name> webcam on|off");
        }
    }
}
