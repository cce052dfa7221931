// Stand-in for the networking library's method and field attributes (Mirror.Server, Client,
// ServerCallback, ClientCallback, Command, ClientRpc, TargetRpc, SyncVar). The library's code
// generator is not part of this stand-in: the attributes only mark the code, and Commands and RPCs
// run as plain method calls in the one process that is both server and local client.
using System;

namespace Mirror
{
    [AttributeUsage(AttributeTargets.Method)] public class ServerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ServerCallbackAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientCallbackAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public int channel;
        /// <summary>When false, any client may call the command, not only the object's owner.</summary>
        public bool requiresAuthority = true;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
        public int channel;
        public bool includeOwner = true;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class TargetRpcAttribute : Attribute
    {
        public int channel;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
        /// <summary>Name of a method (old value, new value) called on clients when the value changes.</summary>
        public string hook;
    }
}
