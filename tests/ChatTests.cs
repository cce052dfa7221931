// Public chat, private chat and search, with the local player and peers; the server-side
// rules they rest on (connection names, rooms in both directions, history, leaving).
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test feeds HostRun.Run a newline-separated script of commands and checks the text it
    /// returns; HostRun.Shown(output, "show X") is used to read the tree printed by one show
    /// command. The local player is always Talro and the peers are named in the script.
    /// </summary>
    public class ChatTests
    {
        /// <summary>
        /// Logs in as Talro: types the name, clicks connect, waits two seconds for the connection
        /// and then calls ChatMenuUI.EnableChat on the ChatMenu object.
        /// </summary>
        const string Login = "type NameField Talro\nclick ConnectButton\nwait 2\ncall ChatMenu ChatMenuUI.EnableChat\n";
        /// <summary>
        /// Two peers join after the login, and the chat and the player list are then opened, so the
        /// Players list can hold a button for each peer.
        /// </summary>
        const string TwoPeers = "peer join Bobby\npeer join Carla\nclick ChatButton\nclick PlayersButton\n";

        /// <summary>
        /// Counts literal, non-overlapping matches; Regex.Escape is needed because parts such as
        /// "PlayerButton(Clone)" contain parentheses, which would otherwise be read as a regex
        /// group and match "PlayerButtonClone".
        /// </summary>
        static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        [Fact]
        public void PublicMessagesReachEveryoneColouredAndEscapedAndTheChatOpensClosesAndNotifies()
        {
            // The first message is sent with SendButton and the second with the Return key, so
            // both send paths are covered; Carla's line arrives after the chat is closed, so it
            // must raise the notification.
            var output = HostRun.Run(Login + TwoPeers + "show Players\ntype MessageField Hello <b>all</b>\nclick SendButton\n"
                + "type MessageField Second\nclick MessageField\nkey Return\npeer Bobby say Hi <i>you</i>\nshow ChatHolder\nshow Chat\n"
                + "click CloseChatButton\npeer Carla say ping\nshow ChatHolder\nshow Chat\npeer Bobby leave\nshow Content\nshow Players\n");
            var players = HostRun.Shown(output, "show Players");
            Assert.Contains("Name [text \"Bobby\"]", players);
            Assert.Contains("Name [text \"Carla\"]", players);
            Assert.DoesNotContain("Talro", players);
            // Each '<' the sender typed is expected with a zero-width space after it, while the
            // sender's own colour tag stays intact.
            Assert.Contains("[peer Carla] <- ShowOnClients(<color=red>Talro:</color> Hello <\u200Bb>all<\u200B/b>)", output);
            Assert.Contains("[peer Bobby] <- ShowOnClients(<color=red>Talro:</color> Second)", output);
            // Everything from the close click onward, so the Shown calls on it find the shows made
            // after closing rather than the earlier ones.
            var after = output.Substring(output.IndexOf("> click CloseChatButton"));
            Assert.Contains("animator Open]", HostRun.Shown(output, "show ChatHolder"));
            Assert.DoesNotContain("animator Open", HostRun.Shown(after, "show ChatHolder"));
            var open = HostRun.Shown(output, "show Chat");
            // The leading newline and two spaces match ChatButton as a direct child of Chat; it
            // must be absent while the chat is open.
            Assert.DoesNotContain("\n  ChatButton", open);
            Assert.Contains("[text \"<color=blue>Bobby:</color> Hi <\u200Bi>you<\u200B/i>\"]", open);
            var closed = HostRun.Shown(after, "show Chat");
            // Once the chat is closed, ChatButton is back, with a Notification under it from
            // Carla's message.
            Assert.Contains("ChatButton [button]\n    Text [text \"Chat\"]\n    Notification", closed);
            Assert.Contains("<color=blue>Carla:</color> ping", closed);
            var history = HostRun.Shown(output, "show Content");
            Assert.Contains("ChatLine(Clone) [text \"Bobby leave the conversation\"]", history);
            Assert.Contains("New Player named : Carla has been Joined", history);
            // Only the Players list shown after Bobby leaves is checked, since the earlier one
            // still lists him.
            Assert.DoesNotContain("Bobby", HostRun.Shown(output.Substring(output.IndexOf("> peer Bobby leave")), "show Players"));
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void APrivateMessageReachesOnlyItsPlayerNotifiesItsButtonAndThePairsHistoryComesBack()
        {
            // Opens a private box with the first player button, sends "Hi Carla", closes the box,
            // has Carla answer, and then reopens the same button to see the pair's history.
            var output = HostRun.Run(Login + TwoPeers + "click Players/PlayerButton(Clone)\ntype PrivateChatBox(Clone)/MessageField Hi Carla\n"
                + "click PrivateChatBox(Clone)/SendButton\nclick PrivateChatBox(Clone)/CloseButton\nshow PrivateChat\n"
                + "peer Carla tell Talro Hello\nshow Players\nclick Players/PlayerButton(Clone)\nshow PrivateChat\n");
            Assert.Contains("[peer Carla] <- ShowOnClient_Individually([<color=red>Talro:</color> Hi Carla], Talro)", output);
            // A private message is sent only to the peer it is for, so Bobby gets no individual
            // call.
            Assert.DoesNotContain("[peer Bobby] <- ShowOnClient_Individually", output);
            Assert.DoesNotContain("PrivateChatBox", HostRun.Shown(output, "show PrivateChat"));
            Assert.Contains("Name [text \"Carla\"]\n    Notification", HostRun.Shown(output, "show Players"));
            // LastIndexOf gives the reopening click, so the box checked is the one rebuilt from
            // history.
            var box = HostRun.Shown(output.Substring(output.LastIndexOf("> click Players")), "show PrivateChat");
            Assert.Contains("Title [text \"Carla\"]", box);
            // The pair's history comes back with Carla's reply listed above Talro's earlier
            // message.
            Assert.Contains("ChatLine(Clone) [text \"<color=green>Carla:</color> Hello\"]\n        ChatLine(Clone) [text \"<color=red>Talro:</color> Hi Carla\"]", box);
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void SearchMovesAListedNameToTheTopAndToastsUnknownAndEmptyNames()
        {
            // "type SearchField" with no text empties the field, which must show the enter-a-name
            // toast rather than searching.
            var output = HostRun.Run(Login + TwoPeers + "type SearchField Bobby\nclick SearchButton\nshow Players\n"
                + "type SearchField Zed\nclick SearchButton\nshow NotFoundToast\nwait 2\nshow PlayerList\n"
                + "type SearchField\nclick SearchButton\nshow EnterNameToast\n");
            var players = HostRun.Shown(output, "show Players");
            // The found name is moved to the top of the list, and the count below shows that no
            // button was added or lost.
            Assert.True(players.IndexOf("Bobby") < players.IndexOf("Carla"));
            Assert.Equal(2, Count(players, "PlayerButton(Clone)"));
            Assert.Contains("Text [text \"Player not found!\"]", HostRun.Shown(output, "show NotFoundToast"));
            // After the two-second wait, the not-found toast text is still present but at alpha 0.
            Assert.Contains("Text [text \"Player not found!\" alpha 0]", HostRun.Shown(output, "show PlayerList"));
            Assert.Contains("Text [text \"Please enter a player name!\"]", HostRun.Shown(output, "show EnterNameToast"));
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void ALateJoinerGetsTheWholeHistoryAndNoButtonOfItsOwnAndBlankMessagesAreDropped()
        {
            // Bobby joins and speaks before Talro logs in; the quoted "   " and " " are blank
            // messages, which must not be sent.
            var output = HostRun.Run("peer join Bobby\npeer Bobby say early bird\npeer Bobby say \"   \"\npeer Bobby tell Talro \" \"\n"
                + Login + "peer join Carla\nclick ChatButton\nclick PlayersButton\nshow History\nshow Players\n");
            var history = HostRun.Shown(output, "show History");
            // The late joiner's history holds exactly four lines.
            Assert.Equal(4, Count(history, "ChatLine(Clone)"));
            // Bobby's message is expected directly above the notice of his joining.
            Assert.Contains("[text \"<color=blue>Bobby:</color> early bird\"]\n    ChatLine(Clone) [text \"New Player named : Bobby has been Joined\"]", history);
            var players = HostRun.Shown(output, "show Players");
            Assert.Equal(2, Count(players, "PlayerButton(Clone)"));
            Assert.DoesNotContain("Talro", players);
            // Only one broadcast happens in the whole run, "early bird", which shows that the
            // blank public message was dropped.
            Assert.Equal(1, Count(output, "<- ShowOnClients("));
        }

        [Fact]
        public void ARoomIsSharedBothWaysUnknownNamesGetNothingAndALeaverTakesItsNameAndRoomAway()
        {
            var output = HostRun.Run(Login + "peer join Bobby\npeer join Carla\npeer Bobby tell Carla a\npeer Carla tell Bobby b\n"
                + "peer Bobby tell Zed x\npeer Bobby leave\npeer Carla tell Bobby c\npeer join Bobby\npeer Carla tell Bobby d\n");
            // Keeps only the private-message lines, in the order they were sent, so the exact
            // array below checks both what was sent and what was not.
            var rpcs = output.Split('\n').Where(l => l.Contains("ShowOnClient_Individually")).ToArray();
            // "a" reaches Carla; Carla's "b" reaches Bobby together with "a", because the room is
            // shared in both directions; "x" to the unknown Zed produces nothing; "c" after Bobby
            // leaves produces nothing; after he rejoins, "d" arrives alone, because his leaving
            // removed the old room.
            Assert.Equal(new[]
            {
                "[peer Carla] <- ShowOnClient_Individually([<color=green>Bobby:</color> a], Bobby)",
                "[peer Bobby] <- ShowOnClient_Individually([<color=green>Bobby:</color> a | <color=green>Carla:</color> b], Carla)",
                "[peer Bobby] <- ShowOnClient_Individually([<color=green>Carla:</color> d], Carla)",
            }, rpcs);
            Assert.DoesNotContain("EXCEPTION", output);
        }
    }
}
