// J25–J27: NFT frames, details, ERC1155 quantity and buyer form.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

namespace Tests
{
    /// <summary>The rules, in-process: a scene at a given build index with the gameplay UI's NFT parts and frames.</summary>
    public class NftRules : EngineTest
    {
        static readonly Backend.Server backend = new Backend.Server();
        readonly List<NFT_Controller> frames = new List<NFT_Controller>();
        GameplayUIManager ui;
        const string Me = "0x1111111111111111111111111111111111111111";

        void Scene(int index, params string[] frameNames)
        {
            EngineHost.RegisterScene("Scene" + index, index, () =>
            {
                new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
                new GameObject("Rotator").AddComponent<AutoMoveAndRotate>();
                var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
                ui = new GameObject("UI").AddComponent<GameplayUIManager>();
                ui.exitSittingButton = ui.SittingButton = ui.furnitureCustomizationButton = new GameObject("B").AddComponent<Button>();
                Scenes.NftUI(ui, canvas);
                foreach (var name in frameNames)
                {
                    var frame = new GameObject(name).AddComponent<NFT_Controller>();
                    frame.Set("pictureObject", new GameObject("Picture").AddComponent<MeshRenderer>());
                    frames.Add(frame);
                }
            });
            GameConfiguration.SetStringValue(GameConfiguration.PlayerAccountKey, Me);
            EngineHost.Start(index);
            EngineHost.Run(0.2f);
        }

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
            Scene(4, "F1", "F2");
            var manager = new GameObject("NFTsManager").AddComponent<NFTsManager>();
            EngineHost.Tick();
            manager.AssignNFTS(Nfts(3));
            Assert.Equal(new[] { "Nft1", "Nft2" }, frames.Select(f => f.GetNFT().name));
            EngineHost.Run(0.2f);
            Assert.All(frames, f => Assert.NotNull(f.GetNFTSprite()));
            Assert.All(frames, f => Assert.NotNull(f.GetPictureRenderer().material.mainTexture));
            Assert.Contains("Fetched Image : " + backend.Url + "images/nft2.png", Lines);
            Assert.DoesNotContain(Lines, l => l.Contains("nft3.png"));
        }

        [Fact]
        public void ShopFramesFillOnePerFrameAndASpareFrameStaysEmpty()
        {
            Scene(7, "F1", "F2", "F3");
            var manager = new GameObject("NFTsManager").AddComponent<NFTsManager>();
            EngineHost.Tick();
            manager.AssignNFTS(Nfts(2));
            Assert.Equal(new[] { "Nft1", "", "" }, frames.Select(f => f.GetNFT().name));
            EngineHost.Tick();
            Assert.Equal(new[] { "Nft1", "Nft2", "" }, frames.Select(f => f.GetNFT().name));
            EngineHost.Run(0.2f);
            Assert.Equal("", frames[2].GetNFT()._id);
        }

        [Fact]
        public void MarketplaceFetchFillsFramesSortedByName()
        {
            Scene(3, "FrameB", "FrameA");
            var fetch = new GameObject("Fetch").AddComponent<FetchNFTFromMarketplace>();
            fetch.url = backend.Url + "nfts";
            EngineHost.Run(0.5f);
            Assert.Contains("Result nEW => : 4", Lines);
            Assert.Equal("Crystal Lion", frames[1].GetNFT().name);
            Assert.Equal("Golden Mask", frames[0].GetNFT().name);
            Assert.All(frames, f => Assert.NotNull(f.GetNFTSprite()));
        }

        void Look(Nft nft)
        {
            frames[0].SetNFT(nft);
            EngineHost.Run(0.1f);
            ui.ShowNftPBtn(true, frames[0]);
            ui.showNftBtn.Press();
            EngineHost.Tick();
        }

        static float Alpha(Transform toast) => toast.GetComponent<Image>().color.a;

        [Fact]
        public void TheOwnerSeesNoBuyButtonOrTheOwnerToastAndOthersGetTheQuantityPanel()
        {
            Scene(7, "F1");
            var nft = Nfts(1).nfts[0];
            nft.ownerAddress = Me;
            Look(nft);
            Assert.True(ui.nftPanel.gameObject.activeSelf);
            Assert.False(ui.nftPanel.buyBtn.gameObject.activeSelf);

            nft.ownerAddress = ""; nft.owner.address = Me;
            Look(nft);
            Assert.True(ui.nftPanel.buyBtn.Press());
            EngineHost.Tick();
            Assert.Equal(1, Alpha((Transform)ui.nftPanel.Get("nftOwnerToast")));
            Assert.False(ui.buy1155Panel.gameObject.activeSelf);

            nft.owner.address = "0x2222";
            Look(nft);
            ui.nftPanel.buyBtn.Press();
            EngineHost.Tick();
            Assert.True(ui.buy1155Panel.gameObject.activeSelf);
            Assert.Equal("Total Quantity : 5", ui.buy1155Panel.totalQuantityTxt.text);
        }

        string Quantity(string text)
        {
            var field = (InputField)ui.buy1155Panel.Get("inputField");
            field.TypeText(text);
            ui.buy1155Panel.submitBtn.Press();
            EngineHost.Tick();
            return ((Transform)ui.buy1155Panel.Get("toastMsg")).GetChild(0).GetComponent<Text>().text;
        }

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
            Assert.False(ui.buy1155Panel.submitBtn.interactable);
            Assert.Equal("Entered Quantity must be greater than zero", Quantity("0"));
            Assert.Equal("Entered Quantity must be greater than zero", Quantity("-1"));
            Assert.Equal("Entered Quantity is greater than Total quantity", Quantity("6"));
            Assert.False(ui.infoPanel.gameObject.activeSelf);
            Quantity("5");
            Assert.True(ui.infoPanel.gameObject.activeSelf);
        }

        [Fact]
        public void InTheMallTheQuantityIsOnlyLogged()
        {
            OpenQuantity(4);
            Quantity("99");
            Assert.Contains("Quantity Entered : 99", Lines);
            Assert.False(ui.infoPanel.gameObject.activeSelf);
        }

        InputField Field(int i) => ui.infoPanel.Find("Form").GetChild(i).GetChild(0).GetComponent<InputField>();
        Button Confirm => ui.infoPanel.Find("ConfirmButton").GetComponent<Button>();

        [Fact]
        public void TabCyclesTheFormFields()
        {
            OpenQuantity(7);
            Quantity("2");
            EngineHost.Run(0.1f);
            var focused = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                focused.Add(Enumerable.Range(0, 4).Single(f => Field(f).isFocused));
                Input.PressKey(KeyCode.Tab);
                EngineHost.Tick();
            }
            Assert.Equal(new[] { 0, 1, 2, 3, 0 }, focused);
        }

        [Fact]
        public void ConfirmWaitsForEveryFieldAndAGoodEmailThenShowsTheConnectionToast()
        {
            OpenQuantity(7);
            Quantity("2");
            var emailToast = (Transform)ui.infoPanel.GetComponent<InfoPanel>().Get("validatorToast");
            Field(0).TypeText("Ana");
            Field(1).TypeText("ana.mail.com");
            EngineHost.Tick();
            Assert.Equal(1, Alpha(emailToast));
            Field(2).TypeText("0123456789");
            Field(3).TypeText("1 Main Street");
            EngineHost.Run(1.2f);
            Assert.False(Confirm.interactable);

            Field(1).TypeText("ana@mail.com");
            Field(3).TypeText("");
            EngineHost.Run(0.3f);
            Assert.False(Confirm.interactable);
            Field(3).TypeText("1 Main Street");
            EngineHost.Run(0.3f);
            Assert.True(Confirm.interactable);

            Confirm.Press();
            EngineHost.Tick();
            Assert.False(Confirm.enabled);
            Assert.Equal(1, Alpha((Transform)ui.infoPanel.GetComponent<InfoPanel>().Get("connectionToast")));
        }

        [Fact]
        public void PhoneNumbersKeepAtMostTenDigits()
        {
            OpenQuantity(7);
            Quantity("2");
            Field(2).TypeText("0123456789");
            Assert.Equal("0123456789", Field(2).text);
            Field(2).TypeText("01234567890");
            Assert.Equal("", Field(2).text);
        }
    }
}
