// The parts of webcam and screen sharing: their buttons and the player's webcam screen;
// and a body with hand IK.
using Mirror;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static void SharingUI(GameplayUIManager ui, Transform canvas)
        {
            ui.swithcScreenButton = Button("SwitchScreenButton", canvas, "Video Share", Object.FindObjectOfType<CaldemexManager>(), "Screenswitching");
            ui.shareSceenButton = Button("ShareScreenButton", canvas, "Share");
            var toast = Image("ShareToast", canvas);
            toast.color = new Color(1, 1, 1, 0);
            Text("Text", toast.transform, "Screen sharing is not available now").color = new Color(1, 1, 1, 0);
            IKBody();
            // The spawned local player's ScreenSharing takes the share button and the toast.
            var sharing = NetworkClient.localPlayer ? NetworkClient.localPlayer.GetComponent<ScreenSharing>() : null;
            if (sharing == null) return;
            sharing.Set("toast", toast.transform);
            Bind(ui.shareSceenButton.onClick, sharing, "ShareScreen");
        }

        /// <summary>A body whose hands and look follow their targets while its IKControl is active.</summary>
        static void IKBody()
        {
            var body = Obj("IKBody", null, new Vector3(2, 0, 2));
            body.Add<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
            var ik = body.Add<IKControl>();
            ik.rightHandObj = Obj("RightHandTarget", body.transform, new Vector3(2.4f, 1.2f, 2.3f)).transform;
            ik.leftHandObj = Obj("LeftHandTarget", body.transform, new Vector3(1.6f, 1.2f, 2.3f)).transform;
            ik.lookObj = Obj("LookTarget", body.transform, new Vector3(2, 1.7f, 3)).transform;
        }

        /// <summary>The webcam screen at child 5 (WebCamRender off until switched on), its remote-frame renderer at its child 1.</summary>
        static void PlayerSharing(GameObject player, CustomCharacterController controller)
        {
            while (player.transform.childCount < 5) Obj("Part" + player.transform.childCount, player.transform);
            var screen = Obj("WebCamScreen", player.transform, new Vector3(0, 2.4f, 0)).Inactive();
            screen.transform.SetSiblingIndex(5);
            screen.Add<MeshRenderer>();
            Obj("Frame", screen.transform);
            Obj("RemoteScreen", screen.transform).Inactive().Add<MeshRenderer>();
            var render = screen.Add<WebCamRender>();
            render.enabled = false;
            controller.webCamObj = screen;
            controller.playerRendererScript = render;
            player.Add<PlayerRendering>();
            player.Add<ScreenSharing>();
        }
    }
}
