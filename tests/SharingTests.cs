// Webcam and screen sharing, frames reaching peers; the share toggle's branches, frames skipped by their sender.
using System.Reflection;
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SharingTests : EngineTest
    {
        internal const string Enter = HostRun.EnterWorld;

        [Fact]
        public void TheWebcamSwitchesOnAndOffAndAPeersFramesShowOnItsPlayerUntilItStops()
        {
            // The local webcam is toggled on and off first; then a joined peer turns its webcam on
            // and off, and each show captures the tree at that moment.
            var output = HostRun.Run(Enter + "click SwitchScreenButton\nshow SwitchScreenButton\nshow Player_Talro\nclick SwitchScreenButton\n"
                + "peer join Bobby\npeer Bobby webcam on\nshow \"Player [connId=1]\"\npeer Bobby webcam off\nshow GameplayCanvas\nshow\n");
            Assert.Contains("Text [text \"Stop Video Share\"]", HostRun.Shown(output, "show SwitchScreenButton"));
            var mine = HostRun.Shown(output, "show Player_Talro");
            Assert.Contains("WebCamScreen [texture WebCamTexture 640x480]", mine);
            Assert.DoesNotContain("RemoteScreen", mine);
            // After the second click the label is back to Video Share, checked as the button line
            // followed by its Text child in the canvas dump.
            Assert.Contains("SwitchScreenButton [button]\n    Text [text \"Video Share\"]", HostRun.Shown(output, "show GameplayCanvas"));
            // The peer, listed as connection 1, shows a RemoteScreen texture while its webcam is
            // on; the final whole-scene show has no WebCamScreen once both webcams are off.
            Assert.Contains("RemoteScreen [texture Texture2D 640x480]", HostRun.Shown(output, "show \"Player [connId=1]\""));
            Assert.DoesNotContain("WebCamScreen", HostRun.Shown(output, "show"));
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void APeerGetsTheLocalWebcamsFramesThenItsDisable()
        {
            var output = HostRun.Run(Enter + "peer join Bobby\nclick SwitchScreenButton\nwait 0.1\nclick SwitchScreenButton\nwait 0.1\n");
            // on starts at the first click and off at the last, so cutting off's length from the
            // end of on leaves only the output between the two clicks.
            var on = output.Substring(output.IndexOf("> click SwitchScreenButton"));
            var off = output.Substring(output.LastIndexOf("> click SwitchScreenButton"));
            // 1228800 is 640 × 480 × 4, a full 640x480 frame at four bytes per pixel, sent while
            // the webcam was on; after the second click the peer gets the disable call and no
            // further frames.
            Assert.Contains("[peer Bobby] <- RpcUpdateVideoTexture(1228800 bytes, Player_Talro", on.Substring(0, on.Length - off.Length));
            Assert.Contains("[peer Bobby] <- WebCamDisableOnAllClients(Player_Talro", off);
            Assert.DoesNotContain("RpcUpdateVideoTexture", off);
        }

        [Fact]
        public void TheShareButtonTogglesItsLabel()
        {
            var output = HostRun.Run(Enter + "click ShareScreenButton\nshow ShareScreenButton\nclick ShareScreenButton\nshow GameplayCanvas\n");
            Assert.Contains("Text [text \"Stop Sharing\"]", HostRun.Shown(output, "show ShareScreenButton"));
            Assert.Contains("ShareScreenButton [button]\n    Text [text \"Share\"]", HostRun.Shown(output, "show GameplayCanvas"));
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void TheShareToggleSharesStopsAndRefusesWithAFadingToast()
        {
            var holder = new GameObject("UI");
            holder.SetActive(false);
            // The holder is inactive, so Unity runs no Awake or OnEnable on the added manager; the
            // static instance and its share button are wired by hand here.
            var share = (GameplayUIManager.instance = holder.AddComponent<GameplayUIManager>()).shareSceenButton = new GameObject("Share").AddComponent<Button>();
            var label = Child<Text>(share.transform);
            var toast = new GameObject("Toast").AddComponent<Image>();
            var toastText = Child<Text>(toast.transform);
            var sharing = new GameObject("Player").AddComponent<ScreenSharing>();
            // The toast field is not public, so the toast transform is injected by reflection.
            typeof(ScreenSharing).GetField("toast", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sharing, toast.transform);

            sharing.ShareScreen();
            Assert.Equal("Stop Sharing", label.text);
            sharing.ShareScreen();
            Assert.Equal("Share", label.text);
            // Clearing canShareScreen makes the third call refuse: the label keeps Share and the
            // toast appears at full alpha.
            typeof(ScreenSharing).GetField("canShareScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sharing, false);
            sharing.ShareScreen();
            Assert.Equal("Share", label.text);
            Assert.Equal(1f, toast.color.a);
            // At 0.4 seconds the toast text is still opaque; by 0.4 + 1.3 = 1.7 seconds both the
            // image and its text have faded to zero.
            EngineHost.Run(0.4f);
            Assert.Equal(1f, toastText.color.a);
            EngineHost.Run(1.3f);
            Assert.Equal(0f, toast.color.a);
            Assert.Equal(0f, toastText.color.a);
        }

        [Fact]
        public void AScreenFrameIsSkippedByItsSenderAndShownOnTheSendersScreenElsewhere()
        {
            var prefab = EngineHost.Asset(new GameObject("Player"));
            prefab.AddComponent<NetworkIdentity>();
            prefab.AddComponent<ScreenSharing>();
            // Five Slot children put Screen at index 5, and Frame before the renderer child puts
            // the renderer at index 1 of Screen; the GetChild(5).GetChild(1) lookups below depend
            // on that order.
            for (int i = 0; i < 5; i++) new GameObject("Slot").transform.SetParent(prefab.transform);
            var screen = new GameObject("Screen");
            screen.transform.SetParent(prefab.transform);
            screen.SetActive(false);
            new GameObject("Frame").transform.SetParent(screen.transform);
            Child<MeshRenderer>(screen.transform).gameObject.SetActive(false);
            var manager = new GameObject("NetworkManager").AddComponent<NetworkManager>();
            manager.playerPrefab = prefab;
            manager.StartClient();
            var bob = NetworkServer.ConnectPeer("Bob");
            // 0.3 seconds of engine time lets the players spawn before NetworkClient.localPlayer
            // is read.
            EngineHost.Run(0.3f);
            var mine = NetworkClient.localPlayer.gameObject;
            var frame = new Texture2D(640, 480);

            // The sender's own Screen must stay inactive after it shares a frame.
            mine.GetComponent<ScreenSharing>().PlayerVideoEnabled(frame, true);
            Assert.False(mine.transform.GetChild(5).gameObject.activeSelf);
            // The same raw bytes arrive as a command from the peer, and that peer's player object
            // shows them: its renderer becomes active with a 640-wide texture.
            bob.Command(bob.identity.GetComponent<ScreenSharing>(), "CmdVideoTextureUpdate", frame.GetRawTextureData());
            var remote = bob.identity.transform.GetChild(5).GetChild(1);
            Assert.True(remote.gameObject.activeInHierarchy);
            Assert.Equal(640, remote.GetComponent<MeshRenderer>().material.mainTexture.width);
            Assert.DoesNotContain(Lines, l => l.Contains("Exception"));
        }

        /// <summary>
        /// Creates a new GameObject with a T component and parents it under parent, so callers can
        /// reach it by child index.
        /// </summary>
        static T Child<T>(Transform parent) where T : Component
        {
            var c = new GameObject("Child").AddComponent<T>();
            c.transform.SetParent(parent);
            return c;
        }
    }
}
