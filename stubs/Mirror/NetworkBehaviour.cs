// Stand-in for the networking library's NetworkBehaviour (Mirror.NetworkBehaviour): a script on a
// networked object, with the state of its NetworkIdentity and the start/stop callbacks the library
// calls. Commands and RPCs declared on it are plain methods here (no code generator).
using System;
using UnityEngine;

namespace Mirror
{
    public class NetworkBehaviour : MonoBehaviour
    {
        [NonSerialized] NetworkIdentity identityCache;

        /// <summary>The NetworkIdentity on this object or the nearest parent.</summary>
        public NetworkIdentity netIdentity
        {
            get
            {
                if (identityCache == null) identityCache = GetComponentInParent<NetworkIdentity>();
                return identityCache;
            }
        }

        public bool isServer => netIdentity != null && netIdentity.isServer;
        public bool isClient => netIdentity != null && netIdentity.isClient;
        public bool isLocalPlayer => netIdentity != null && netIdentity.isLocalPlayer;
        public bool isOwned => netIdentity != null && netIdentity.isOwned;
        public bool hasAuthority => isOwned;
        public uint netId => netIdentity != null ? netIdentity.netId : 0;
        public NetworkConnectionToClient connectionToClient => netIdentity != null ? netIdentity.connectionToClient : null;
        public NetworkConnection connectionToServer => netIdentity != null ? netIdentity.connectionToServer : null;

        /// <summary>On the server, when the object is spawned (scene objects: when the server starts or their scene loads).</summary>
        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }
        /// <summary>On the host's own client, when the object becomes visible to it.</summary>
        public virtual void OnStartClient() { }
        public virtual void OnStopClient() { }
        /// <summary>On the host's own client, for its player object, after OnStartClient and OnStartAuthority.</summary>
        public virtual void OnStartLocalPlayer() { }
        public virtual void OnStopLocalPlayer() { }
        /// <summary>On the host's own client, for objects its connection owns.</summary>
        public virtual void OnStartAuthority() { }
        public virtual void OnStopAuthority() { }
    }
}
