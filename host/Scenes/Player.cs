// The player prefab (spawned by the network manager for every player) and its camera rig prefab,
// with what the scripts look up on them by component and by child index.
using Mirror;
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Characters.ThirdPerson;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static GameObject playerPrefab;

        /// <summary>The player prefab; made once, kept for the run as an asset.</summary>
        static GameObject PlayerPrefab()
        {
            if (playerPrefab) return playerPrefab;
            var player = Prefab("Player");
            player.tag = "Player";
            player.Add<NetworkIdentity>();
            var body = player.Add<Rigidbody>();
            player.Box(new Vector3(0.6f, 1.8f, 0.6f));
            player.Add<Animator>();
            player.Add<ThirdPersonCharacter>();
            player.Add<ThirdPersonUserControl>();
            player.Add<PlayerNameInput>();
            player.Add<GetSceneItemIndex>();
            var controller = player.Add<CustomCharacterController>();
            controller.myRigidbody = body;
            controller.playerCameraObj = CameraRigPrefab();
            controller.Set("getURL", Api + "players/");
            PlayerBodies(player, controller);
            PlayerSharing(player, controller);
            return playerPrefab = player;
        }

        /// <summary>The free-look rig: child 0 the pivot, holding the main camera.</summary>
        static GameObject CameraRigPrefab()
        {
            var rig = Prefab("FreeLookCameraRig");
            rig.Add<FreeLookCam>();
            var pivot = Obj("Pivot", rig.transform, new Vector3(0, 1.6f, 0));
            var cam = Obj("MainCamera", pivot.transform).Tagged("MainCamera");
            cam.transform.localPosition = new Vector3(0, 0, -3f);
            cam.Add<Camera>();
            cam.Add<Animator>();
            return rig;
        }

        /// <summary>The CaldemexManager of a scene (default position, fade camera, off-screen indicator), linked to the network manager as the scripts expect.</summary>
        static CaldemexManager Caldemex(bool placePlayer = false)
        {
            var manager = Obj("CaldemexManager").Add<CaldemexManager>();
            manager.CheckForDefaultPositionsInStart = placePlayer;
            manager.defaultPositions = new[] { Obj("DefaultPosition").transform };
            var fade = Obj("FadeCamera", null, typeof(Camera), typeof(Animator));
            manager.cameraforFade = fade.Add<Fader>().Set("overlay", Image("FadeOverlay", UI("FadeCanvas", fade.transform).transform));
            manager.offScreenIndicator = Obj("OffScreenIndicator").Add<OffScreenIndicator>();
            return manager;
        }
    }
}
