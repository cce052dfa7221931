// Logging in with a name, refused and departed players, the wallet sign-in and the main menu.
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts its own host process from an input script and reads the echoed transcript,
    /// so no login state carries from one test to the next.
    /// </summary>
    public class LoginTests
    {
        [Fact]
        public void AGoodNameConnectsSpawnsThePlayerWithItsCameraAndReachesTheMainMenu()
        {
            // The --account argument gives the account that AccountText is expected to show, and
            // wait 2 gives the sign-in time to reach the main menu before the screen is dumped.
            var output = HostRun.Run("type NameField Talro\nclick ConnectButton\nwait 2\nshow\n", "--account 0x2222222222222222222222222222222222222222");
            Assert.Contains("Authentication Response: Success", output);
            var screen = HostRun.Shown(output, "show");
            Assert.Contains("Player_Talro\n", screen); // spawned, then named after its profile in MainMenu
            Assert.Contains("FreeLookCameraRig(Clone)", screen);
            Assert.Contains("AccountText [text \"0x2222222222222222222222222222222222222222\"]", screen);
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void TheNameRulesShowTheirMessagesAndGreyTheButton()
        {
            // One script checks three name rules in turn: an empty name on click, a three-letter
            // name sent with Return, and a name starting with a digit, which is expected to leave
            // the button disabled.
            var output = HostRun.Run("click ConnectButton\nshow ErrorText\ntype NameField Ana\nkey Return\nshow ErrorText\n"
                + "wait 1.2\ntype NameField 1talro\nwait 0.1\nshow ConnectButton\n");
            Assert.Contains("ErrorText [text \"Please enter your username!\"]", HostRun.Shown(output, "show ErrorText"));
            // The second ErrorText is found by searching all output after the Return echo, because
            // Shown returns only the first "show ErrorText" block, which holds the empty-name
            // message.
            Assert.Contains("Username must be at least five letters!", output.Substring(output.IndexOf("> key Return")));
            Assert.Contains("ConnectButton [button disabled]", HostRun.Shown(output, "show ConnectButton"));
        }

        [Fact]
        public void ANameInUseIsRefusedAndTheLoginScreenComesBackEmptyAndFocused()
        {
            // Another player named Bobby joins first, and the lower-case "bobby" is expected to
            // clash with it, so the test relies on the name check ignoring case.
            var output = HostRun.Run("peer join Bobby\ntype NameField bobby\nclick ConnectButton\nwait 1.5\nshow LoginCanvas\n");
            var screen = HostRun.Shown(output, "show LoginCanvas");
            Assert.Contains("ErrorText [text \"Username already in use...try again\"]", screen);
            Assert.Contains("NameField [input \"\" focused]", screen);
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void ALeavingPlayerIsDroppedAndItsNameCanBeTakenAgain()
        {
            // Bobby joins and leaves before the same name is typed, so the success line shows that
            // the departed player's name was freed.
            var output = HostRun.Run("peer join Bobby\npeer Bobby leave\ntype NameField Bobby\nclick ConnectButton\nwait 1\n");
            Assert.Contains("Disconnect", output);
            Assert.Contains("Authentication Response: Success", output);
        }

        [Fact]
        public void TheChatsExitInTheWorldBringsBackAnEmptyFocusedLoginWhereANewNameSignsIn()
        {
            // The world is entered first, and the chat's DisconnectButton must bring back the
            // login; signing in again as Petra shows that the returned screen still works.
            var output = HostRun.Run(HostRun.EnterWorld + "click ChatButton\nclick DisconnectButton\nwait 1\nshow LoginCanvas\n"
                + "type NameField Petra\nclick ConnectButton\nwait 1\n");
            Assert.Contains("NameField [input \"\" focused]", HostRun.Shown(output, "show LoginCanvas"));
            Assert.Contains("Authentication Request: Petra", output);
            Assert.DoesNotContain("EXCEPTION", output);
        }
    }
}
