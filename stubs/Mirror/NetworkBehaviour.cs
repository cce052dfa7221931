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

        public NetworkIdentity netIdentity
        {
            get
            {
                if (identityCache == null) identityCache = GetComponentInParent<NetworkIdentity>();
                return identityCache;
            }
        }

        public bool isLocalPlayer => netIdentity != null && netIdentity.isLocalPlayer;
        public bool isOwned => netIdentity != null && netIdentity.isOwned;
        public bool hasAuthority => isOwned;
        public NetworkConnectionToClient connectionToClient => netIdentity != null ? netIdentity.connectionToClient : null;

        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStopClient() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual void OnStopLocalPlayer() { }
        public virtual void OnStartAuthority() { }
        public virtual void OnStopAuthority() { }
    }
}
