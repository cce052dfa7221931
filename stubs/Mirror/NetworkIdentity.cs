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
        [field: NonSerialized] public uint netId { get; internal set; }
        [field: NonSerialized] public bool isServer { get; internal set; }
        [field: NonSerialized] public bool isClient { get; internal set; }
        [field: NonSerialized] public bool isLocalPlayer { get; internal set; }
        [field: NonSerialized] public bool isOwned { get; internal set; }
        public bool hasAuthority => isOwned;
        [field: NonSerialized] public NetworkConnectionToClient connectionToClient { get; internal set; }
        [field: NonSerialized] public NetworkConnection connectionToServer { get; internal set; }

        [NonSerialized] internal bool isSceneObject;
        [NonSerialized] internal string sceneKey;
        [NonSerialized] internal bool destroying;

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
