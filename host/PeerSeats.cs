// The host's "peer <name> sit <seat>": another player asking whether a seat is free and taking it
// (the seat child's name, e.g. "10" or "20_1"), as its client's PlayerRaycasting does; "peer <name> sit"
// alone stands it up again.
using System.Collections.Generic;
using System.Linq;
using Mirror;
using UnityEngine;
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
            var prefix = SceneManager.GetActiveScene().name + "_" + seat.parent.name + "_";
            // as its client's PlayerRaycasting does on looking at the seat: ask the server whether it is free
            conn.Command(spawn, nameof(ServerSpawnMan.CmdCheckSittingPositionOccupiedorNot), 0, 0, seat.parent.tag, seat.parent.Cast<Transform>().Select(s => prefix + s.name).ToArray());
            conn.Command(spawn, nameof(ServerSpawnMan.Adding_SeatNameOnServer), prefix + seat.name);
        }
    }
}
