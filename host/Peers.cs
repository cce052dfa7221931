// The host's "peer" lines: other players connected to this server, sending what their clients
// would send (authentication with a name, then what their scripts send when they start; chat
// commands; disconnecting), with what the server sends back to them printed.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mirror;
using UnityEngine;

namespace Host
{
    sealed partial class Session
    {
        void Peer(List<string> words, string line)
        {
            if (words.Count >= 3 && words[1] == "join") { Join(words[2]); return; }
            if (words.Count < 3) throw new HostError("peer join <name> | peer <name> say|tell|sit|webcam|leave ...");
            if (!peers.TryGetValue(words[1], out var conn)) throw new HostError($"no peer '{words[1]}'");
            switch (words[2])
            {
                case "say": conn.Command(ChatMenuUI.instance, "CmdSend", Rest(line, 3)); break;
                case "tell": conn.Command(ChatMenuUI.instance, "CmdSend_Message_Individually", Rest(line, 4), words[3]); break;
                case "leave": peers.Remove(words[1]); conn.Disconnect(); break;
                case "sit": PeerSit(conn, words, line); break;
                case "webcam": PeerWebcam(conn, words, line); break;
                default: throw new HostError($"unknown peer action '{words[2]}'");
            }
        }

        void Join(string name)
        {
            var conn = NetworkServer.ConnectPeer(name);
            peers[name] = conn;
            conn.SendToServer(new MyChatAuthenticator.AuthRequestMessage { authUsername = name });
            EngineHost.Run(0.1f, Frame);
            if (conn.identity == null) return;
            // what the peer's chat client sends when it starts
            conn.Command(ChatMenuUI.instance, "Update_Connections_Dictionary");
            conn.Command(ChatMenuUI.instance, "CmdGetChatHistory", new List<string>());
        }

        static string Describe(object message)
        {
            if (message is RpcMessage rpc)
                return $"{rpc.method}({string.Join(", ", rpc.args.Select(a => a is List<string> l ? "[" + string.Join(" | ", l) + "]" : a is byte[] b ? b.Length + " bytes" : a))})";
            var fields = message.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
            return message.GetType().Name + " { " + string.Join(", ", fields.Select(f => $"{f.Name} = {f.GetValue(message)}")) + " }";
        }
    }
}
