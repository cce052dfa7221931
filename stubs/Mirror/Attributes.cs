// Stand-in for the networking library's attributes (Mirror.Server, Client, ClientCallback, Command,
// ClientRpc, TargetRpc, SyncVar): no code generator, they only mark the code; Commands and RPCs are plain calls.
using System;

namespace Mirror
{
    public class ServerAttribute : Attribute { }
    public class ClientAttribute : Attribute { }
    public class ClientCallbackAttribute : Attribute { }
    public class CommandAttribute : Attribute { public bool requiresAuthority = true; }
    public class ClientRpcAttribute : Attribute { }
    public class TargetRpcAttribute : Attribute { }
    public class SyncVarAttribute : Attribute { public string hook; }
}
