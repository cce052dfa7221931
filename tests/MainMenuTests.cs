// The main menu's profile, avatars, character customization and ERC1155 balance.
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test signs in as Talro through Run, so each script starts from the login screen and
    /// only adds its own steps and waits.
    /// </summary>
    public class MainMenuTests
    {
        /// <summary>
        /// Login has no wait of its own, so each test chooses how long the main menu gets to load.
        /// </summary>
        const string Login = "type NameField Talro\nclick ConnectButton\n";
        /// <summary>
        /// This account is expected to be unknown to the server, which leads to "Player not found"
        /// and the profile panel.
        /// </summary>
        const string Unknown = "--account 0x3333333333333333333333333333333333333333";

        /// <summary>
        /// Run puts the Login steps in front of the script and fails the test on any EXCEPTION
        /// line.
        /// </summary>
        static string Run(string input, string args = "")
        {
            var output = HostRun.Run(Login + input, args);
            Assert.DoesNotContain("EXCEPTION", output);
            return output;
        }

        /// <summary>body, bodyColor, hair, shirt, pant, shoes of the first player JSON after marker.</summary>
        static string Choices(string output, string marker)
        {
            // This takes the first brace pair after the first occurrence of marker; the lazy match
            // stops at the first closing brace and does not cross a newline, so the player JSON
            // must be flat and on one line.
            var json = JObject.Parse(Regex.Match(output.Substring(output.IndexOf(marker)), "\\{.*?\\}").Value);
            // The six fields are joined in a fixed order; for example body 0, bodyColor 0, hair 2,
            // shirt 0, pant 2, shoes 0 gives "0,0,2,0,2,0", and a missing key becomes an empty
            // slot.
            return string.Join(",", System.Array.ConvertAll(new[] { "body", "bodyColor", "hair", "shirt", "pant", "shoes" }, k => (string)json[k]));
        }

        [Fact]
        public void AKnownPlayerGetsItsBodyColoursAndClothesAndTheButtonsAfterTheWait()
        {
            // The panel is shown twice: Shown returns the first dump, taken while WaitText is
            // still up, and the later one is cut out with LastIndexOf below.
            var output = Run("wait 2\nshow MainMenuPanel\nwait 2\nshow Player_Talro\nshow MainMenuPanel\n");
            Assert.Contains("WaitText [text \"Please wait...\"]", HostRun.Shown(output, "show MainMenuPanel"));
            Assert.Contains("\"message\":\"Player found\"", output);
            var player = HostRun.Shown(output, "show Player_Talro");
            // Two spaces of indent mark each level, so the body is a child of the player and the
            // hair, skin and clothes are children of that body.
            Assert.Contains("  MaleBody\n    Hair1\n    Skin [colour RGBA(0.400, 0.250, 0.150, 1.000)]\n    Shirt [material Shirt2]\n    Pants [material Pants1]\n    Shoes [material Shoes1]", player);
            Assert.DoesNotContain("FemaleBody", player);
            var menu = output.Substring(output.LastIndexOf("> show MainMenuPanel"));
            Assert.Contains("CustomizeButton [button]", menu);
            Assert.Contains("EnterWorldButton [button]", menu);
            Assert.DoesNotContain("WaitText", menu);
        }

        [Fact]
        public void AnUnknownPlayerGetsTheProfileAndAvatarPanelsAndIsCreatedWithTheChosenName()
        {
            // The profile panel appears for the unknown account, and CreateButton then sends a
            // second create with the typed name "Newbie".
            var output = Run("wait 1.7\nshow ProfilePanel\nwait 1\nclick TopBarAvatarButton\ntype ProfileNameField Newbie\nclick CreateButton\nwait 0.5\nshow AvatarManager\n", Unknown);
            Assert.Contains("\"message\":\"Player not found\"", output);
            Assert.Contains("NameText [text \"Talro\"]", HostRun.Shown(output, "show ProfilePanel"));
            // created at once with the login name and, nothing chosen yet, the first avatar
            Assert.Matches("name => Talro\navatar => http://[^/]+/images/avatar1.png\n", output);
            // Only output after the click is searched, so this create request is told apart from
            // the earlier automatic one made with the login name.
            var created = output.Substring(output.IndexOf("> click CreateButton"));
            Assert.Contains("Address => 0x3333333333333333333333333333333333333333\nname => Newbie\n", created);
            Assert.Contains("Player Created/Update Successfully on the server", created);
            Assert.Contains("AvatarPanel", HostRun.Shown(output, "show AvatarManager"));
        }

        [Fact]
        public void AChosenAvatarIsHighlightedStoredOnDoneAndShownOnTheAvatarButtons()
        {
            // "#3" picks the third AvatarEntry clone, which the later checks expect to map to
            // avatar3.png.
            var output = Run("wait 5\nclick TopBarAvatarButton\nclick AvatarButton\nclick AvatarPanel/Content/AvatarEntry(Clone)#3\nshow AvatarPanel\nclick DoneButton\nwait 0.5\nshow TopBarAvatarButton\n");
            // Splitting on the entry label gives one piece before the first entry plus one piece
            // per entry, so a length of 4 means exactly three entries, and entries[3] runs from
            // the third entry to the end of the dump.
            var entries = HostRun.Shown(output, "show AvatarPanel").Split(new[] { "AvatarEntry(Clone) [button]" }, System.StringSplitOptions.None);
            Assert.Equal(4, entries.Length);
            for (int i = 1; i < 4; i++) Assert.Contains("Picture [image ]", entries[i]);
            // Only the clicked third entry may carry a Highlight child.
            Assert.DoesNotContain("Highlight", entries[1] + entries[2]);
            Assert.Contains("Highlight", entries[3]);
            var done = output.Substring(output.IndexOf("> click DoneButton"));
            Assert.Matches("Fetching image : http://[^/]+/images/avatar3.png : PlayerProfile", done);
            Assert.Matches("avatar => http://[^/]+/images/avatar3.png", done);
            Assert.Matches("name => Player_Talro_[0-9]+\n", done); // the periodic online-name update ran
            Assert.Contains("Picture [image ]", HostRun.Shown(output, "show TopBarAvatarButton"));
        }

        [Fact]
        public void AnAvatarWhosePictureFailsLeavesTheLaterOnesChoosable()
        {
            // RunWithSeed rewrites avatars.json so that avatar2's URL points to a path that does
            // not exist, which makes its download fail with 404 while the third entry can still be
            // chosen.
            var output = HostRun.RunWithSeed(Login + "wait 5\nclick TopBarAvatarButton\nclick AvatarButton\nclick AvatarPanel/Content/AvatarEntry(Clone)#3\nclick DoneButton\nwait 0.5\n",
                "avatars.json", avatars => avatars.Replace("images/avatar2.png", "nothing/avatar2.png"));
            Assert.Contains("Error in Downloading image::HTTP/1.1 404", output);
            Assert.DoesNotContain("EXCEPTION", output);
            Assert.Matches("avatar => http://[^/]+/images/avatar3.png", output.Substring(output.IndexOf("> click DoneButton")));
        }

        [Fact]
        public void CustomizationChangesTheBodysPartsAndSaveSendsThemToTheServerAndOtherClients()
        {
            // Bobby joins before the customization, so the save can be checked in the RPC that
            // Bobby receives as well as in the server request.
            var output = Run("wait 2\npeer join Bobby\nwait 2\nclick CustomizeButton\nshow PlayerHolder\nclick BodySideButton\nclick BodyButton0\nclick ColorButton0\n"
                + "show BodyPanel\nclick HairSideButton\nshow HairPanel\nclick HairButton2\nclick ShirtSideButton\nclick ShirtButton0\nclick PantsSideButton\nclick PantsButton2\n"
                + "click ShoesSideButton\nclick ShoesButton0\nshow CustomizationStand\nclick SaveButton\nwait 0.5\nshow Player_Talro\nshow PlayerHolder\n");
            Assert.Contains("PlayerHolder\n  Player_Talro\n    MaleBody\n", HostRun.Shown(output, "show PlayerHolder"));
            var body = HostRun.Shown(output, "show BodyPanel");
            // BodyButton0 is labelled Female, and after it is clicked it must be the only body
            // button marked Selected.
            Assert.Contains("BodyButton0 [button]\n    Text [text \"Female\"]\n    Selected", body);
            Assert.DoesNotContain("Text [text \"Male\"]\n    Selected", body);
            var hair = HostRun.Shown(output, "show HairPanel");
            // This panel is dumped before HairButton2 is clicked: the hair buttons already show
            // female images, and index 1 is still the selected one.
            Assert.Contains("HairButton0 [button, image FemaleHair0]", hair);
            Assert.Contains("HairButton1 [button, image FemaleHair1]\n    Selected", hair);
            // In Choices order this is body 0 (Female), colour 0, hair 2, shirt 0, pants 2, shoes
            // 0, matching the buttons clicked above.
            Assert.Equal("0,0,2,0,2,0", Choices(output, "Saving Character settings"));
            // The RPC sent to Bobby must carry the same six values as the server save.
            Assert.Equal("0,0,2,0,2,0", Choices(output, "[peer Bobby] <- RpcSyncPlayerData("));
            Assert.Contains("  FemaleBody\n    Hair2\n    Skin [colour RGBA(0.900, 0.750, 0.600, 1.000)]\n    Shirt [material Shirt0]\n    Pants [material Pants2]\n    Shoes [material Shoes0]",
                HostRun.Shown(output, "show Player_Talro"));
            // 20 is the length of "> show PlayerHolder\n", so everything after the last echo must
            // be just the empty holder, with the player handed back out of it.
            Assert.Equal("PlayerHolder\n", output.Substring(output.LastIndexOf("> show PlayerHolder\n") + 20));
        }

        [Fact]
        public void TheBalanceOfTheAccountIsShown()
        {
            // The seed data gives this account an ERC1155 balance of 3.
            Assert.Contains("BalanceText [text \"Balance of : 3\"]", HostRun.Shown(Run("wait 2\nshow Balance\n"), "show Balance"));
        }

        [Fact]
        public void OpeningAndSavingWithoutChangesKeepsTheChoicesAndGivesThePlayerBack()
        {
            // Opening and saving twice, with a long wait between, checks that the second save does
            // not make a new online name.
            var output = Run("wait 4\nclick CustomizeButton\nshow CustomizationPanel\nclick SaveButton\nwait 0.5\nshow PlayerHolder\nshow Player_Talro\n"
                + "wait 7\nclick CustomizeButton\nclick SaveButton\nwait 0.5\n");
            var panel = HostRun.Shown(output, "show CustomizationPanel");
            // This indent is deeper than in BodyPanel because the dump starts one level higher, at
            // CustomizationPanel.
            Assert.Contains("BodyButton1 [button]\n      Text [text \"Male\"]\n      Selected", panel);
            Assert.Contains("ColorButton2 [button]\n      Selected", panel);
            // Saving with nothing changed must send the stored choices: male body 1, colour 2,
            // Hair1, Shirt2, Pants1, Shoes1.
            Assert.Equal("1,2,1,2,1,1", Choices(output, "Saving Character settings"));
            Assert.Equal("PlayerHolder\n", HostRun.Shown(output, "show PlayerHolder"));
            Assert.Contains("  MaleBody\n    Hair1\n    Skin [colour RGBA(0.400, 0.250, 0.150, 1.000)]\n    Shirt [material Shirt2]",
                HostRun.Shown(output, "show Player_Talro"));
            // the online name is made once, not again on every later save
            var names = Regex.Matches(output.Substring(output.IndexOf("> click SaveButton")), "name => (.*)\n");
            // One "name =>" line per save is expected after the first SaveButton click, and both
            // must carry the same name.
            Assert.Equal(2, names.Count);
            Assert.Equal(names[0].Groups[1].Value, names[1].Groups[1].Value);
        }

        [Fact]
        public void RandomizedPartsAreTheOnesSaved()
        {
            var output = Run("wait 4\nclick CustomizeButton\nclick RandomizeButton\nclick SaveButton\nwait 0.5\nshow Player_Talro\n");
            // The random values are not known ahead, so the saved indices are compared with what
            // the player wears instead of with fixed numbers.
            var saved = Choices(output, "Saving Character settings").Split(',');
            var player = HostRun.Shown(output, "show Player_Talro");
            Assert.Contains($"    Hair{saved[2]}\n", player);
            Assert.Contains($"Shirt [material Shirt{saved[3]}]", player);
            Assert.Contains($"Pants [material Pants{saved[4]}]", player);
            Assert.Contains($"Shoes [material Shoes{saved[5]}]", player);
        }
    }
}
