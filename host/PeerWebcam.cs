// The host's "peer <name> webcam on|off": what another player's client sends when its webcam runs and stops.
using System.Collections.Generic;
using Mirror;

namespace Host
{
    sealed partial class Session
    {
        void PeerWebcam(NetworkConnectionToClient conn, List<string> words, string line)
        {
            throw new HostError("peer webcam is not built yet");
        }
    }
}
