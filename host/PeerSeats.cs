// The host's "peer <name> sit <seat>": another player taking a seat (the seat child's name, e.g. "10"
// or "20_1"), as its client's PlayerRaycasting does; "peer <name> sit" alone stands it up again.
using System.Collections.Generic;
using Mirror;
using UnityEngine.SceneManagement;

namespace Host
{
    sealed partial class Session
    {
        void PeerSit(NetworkConnectionToClient conn, List<string> words, string line)
        {
            var spawn = ServerSpawnMan.instance ?? throw new HostError("no ServerSpawnMan");
            if (words.Count < 4) { conn.Command(spawn, nameof(ServerSpawnMan.Sitting_Clear)); return; }
            var seat = Find(words[3]).transform;
            if (seat.parent == null) throw new HostError($"'{words[3]}' is not a seat");
            conn.Command(spawn, nameof(ServerSpawnMan.Adding_SeatNameOnServer), SceneManager.GetActiveScene().name + "_" + seat.parent.name + "_" + seat.name);
        }
    }
}
