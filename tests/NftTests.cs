// NFT frames, details, ERC1155 quantity and buyer form.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

namespace Tests
{
    /// <summary>The jobs, through the host as a player would.</summary>
    public class NftJobs
    {
        /// <summary>
        /// Enter walks into the mall after entering the world, and wait 3 gives the frames time to
        /// fetch their images.
        /// </summary>
        const string Enter = HostRun.EnterWorld + "wait 1\nwalk ShoppingmallEntrance\nwait 3\n";
        /// <summary>
        /// Look aims at a frame and clicks NftButton, which opens NFTPanel for that frame's NFT.
        /// </summary>
        static string Look(string frame) => $"aim {frame}\nwait 0.5\nclick NftButton\n";

        /// <summary>
        /// On top of exceptions, any output line starting with "! " fails the test.
        /// </summary>
        static string Run(string input, string args = "")
        {
            var output = HostRun.Run(input, args);
            Assert.DoesNotContain("EXCEPTION", output);
            Assert.DoesNotContain("\n! ", output);
            return output;
        }

        [Fact]
        public void FramesGetTheirNftsInOrderInTheMallAndTheOwnersInTheShop()
        {
            var output = Run(Enter + Look("NFTFrame3") + "show NFTPanel/Name\nclick NFTPanel/CancelButton\nwalk \"Shop 1\"\nwait 3\n"
                + Look("NFTFrame2") + "show NFTPanel\n");
            // The image numbers are joined in fetch order: the mall loads nft1, nft2, nft3 and
            // then Shop 1 loads nft1 and nft2, giving "12312".
            Assert.Equal("12312", string.Concat(Regex.Matches(output, @"Fetched Image : \S+/nft(\d)\.png").Cast<Match>().Select(m => m.Groups[1].Value)));
            Assert.Contains("Name [text \"Neon Koi\"]", HostRun.Shown(output, "show NFTPanel/Name"));
            Assert.Contains("Name [text \"Golden Mask\"]", HostRun.Shown(output, "show NFTPanel"));
        }

        [Fact]
        public void ThePanelShowsTheDetailsAndTheBuyButtonSuitsTheOwner()
        {
            // Frame1 is checked for its details, Frame2's buy shows the owner toast and Frame3's
            // buy opens the ERC1155 quantity panel.
            var output = Run(Enter + Look("NFTFrame1") + "show NFTPanel\n" + Look("NFTFrame2")
                + "click NFTPanel/BuyButton\nshow NFTPanel/OwnerToast\n" + Look("NFTFrame3") + "click NFTPanel/BuyButton\nshow Buy1155Panel\n");
            var panel = HostRun.Shown(output, "show NFTPanel");
            // Each detail is matched on its own line in display order; 0{31} in the pattern is a
            // run of thirty-one zeros.
            Assert.Matches("Name .*Crystal Lion.*\n.*Id .*65b0a1c2d3e4f5a6b7c8d901.*\n.*Address .*0xc0ffee0{31}721.*\n.*Price .*0.25.*\n"
                + ".*BlockChain .*Ethereum.*\n.*Chain .*Goerli.*\n.*Token .*ERC721.*\n.*Description .*A lion cut from glass", panel);
            Assert.DoesNotContain("BuyButton", panel);
            Assert.Contains("Text [text \"You already own this NFT\"]", HostRun.Shown(output, "show NFTPanel/OwnerToast"));
            Assert.Contains("TotalQuantity [text \"Total Quantity : 5\"]", HostRun.Shown(output, "show Buy1155Panel"));
        }

        [Fact]
        public void TheQuantityIsCheckedAndTheBuyerFormWaitsForGoodFields()
        {
            // Submit types one quantity, presses submit and dumps the toast, so each rejected
            // value leaves its own message in the output.
            string Submit(string n) => $"type QuantityField {n}\nclick Buy1155Panel/SubmitButton\nshow Buy1155Panel/QuantityToast\n";
            // Replace swaps the EnterWorld name so the player signs in as Bobby, and the buyer
            // form is then filled with bad and good values in turn.
            var output = Run(Enter.Replace("Talro", "Bobby") + "walk \"Shop 1\"\nwait 3\n" + Look("NFTFrame2") + "click NFTPanel/BuyButton\n"
                + Submit("0") + Submit("-1") + Submit("1x1") + "type QuantityField 4\nclick Buy1155Panel/SubmitButton\nwait 0.2\nshow Form\n"
                + "key Tab\nshow EmailField\nkey Tab\nkey Tab\nkey Tab\nshow NameField\n"
                + "type NameField Bobby\ntype EmailField bobby.mail.com\nshow InfoPanel/EmailToast\ntype PhoneField 01234567890\nshow PhoneField\n"
                + "type PhoneField 0123456789\ntype AddressField \"2 High Street\"\nwait 0.5\nshow InfoPanel/ConfirmButton\n"
                + "type EmailField bobby@mail.com\nwait 0.5\nclick InfoPanel/ConfirmButton\nshow InfoPanel/ConnectionToast\n",
                "--account 0x2222222222222222222222222222222222222222");
            // Both 0 and -1 give the zero message, and "1x1" is expected to be reported as above
            // the total.
            Assert.Equal(new[] { "must be greater than zero", "must be greater than zero", "is greater than Total quantity" },
                Regex.Matches(output, "Text \\[text \"Entered Quantity (.*)\"\\]").Cast<Match>().Select(m => m.Groups[1].Value));
            // The form must open with NameField focused, Tab must move to EmailField, and three
            // more Tabs must come back to NameField.
            foreach (var (show, line) in new[] { ("Form", "Name"), ("EmailField", "Email"), ("NameField", "Name") })
                Assert.Contains(line + "Field [input \"\" focused]", HostRun.Shown(output, "show " + show));
            Assert.Contains("Text [text \"Please enter a valid e-mail\"]", HostRun.Shown(output, "show InfoPanel/EmailToast"));
            // An eleven-digit phone number must leave the field empty.
            Assert.Contains("PhoneField [input \"\"]", HostRun.Shown(output, "show PhoneField"));
            // With the bad e-mail still in place, Confirm stays disabled even though every field
            // is filled.
            Assert.Contains("ConfirmButton [button disabled]", HostRun.Shown(output, "show InfoPanel/ConfirmButton"));
            Assert.Contains("Text [text \"Please connect your wallet\"]", HostRun.Shown(output, "show InfoPanel/ConnectionToast"));
        }
    }

    /// <summary>The rules, in-process: a scene of a build index with the NFT UI and frames.</summary>
    public class NftRules : EngineTest
    {
        /// <summary>
        /// A single static server is shared by every test in this class, and the NFT image URLs
        /// below point at it.
        /// </summary>
        static readonly Backend.Server backend = new Backend.Server();
        /// <summary>
        /// The frames are added in the order their names are passed to Scene, so frames[0] is the
        /// first name.
        /// </summary>
        readonly List<NFT_Controller> frames = new List<NFT_Controller>();
        GameplayUIManager ui;
        const string Me = "0x1111111111111111111111111111111111111111";

        /// <summary>
        /// Scene registers a builder under "Scene"+index that creates the event system, the UI
        /// manager, the NFT UI and one frame per name; it then stores the player account, starts
        /// that scene index and runs 0.2 s so that startup code completes.
        /// </summary>
        void Scene(int index, params string[] frameNames)
        {
            EngineHost.RegisterScene("Scene" + index, index, () =>
            {
                new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
                new GameObject("Rotator").AddComponent<AutoMoveAndRotate>();
                var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
                ui = new GameObject("UI").AddComponent<GameplayUIManager>();
                // One placeholder button is assigned to all three of these fields at once.
                ui.exitSittingButton = ui.SittingButton = ui.furnitureCustomizationButton = new GameObject("B").AddComponent<Button>();
                Scenes.NftUI(ui, canvas);
                foreach (var name in frameNames)
                {
                    var frame = new GameObject(name).AddComponent<NFT_Controller>();
                    // Each frame is given a MeshRenderer to use as its picture object.
                    frame.Set("pictureObject", new GameObject("Picture").AddComponent<MeshRenderer>());
                    frames.Add(frame);
                }
            });
            GameConfiguration.SetStringValue(GameConfiguration.PlayerAccountKey, Me);
            EngineHost.Start(index);
            EngineHost.Run(0.2f);
        }

        /// <summary>
        /// This builds count NFTs numbered from 1, each with an image URL on the server and 5
        /// copies; for example, Nfts(2) gives Nft1 and Nft2.
        /// </summary>
        NftsData Nfts(int count) => new NftsData
        {
            nfts = Enumerable.Range(1, count).Select(i => new Nft
            {
                _id = "id" + i, name = "Nft" + i, currentPrice = "0.1", image = backend.Url + "images/nft" + i + ".png", ownerAddress = "",
                owner = new Owner { address = "0x2222" }, nftDetail = new NftDetail { copies = 5 },
            }).ToList(),
        };

        [Fact]
        public void MallFramesTakeTheFirstNftsAtOnceAndDropTheRest()
        {
            // In these tests scene 4 is the mall and scene 7 is the shop.
            Scene(4, "F1", "F2");
            var manager = new GameObject("NFTsManager").AddComponent<NFTsManager>();
            // One tick lets the new manager start before it is given NFTs.
            EngineHost.Tick();
            manager.AssignNFTS(Nfts(3));
            // With three NFTs and two frames, the frames take Nft1 and Nft2 at once, and Nft3 is
            // never fetched.
            Assert.Equal(new[] { "Nft1", "Nft2" }, frames.Select(f => f.GetNFT().name));
            EngineHost.Run(0.2f);
            Assert.All(frames, f => Assert.True(f.GetNFTSprite() && f.GetPictureRenderer().material.mainTexture));
            Assert.Contains("Fetched Image : " + backend.Url + "images/nft2.png", Lines);
            Assert.DoesNotContain(Lines, l => l.Contains("nft3.png"));
        }

        [Fact]
        public void AFrameWhoseImageCannotBeReachedKeepsNoSpriteWhileTheOthersLoad()
        {
            Scene(4, "F1", "F2");
            var manager = new GameObject("NFTsManager").AddComponent<NFTsManager>();
            EngineHost.Tick();
            var nfts = Nfts(2);
            // The listener takes a free loopback port and is stopped straight away, so the first
            // image URL points to a port that nothing listens on.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            nfts.nfts[0].image = "http://localhost:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/nft1.png";
            probe.Stop();
            manager.AssignNFTS(nfts);
            EngineHost.Run(0.2f);
            Assert.DoesNotContain(Lines, l => l.Contains("Exception"));
            Assert.False(frames[0].GetNFTSprite());
            Assert.True(frames[1].GetNFTSprite());
        }

        [Fact]
        public void ShopFramesFillOnePerFrameAndASpareFrameStaysEmpty()
        {
            Scene(7, "F1", "F2", "F3");
            var manager = new GameObject("NFTsManager").AddComponent<NFTsManager>();
            EngineHost.Tick();
            manager.AssignNFTS(Nfts(2));
            // In the shop only the first frame is filled right away; each tick fills one more, and
            // the third frame stays empty because there are only two NFTs.
            Assert.Equal(new[] { "Nft1", "", "" }, frames.Select(f => f.GetNFT().name));
            EngineHost.Tick();
            Assert.Equal(new[] { "Nft1", "Nft2", "" }, frames.Select(f => f.GetNFT().name));
        }

        [Fact]
        public void MarketplaceFetchFillsFramesSortedByName()
        {
            // FrameB is created first, so it is frames[0]; sorting by name gives FrameA, which is
            // frames[1], the first NFT, Crystal Lion.
            Scene(3, "FrameB", "FrameA");
            var fetch = new GameObject("Fetch").AddComponent<FetchNFTFromMarketplace>();
            fetch.url = backend.Url + "nfts";
            EngineHost.Run(0.5f);
            Assert.Contains("Result nEW => : 4", Lines);
            Assert.Equal("Crystal Lion", frames[1].GetNFT().name);
            Assert.Equal("Golden Mask", frames[0].GetNFT().name);
            Assert.All(frames, f => Assert.NotNull(f.GetNFTSprite()));
        }

        /// <summary>
        /// Look sets the NFT on the first frame, lets its image load, shows and presses the NFT
        /// button, and ticks once so the panel opens.
        /// </summary>
        void Look(Nft nft)
        {
            frames[0].SetNFT(nft);
            EngineHost.Run(0.1f);
            ui.ShowNftPBtn(true, frames[0]);
            ui.showNftBtn.Press();
            EngineHost.Tick();
        }

        /// <summary>
        /// Type acts like a user edit: it focuses the field, sets its text and then leaves the
        /// field.
        /// </summary>
        static void Type(InputField field, string text)
        {
            field.Press(); field.ActivateInputField();
            field.text = text;
            field.DeactivateInputField();
        }

        /// <summary>
        /// A toast counts as shown when its image alpha is 1.
        /// </summary>
        static float Alpha(Transform toast) => toast.GetComponent<Image>().color.a;

        /// <summary>
        /// Quantity submits one value and returns the text of the toast's first child.
        /// </summary>
        string Quantity(string text)
        {
            var field = (InputField)ui.buy1155Panel.Get("inputField");
            Type(field, text);
            ui.buy1155Panel.submitBtn.Press();
            EngineHost.Tick();
            return ((Transform)ui.buy1155Panel.Get("toastMsg")).GetChild(0).GetComponent<Text>().text;
        }

        /// <summary>
        /// OpenQuantity builds a one-frame scene, looks at Nft1 (5 copies) and presses buy to open
        /// the quantity panel.
        /// </summary>
        void OpenQuantity(int index)
        {
            Scene(index, "F1");
            Look(Nfts(1).nfts[0]);
            ui.nftPanel.buyBtn.Press();
            EngineHost.Run(0.1f);
        }

        [Fact]
        public void QuantityBelowOneOrAboveTheTotalIsRefusedAndAGoodOneOpensTheForm()
        {
            OpenQuantity(7);
            // Submit stays disabled until a quantity is typed.
            Assert.False(ui.buy1155Panel.submitBtn.interactable);
            Assert.Equal("Entered Quantity must be greater than zero", Quantity("0"));
            Assert.Equal("Entered Quantity must be greater than zero", Quantity("-1"));
            // 6 is one more than the 5 copies, so it is refused, while 5 itself is accepted below.
            Assert.Equal("Entered Quantity is greater than Total quantity", Quantity("6"));
            Assert.False(ui.infoPanel.gameObject.activeSelf);
            Quantity("5");
            Assert.True(ui.infoPanel.gameObject.activeSelf);
        }

        [Fact]
        public void InTheMallTheQuantityIsOnlyLogged()
        {
            // In the mall scene even 99 is only logged, and the buyer form never opens.
            OpenQuantity(4);
            Quantity("99");
            Assert.Contains("Quantity Entered : 99", Lines);
            Assert.False(ui.infoPanel.gameObject.activeSelf);
        }

        /// <summary>
        /// The Form children are, in order, 0 name, 1 email, 2 phone and 3 address, and each holds
        /// its InputField as its first child.
        /// </summary>
        InputField Field(int i) => ui.infoPanel.Find("Form").GetChild(i).GetChild(0).GetComponent<InputField>();
        Button Confirm => ui.infoPanel.Find("ConfirmButton").GetComponent<Button>();

        [Fact]
        public void ConfirmWaitsForEveryFieldAndAGoodEmailAndThePhoneKeepsTenDigits()
        {
            OpenQuantity(7);
            Quantity("2");
            var emailToast = (Transform)ui.infoPanel.GetComponent<InfoPanel>().Get("validatorToast");
            Type(Field(0), "Ana");
            Type(Field(1), "ana.mail.com");
            EngineHost.Tick();
            Assert.Equal(1, Alpha(emailToast));
            Type(Field(2), "01234567890");
            // Eleven digits clear the phone field, while ten digits are kept.
            Assert.Equal("", Field(2).text);
            Type(Field(2), "0123456789");
            Type(Field(3), "1 Main Street");
            // Even after more than a second with every field filled, the invalid e-mail keeps
            // Confirm disabled.
            EngineHost.Run(1.2f);
            Assert.False(Confirm.interactable);

            Type(Field(1), "ana@mail.com");
            // A valid e-mail is not enough on its own, because the cleared address also keeps
            // Confirm disabled.
            Type(Field(3), "");
            EngineHost.Run(0.3f);
            Assert.False(Confirm.interactable);
            Type(Field(3), "1 Main Street");
            EngineHost.Run(0.3f);
            Assert.True(Confirm.interactable);

            // After the press, the button must be disabled and the connection toast shown.
            Confirm.Press();
            EngineHost.Tick();
            Assert.False(Confirm.enabled);
            Assert.Equal(1, Alpha((Transform)ui.infoPanel.GetComponent<InfoPanel>().Get("connectionToast")));
        }
    }
}
