/*
 * A room record: sender and receiver connections plus the chat lines.
 */
using System.Collections.Generic;
using Mirror;

public class Rooms
{
    public NetworkConnectionToClient SenderConn;
    public NetworkConnectionToClient ReceiverConn;
    public List<string> Chat = new List<string>();
}
