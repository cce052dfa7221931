// Seats, decor and buying decor; the rules they rest on, in process on a small office.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Builds a small office in process, with two chair points and one sofa point, and checks
    /// restoring, replacing and buying decor against GameConfiguration.
    /// </summary>
    public class DecorRuleTests : EngineTest
    {
        /// <summary>
        /// The categories of the current test; Office sets them and the tests index into them.
        /// </summary>
        ItemCategories cats;
        PropertyDataClass office;

        /// <summary>
        /// A furniture asset carrying DecorPlacement and GetSubItemIndex, with seats children named
        /// Seat0, Seat1 and so on, which the placement code renames.
        /// </summary>
        static GameObject Furniture(string name, string tag, int seats)
        {
            var go = EngineHost.Asset(new GameObject(name, typeof(DecorPlacement), typeof(GetSubItemIndex)));
            go.tag = tag;
            for (int i = 0; i < seats; i++) new GameObject("Seat" + i).transform.SetParent(go.transform);
            return go;
        }

        /// <summary>
        /// Each item has a single base sit id; the seats of furniture placed from it are named from
        /// that base.
        /// </summary>
        static DecorItem Item(int cat, int id, GameObject prefab, int sitBase, float price = 0) => new DecorItem
        { sub_name = prefab.name, sub_ID = id, Main_Cat_ID = cat, sub_objectPrefab = prefab, id_For_Sit = new[] { sitBase }, sub_price = price };

        /// <summary>An office with two chair points and a sofa point, built after the given saved placements.</summary>
        void Office()
        {
            var chair0 = Furniture("Chair_0", "SittingItems", 1);
            var chair1 = Furniture("Chair_1", "SittingItems", 1);
            var sofa = Furniture("Sofa_0", "SittingItemDouble", 2);
            cats = ScriptableObject.CreateInstance<ItemCategories>();
            cats.categories = new[]
            {
                new ItemCategory { cat_name = "Chair", cat_index = 0, sub_items = new[] { Item(0, 0, chair0, 10), Item(0, 1, chair1, 10, 500) } },
                new ItemCategory { cat_name = "Sofa", cat_index = 1, sub_items = new[] { Item(1, 0, sofa, 20) } },
            };
            office = ScriptableObject.CreateInstance<PropertyDataClass>();
            office.name = office.PropertyID = office.PropertyName = "Office";
            office.ItemCat = cats;
            office.decorDataObject = ScriptableObject.CreateInstance<DecorData>();
            // The defaults used for free points: Chair_0 for chairs and the sofa for the sofa
            // point.
            office.DefaultDecorListItems = new[] { Item(0, 0, chair0, 10), Item(1, 0, sofa, 20) };
            EngineHost.RegisterScene("Office", 5, () =>
            {
                var props = new GameObject("PropertyManager").AddComponent<PropertyManager>();
                // PropertiesDataList is private, so it is set by reflection to hold only this
                // office.
                typeof(PropertyManager).GetField("PropertiesDataList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(props, new[] { office });
                props.currentProppertyData = office;
                var decor = new GameObject("DecorManager").AddComponent<DecorManager>();
                decor.categoryData = cats;
                decor.decorData = office.decorDataObject;
                var placement = new GameObject("PlacementManager").AddComponent<PlacementManager>();
                // Placement points lie on the line z = 5, told apart by x, which is what At looks
                // up.
                Transform Point(float x) { var t = new GameObject("P").transform; t.position = new Vector3(x, 0, 5); return t; }
                placement.transformPoints = new[]
                {
                    new TransformPoints { name = "Chair", placementPoints = new[] { Point(0), Point(2) } },
                    new TransformPoints { name = "Sofa", placementPoints = new[] { Point(-3) } },
                };
            });
            // Starts scene 5 and lets half a second run, so placement is done before the test
            // reads it.
            EngineHost.Start(5);
            EngineHost.Run(0.5f);
        }

        /// <summary>
        /// Single fails when there is no furniture, or more than one, at that x.
        /// </summary>
        static GameObject At(float x) => Object.FindObjectsOfType<DecorPlacement>().Single(d => d.transform.position.x == x).gameObject;

        [Fact]
        public void SavedPlacementsAreRestoredAndFreePointsGetDefaultsWithSeatsNamedFromBaseIdAndCounters()
        {
            // Saves item 1 of chair type 0 at array index 1 of "Chair", that is, at the point at x
            // = 2, before the office is built.
            GameConfiguration.SetItemKeyValueforPlacementSave("Player", "Chair", "1", "0", "1", 1);
            Office();
            Assert.Equal("Chair_1(Clone)", At(2).name);
            // The restored chair gets the base id 10 first, and the default chair after it gets
            // 11.
            Assert.Equal("10", At(2).transform.GetChild(0).name);
            Assert.Equal("Chair_0(Clone)", At(0).name);
            Assert.Equal("11", At(0).transform.GetChild(0).name);
            // The two-seat sofa names its seats from base 20 with a suffix for each seat.
            Assert.Equal(new[] { "20_0", "20_1" }, At(-3).transform.Cast<Transform>().Select(t => t.name));
        }

        [Fact]
        public void ChoosingAnItemReplacesTheFurnitureAndItsSavedPlacement()
        {
            Office();
            var chair = At(2).GetComponent<DecorPlacement>();
            chair.AssignCategoryDataDecor(cats.categories);
            chair.instantiatedObj = chair.gameObject;
            chair.AssignDecor(cats.categories[0].sub_items[1]);
            // One frame runs before x = 2 is looked up again, since At's Single fails if the old
            // and the new furniture are both found there.
            EngineHost.Tick();
            var placed = At(2).GetComponent<DecorPlacement>();
            Assert.Equal("Chair_1(Clone)", placed.name);
            placed.AssignCategoryDataDecor(cats.categories);
            placed.instantiatedObj = placed.gameObject;
            placed.AssignDecor(cats.categories[0].sub_items[0]);
            var saved = GameConfiguration.PlacementDecorKeyLoad().placementsaveitem;
            // Choosing an item for the same point twice leaves a single saved entry, holding the
            // latest choice.
            var entry = Assert.Single(saved);
            Assert.Equal(("Chair", "1", "0", "0"), (entry.ArrayName, entry.ArrayIndex, entry.ItemTypeID, entry.itemID));
        }

        [Fact]
        public void ConfirmTakesThePriceMarksAndSavesThePurchaseOnlyWhenTheCoinsSuffice()
        {
            Office();
            var panel = new GameObject("Panel");
            panel.SetActive(false);
            var screen = panel.AddComponent<ItemPurchaseScreen>();
            screen.totalCoinsTxt = new GameObject("Coins").AddComponent<Text>();
            screen.messageTxt = new GameObject("Message").AddComponent<Text>();
            screen.confirmBtn = new GameObject("Confirm").AddComponent<Button>();
            screen.cancelBtn = new GameObject("Cancel").AddComponent<Button>();
            screen.Btn = new GameObject("Buy");
            GameConfiguration.SetFloatValue(GameConfiguration.Currency, 600);
            var data = office.decorDataObject;
            // The category is chosen before the decor data is filled in below, and that data then
            // names item 1 of type 0 in the office.
            DecorManager.instance.CategorySelections(0);
            // A price of 700 against 600 coins must be refused.
            data.PropertyName = "Office"; data.ItemTypeID = "0"; data.sub_ID = 1; data.sub_price = 700;

            panel.SetActive(true);
            screen.OnClickConfirm();
            // Refused: the coins stay at 600, the item is not marked bought, and the panel still
            // closes.
            Assert.Equal(600, GameConfiguration.GetFloatValue(GameConfiguration.Currency));
            Assert.Equal(0, GameConfiguration.GetItemKeyValue("Player", "Office", "0", "1"));
            Assert.False(panel.activeSelf);

            data.sub_price = 500;
            panel.SetActive(true);
            screen.OnClickConfirm();
            // Price 500 out of 600 leaves 100.
            Assert.Equal(100, GameConfiguration.GetFloatValue(GameConfiguration.Currency));
            Assert.Equal(1, GameConfiguration.GetItemKeyValue("Player", "Office", "0", "1"));
            Assert.Equal(1, cats.categories[0].sub_items[1].Purchased);
            Assert.Equal("1", Assert.Single(GameConfiguration.LoadDecorData().decorSaveItems).itemID);
            // The buy button of the bought item is hidden.
            Assert.False(screen.Btn.activeSelf);
        }
    }
}

namespace Tests
{
    public class DecorTests
    {
        const string Enter = HostRun.EnterWorld;
        const string Office = Enter + "walk OfficeEntrance\nwait 2\n";
        /// <summary>
        /// Aims at the sofa's first seat and opens the customize menu for that furniture.
        /// </summary>
        const string Sofa = "aim 20_0\nwait 0.2\nclick CustomizeFurnitureButton\nwait 0.3\n";

        /// <summary>
        /// A fresh temporary data folder for each run, passed as --data, so saved files from other
        /// tests are not read back.
        /// </summary>
        static string Data() => System.IO.Path.Combine(System.IO.Path.GetTempPath(), "decor-test-" + System.Guid.NewGuid().ToString("N"));

        [Fact]
        public void AFreeSeatIsTakenAndLeftWhileOnesHeldByPeersAreNot()
        {
            // Bobby sits on seat 10 and Cara on 20_0 before the local player aims at each of them.
            var output = HostRun.Run("peer join Bobby\npeer join Cara\n" + Office + "peer Bobby sit 10\naim 10\nwait 0.2\nshow GameplayCanvas\n"
                + "peer Cara sit 20_0\naim 20_0\nwait 0.2\nclick SitButton\nshow GameplayCanvas\nclick ExitSitButton\nwait 0.2\nshow CustomizeFurnitureButton\n");
            // The first canvas shown, while aiming at seat 10 held by Bobby, has no SitButton.
            Assert.DoesNotContain("SitButton", HostRun.Shown(output, "show GameplayCanvas"));
            // After SitButton is clicked, the canvas offers ExitSitButton.
            Assert.Contains("ExitSitButton [button]", output.Substring(output.IndexOf("> click SitButton")));
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void ChoosingAnotherItemReplacesItAndIsRestoredOnComingBack()
        {
            var data = Data();
            // Picks the second sofa, leaves through BackTrigger and enters again, so the choice
            // must come back from the saved file.
            var output = HostRun.Run(Office + Sofa + "show ItemMenu\nclick ItemMenu/Content/DecorButton(Clone)#2\nwait 0.2\nshow Sofa_1(Clone)\n"
                + "walk BackTrigger\nwait 2\nwalk OfficeEntrance\nwait 2\nshow PlacementManager\n", "--data " + data);
            Assert.Contains("DecorButton(Clone) [button, image Sofa_2]", HostRun.Shown(output, "show ItemMenu"));
            Assert.Contains("Sofa_1(Clone)", HostRun.Shown(output, "show Sofa_1(Clone)"));
            // Only the second entry into the office is searched, so the line comes from the
            // restore.
            Assert.Contains("IndexofPlacemenArrayIndex : 1", output.Substring(output.LastIndexOf("> walk OfficeEntrance")));
            var saved = Assert.Single(JsonUtility.FromJson<PlacementSaveData>(System.IO.File.ReadAllText(System.IO.Path.Combine(data, "ConfigurationData", "OfficeData", "OfficePlacementsettingsfiles.SAM"))).placementsaveitem);
            // Sofa point 0 holds item 1 of type 1.
            Assert.Equal(("Sofa", "0", "1", "1"), (saved.ArrayName, saved.ArrayIndex, saved.ItemTypeID, saved.itemID));
            Assert.DoesNotContain("EXCEPTION", output);
        }

        const string Shop = Enter + "walk ShoppingmallEntrance\nwait 2\nwalk \"Shop 1\"\nwait 2\naim Table_0(Clone)\nwait 0.2\nshow GameplayCanvas\n";

        /// <summary>The shop's scene shares the mall's property asset: the upload carries the id the shops request gave (here not "shop1").</summary>
        [Fact]
        public void TheShopOwnerDecoratesAndTheChangeIsUploadedWithTheShopsRequestId()
        {
            // Seeds shops.json with the shop's id changed to corner7, then has the owner pick the
            // second table.
            var owner = HostRun.RunWithSeed(Shop + "click CustomizeFurnitureButton\nwait 0.3\nclick ItemMenu/Content/DecorButton(Clone)#2\nwait 0.5\n", "shops.json",
                shops => shops.Replace("\"_id\": \"shop1\"", "\"_id\": \"corner7\""));
            Assert.Contains("CustomizeFurnitureButton [button]", HostRun.Shown(owner, "show GameplayCanvas"));
            Assert.Contains("Shop Edit Successfully : {\"success\":true,\"message\":\"Shop updated\",\"shop\":{\"_id\":\"corner7\"", owner);
            // The placement travels as a JSON string inside the request, hence the escaped quotes.
            Assert.Contains("\\\"ArrayName\\\":\\\"Table\\\",\\\"ArrayIndex\\\":\\\"0\\\",\\\"ItemTypeID\\\":\\\"2\\\",\\\"itemID\\\":\\\"1\\\"", owner);
        }

        [Fact]
        public void AVisitorToTheShopGetsNoCustomizeButton()
        {
            // Runs the same shop visit with another account, which is not the owner.
            var visitor = HostRun.Run(Shop, "--account 0x2222222222222222222222222222222222222222");
            Assert.DoesNotContain("CustomizeFurnitureButton", HostRun.Shown(visitor, "show GameplayCanvas"));
        }

        [Fact]
        public void BuyingTakesThePriceOnlyWhenTheCoinsSufficeAndSavesThePurchase()
        {
            var data = Data();
            // The buy buttons of the second and the third item in the menu.
            const string buy2 = "click ItemMenu/Content/DecorButton(Clone)#2/Lock/BuyButton\n", buy3 = "click ItemMenu/Content/DecorButton(Clone)#3/Lock/BuyButton\n";
            // Buys item 2, buys item 3, then opens item 3's purchase again and cancels it.
            var output = HostRun.Run(Office + Sofa + buy2 + "show ItemPurchasePanel\nclick ConfirmButton\nshow ItemMenu\n" + buy3 + "show Coins\nclick ConfirmButton\n"
                + buy3 + "click CancelButton\nshow ItemMenu/Content\n", "--data " + data);
            Assert.Contains("Coins [text \"999999\"]", HostRun.Shown(output, "show ItemPurchasePanel"));
            var menu = HostRun.Shown(output, "show ItemMenu");
            // After the first purchase, one BuyButton remains, on the item not yet bought.
            Assert.Equal(1, menu.Split(new[] { "BuyButton" }, System.StringSplitOptions.None).Length - 1);
            // A price of 500 is taken from 999999, leaving 999499.
            Assert.Contains("Coins [text \"999499\"]", HostRun.Shown(output, "show Coins"));
            Assert.Contains("BuyButton", HostRun.Shown(output, "show ItemMenu/Content"));
            // Cancelling closes the purchase panel and leaves the item unbought.
            Assert.DoesNotContain("ItemPurchasePanel", HostRun.Shown(output, "show ItemMenu/Content"));
            var prefs = System.IO.File.ReadAllText(System.IO.Path.Combine(data, "PlayerPrefs.json"));
            // The value may be written with or without quotes; \b stops "1" from matching a longer
            // number.
            Assert.Matches("\"Player_Office_1_1\":\\s*\"?1\\b", prefs);
            Assert.Matches("\"EthereumCoin\":\\s*\"?999499\\b", prefs);
            var bought = Assert.Single(JsonUtility.FromJson<DecorSaveData>(System.IO.File.ReadAllText(System.IO.Path.Combine(data, "ConfigurationData", "OfficeData", "OfficeDecorDataFile.SAM"))).decorSaveItems);
            // One purchase is saved: item 1 of type 1 in the office.
            Assert.Equal(("Office", "1", "1"), (bought.propertyId, bought.itemTypeID, bought.itemID));
        }
    }
}
