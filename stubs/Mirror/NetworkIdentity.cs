// Stand-in for the networking library's NetworkIdentity (Mirror.NetworkIdentity): the component that
// makes an object known to the network. It gets a unique netId when the server spawns it and tells
// whether this process runs it as server, as client, as the local player, and who owns it.
using System;
using System.Linq;
using UnityEngine;

namespace Mirror
{
    public sealed class NetworkIdentity : MonoBehaviour
    {
        /// <summary>Unique id given when spawned; 0 while not spawned.</summary>
        [field: NonSerialized] public uint netId { get; internal set; }
        [field: NonSerialized] public bool isServer { get; internal set; }
        [field: NonSerialized] public bool isClient { get; internal set; }
        /// <summary>True on the host's own client for the object that is its player.</summary>
        [field: NonSerialized] public bool isLocalPlayer { get; internal set; }
        /// <summary>True on the host's own client for objects its connection owns.</summary>
        [field: NonSerialized] public bool isOwned { get; internal set; }
        public bool hasAuthority => isOwned;
        /// <summary>On the server: the connection that owns this object (a player's connection), or null.</summary>
        [field: NonSerialized] public NetworkConnectionToClient connectionToClient { get; internal set; }
        /// <summary>On the host's own client: its connection to the server, for objects it owns.</summary>
        [field: NonSerialized] public NetworkConnection connectionToServer { get; internal set; }

        [NonSerialized] internal bool isSceneObject;
        [NonSerialized] internal string sceneKey;
        [NonSerialized] internal bool destroying;

        /// <summary>The NetworkBehaviours this identity drives (on its object and children without their own identity).</summary>
        internal NetworkBehaviour[] Behaviours =>
            GetComponentsInChildren<NetworkBehaviour>(true).Where(b => b.netIdentity == this).ToArray();

        protected internal override void EngineAwake() => NetworkServer.HookScenes();

        // Destroyed without NetworkServer.Destroy (a scene unloading, or a plain Destroy): forgotten quietly.
        protected internal override void EngineOnDestroy() => NetworkServer.Forget(this);

        internal void Each(Action<NetworkBehaviour> callback)
        {
            foreach (var b in Behaviours) NetLoop.Safe(() => callback(b));
        }

        internal void ResetState()
        {
            netId = 0;
            isServer = isClient = isLocalPlayer = isOwned = false;
            connectionToClient = null;
            connectionToServer = null;
        }
    }
}
