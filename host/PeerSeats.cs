// The host's "peer <name> sit <seat>": another player taking a seat, as its client's scripts do.
using System.Collections.Generic;
using Mirror;

namespace Host
{
    sealed partial class Session
    {
        void PeerSit(NetworkConnectionToClient conn, List<string> words, string line)
        {
            throw new HostError("peer sit is not built yet");
        }
    }
}
