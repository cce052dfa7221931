// Entering the world, buildings and the way back, fast travel, properties and shops, small world pieces.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class WorldTests
    {
        const string Enter = HostRun.EnterWorld;

        [Fact]
        public void EnteringTheWorldShowsTheGameplayUiWithTheMinimapAndGreysTheNearbyCinema()
        {
            // The list is shown before the Roller walk, so the greyed cinema frame at alpha 0.4
            // belongs to the start point; the walks only feed the final exception check.
            var output = HostRun.Run(Enter + "show GameplayCanvas\nclick ShortcutButton\nshow ShortcutList\nwalk Roller\nwait 0.5\nwalk StartPoint\n");
            var screen = HostRun.Shown(output, "show GameplayCanvas");
            Assert.Contains("BackButton [button]", screen);
            Assert.Contains("Minimap", screen);
            var list = HostRun.Shown(output, "show ShortcutList");
            Assert.Contains("CinemaFrame [image none alpha 0.4]", list);
            Assert.Contains("ShoppingmallButton [button]", list);
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void ExitReturnsToTheLoginSceneRemovesTheChatAndSigningInAgainTakesTheNewName()
        {
            // Signs in, exits and signs in again with a second name in one run, so the second
            // login must not carry over the first player or the chat.
            var output = HostRun.Run("type NameField Talro\nclick ConnectButton\nwait 5\nshow ChatCanvas\nclick ExitButton\nwait 1\nshow\n"
                + "type NameField Petra\nclick ConnectButton\nwait 5\nshow Player_Petra\n");
            // The scene change is searched only after the exit click, so an earlier load of the
            // same scene cannot satisfy it.
            Assert.Contains("Starting Scene => WalletLogin", output.Substring(output.IndexOf("> click ExitButton")));
            var screen = HostRun.Shown(output, "show");
            Assert.Contains("LoginCanvas", screen);
            Assert.DoesNotContain("ChatPanel", screen);
            Assert.DoesNotContain("Player_Talro", screen);
            Assert.Contains("Authentication Request: Petra", output);
            // StartsWith checks that the show block opens with the new player's own line.
            Assert.StartsWith("Player_Petra\n", HostRun.Shown(output, "show Player_Petra"));
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void HoveringAUsableGreyedOrPlainObjectSetsTheHandNotAllowedOrSystemCursor()
        {
            var output = HostRun.Run(Enter + "click ShortcutButton\nhover ShoppingmallButton\nhover CinemaButton\nhover Crosshair\nhover ChatButton\n");
            // The regex collects every cursor line in order: the usable mall button gives the
            // hand, the greyed cinema button not-allowed, the crosshair the system cursor, and the
            // chat button the hand again.
            Assert.Equal(new[] { "HandCursor", "NotAllowedCursor", "system", "HandCursor" },
                Regex.Matches(output, "\ncursor (\\S+)").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void ABuildingIsEnteredAndLeftBackToItsCheckpoint()
        {
            // Entering the office records Office as the last checkpoint; the back button pressed
            // later from the start point plays CameraFadeoff and leaves the Office shortcut
            // disabled.
            var output = HostRun.Run(Enter + "walk OfficeEntrance\nwait 2\nshow BackButton\nwalk BackTrigger\nwait 2\n"
                + "walk StartPoint\nclick BackButton\nwait 1.5\nshow FadeCamera\nclick ShortcutButton\nshow ShortcutList\n");
            Assert.Contains("Last Checkpoint Received => Office", output);
            Assert.StartsWith("FadeCamera [animator played CameraFadeoff]", HostRun.Shown(output, "show FadeCamera"));
            Assert.Contains("OfficeButton [button disabled]", HostRun.Shown(output, "show ShortcutList"));
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void FastTravelCarriesThePlayerThroughTheTunnelToTheMall()
        {
            // At 3 seconds the shortcut button is still disabled mid-journey; after 3 + 4.6 = 7.6
            // seconds the mall shortcut is disabled and the cinema shortcut usable again.
            var output = HostRun.Run(Enter + "click ShortcutButton\nclick ShoppingmallButton\nwait 3\nshow ShortcutButton\nwait 4.6\n"
                + "click ShortcutButton\nshow ShortcutList\n");
            Assert.Contains("ShortcutButton [button disabled]", HostRun.Shown(output, "show ShortcutButton"));
            Assert.Contains("ShoppingmallButton [button disabled]", HostRun.Shown(output, "show ShortcutList"));
            Assert.Contains("CinemaButton [button]", HostRun.Shown(output, "show ShortcutList"));
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void ASoldShopShowsItsNameAndIsEnteredAnUnsoldOneOffersItsPurchase()
        {
            // Shop 2 is unsold and opens the purchase panel; Confirm logs a purchase and Cancel
            // closes the panel; Shop 1 is then entered and left.
            var output = HostRun.Run(Enter + "walk ShoppingmallEntrance\nwait 2\nshow Banner\nwalk \"Shop 2\"\nwait 0.5\nshow PropertyPurchasePanel\n"
                + "click ConfirmButton\nclick CancelButton\nshow GameplayCanvas\nwalk \"Shop 1\"\nwait 2\nwalk BackTrigger\nwait 2\n");
            Assert.Contains("Name [text \"Talro's Corner\"]", HostRun.Shown(output, "show Banner"));
            var panel = HostRun.Shown(output, "show PropertyPurchasePanel");
            // The panel shows a coin balance of 999999, and the shop metadata reply is logged.
            Assert.Contains("Coins [text \"999999\"]", panel);
            Assert.Contains("Shop Data received from API : {\"success\":true,\"message\":\"Shop metadata\"", output);
            Assert.Contains("Buying", output);
            Assert.DoesNotContain("PropertyPurchasePanel", HostRun.Shown(output, "show GameplayCanvas"));
            // The run also logs an error carrying this literal and the shop1 file path; beyond
            // these, only the absence of exceptions is required.
            Assert.Contains("ERROR: 0x1111111111111111111111111111111111111111", output);
            Assert.Contains("ShopsData/shop1.SAM", output);
            Assert.DoesNotContain("EXCEPTION", output);
        }
    }

    public class WorldRuleTests : EngineTest
    {
        /// <summary>
        /// Creates a new GameObject of that name with one T component.
        /// </summary>
        static T Build<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
        /// <summary>
        /// Writes a non-public instance field by reflection; an unknown field name makes GetField
        /// return null and the SetValue call throw.
        /// </summary>
        static void Set(object o, string field, object value) => o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, value);
        /// <summary>
        /// Like Build but with a RectTransform, which UI components need.
        /// </summary>
        static T UI<T>(string name) where T : Component => new GameObject(name, typeof(RectTransform)).AddComponent<T>();

        [Fact]
        public void PropertyDataIsSavedTheFirstTimeAndLoadedLater()
        {
            // Each call makes a fresh asset named shop9, so a second one starts with none of the
            // first one's values.
            PropertyDataClass Data() { var d = ScriptableObject.CreateInstance<PropertyDataClass>(); d.name = "shop9"; return d; }
            // Builds a manager with one data asset, one purchasable item and one banner renderer,
            // then runs INIT_Properties, which saves or loads that data.
            PropertyManager Manager(PropertyDataClass data)
            {
                var item = Build<PurchaseablePropertyItem>("Shop 9");
                item.unPurchasedTexture = new Texture2D(2, 2);
                var manager = Build<PropertyManager>("PropertyManager");
                Set(manager, "PropertiesDataList", new[] { data });
                Set(manager, "purchaseablePropertiesList", new[] { item });
                Set(manager, "propertyBannersMeshes", new[] { Build<MeshRenderer>("Banner") });
                manager.INIT_Properties();
                return manager;
            }
            var first = Data();
            first.PropertyPrice = 42;
            Manager(first);
            // The first run writes ShopsData/shop9.SAM under the configuration folder.
            Assert.True(File.Exists(Path.Combine(DataDir, "ConfigurationData", "ShopsData", "shop9.SAM")));
            var later = Data();
            Manager(later);
            // The second asset never had its price set, so 42 can only come from the saved file;
            // PropertyID matches the asset name.
            Assert.Equal(42, later.PropertyPrice);
            Assert.Equal("shop9", later.PropertyID);
        }

        [Fact]
        public void OnlyAKnownTriggerSetsTheCheckpointAndItsSpawnPointIsGivenBack()
        {
            var points = Build<LocationPointManager>("LocationPointManager");
            var trigger = new GameObject("MallEntrance").transform;
            var spawn = new GameObject("MallSpawn").transform;
            points.locationPoints = new System.Collections.Generic.List<LocationPoints> { new LocationPoints { locationName = "Shoppingmall", triggerPoint = trigger, spawnerPoint = spawn } };
            // Before any checkpoint is set the getter returns null.
            Assert.Null(points.GetlastCheckPoint());
            // A transform that is not a registered trigger leaves the checkpoint unset.
            points.SetLastCheckPoint(new GameObject("Elsewhere").transform);
            Assert.Null(points.GetlastCheckPoint());
            points.SetLastCheckPoint(trigger);
            // The registered trigger maps to its spawner point, compared by reference.
            Assert.Same(spawn, points.GetlastCheckPoint());
        }

        [Fact]
        public void CursorsChangeOverUsableAndGreyedButtons()
        {
            var manager = Build<CursorManager>("CursorManager");
            manager.cursorTexture = new Texture2D(2, 2);
            manager.NotAllowedCursorTexture = new Texture2D(2, 2);
            CursorManager.instance = manager;
            var button = Build<Button>("Button");
            // The passer over an interactable button sets the manager's cursorTexture.
            Build<CursorPasser>("Passer").OnMouseEnter(button);
            Assert.Same(manager.cursorTexture, Cursor.CurrentTexture);
            // Once the button is not interactable, the chat button's own not-allowed texture is
            // used instead.
            button.interactable = false;
            var chat = Build<ChatUiBtn>("ChatButton");
            chat.NotAllowedCursorTexture = new Texture2D(2, 2);
            chat.OnMouseEnter(button);
            Assert.Same(chat.NotAllowedCursorTexture, Cursor.CurrentTexture);
            var dynamic = Build<DynamicButtonCursorSetting>("Dynamic");
            dynamic.cursorTexture = new Texture2D(2, 2);
            dynamic.NotAllowedCursorTexture = new Texture2D(2, 2);
            // The dynamic button gets Label and Lock children before the pointer events.
            new GameObject("Label").transform.SetParent(dynamic.transform);
            new GameObject("Lock").transform.SetParent(dynamic.transform);
            dynamic.OnPointerEnter(null);
            Assert.Same(dynamic.NotAllowedCursorTexture, Cursor.CurrentTexture);
            // Pointer exit restores the system cursor, seen as a null current texture.
            dynamic.OnPointerExit(null);
            Assert.Null(Cursor.CurrentTexture);
        }

        [Fact]
        public void SmallPiecesTurnKeepTheCaretDestroyAndAnswer()
        {
            // The scene is registered as index 0 and then started, so each piece runs its own
            // frames inside it.
            EngineHost.RegisterScene("Pieces", 0, () =>
            {
                var cam = new GameObject("Cam", typeof(Camera)) { tag = "MainCamera" };
                // The camera faces 90 degrees about y, the yaw both Face and Facing must reach,
                // compared to one decimal place.
                cam.transform.rotation = Quaternion.Euler(0, 90, 0);
                new GameObject("Face").AddComponent<FaceCamera>();
                new GameObject("Facing").AddComponent<FacingCamera>().target = cam.transform;
                new GameObject("Effect").AddComponent<DestroyByTime>().TimeToDestroy = 1;
                var field = UI<InputField>("Field");
                field.text = "hello";
                var caret = new GameObject("Caret").AddComponent<CaretPosition>();
                caret.inputfield = field;
                caret.caretposition = 2;
                new GameObject("Minimap").AddComponent<PlayerMinimap>();
            });
            EngineHost.Start(0);
            // The Vertical axis is held at 1 for 1.5 seconds, past the one-second DestroyByTime
            // delay, while the minimap must end beyond z = 25.
            Input.SetAxis("Vertical", 1);
            EngineHost.Run(1.5f);
            Input.SetAxis("Vertical", 0);
            Assert.Equal(90, GameObject.Find("Face").transform.eulerAngles.y, 1);
            Assert.Equal(90, GameObject.Find("Facing").transform.eulerAngles.y, 1);
            Assert.Null(GameObject.Find("Effect"));
            // The caret set to 2 inside hello must still be 2 after the frames run.
            Assert.Equal(2, GameObject.Find("Field").GetComponent<InputField>().caretPosition);
            Assert.True(GameObject.Find("Minimap").transform.position.z > 25);

            // The remaining pieces are checked directly, without running frames.
            var map = UI<Image>("Map").gameObject.AddComponent<InnerMap>();
            map.InnerMapRect.sizeDelta = new Vector2(200, 100);
            Assert.Equal(50, map.getMapRadius());
            var arrow = UI<MapArrow>("Arrow");
            // A 45-degree rotation about z must show up on the arrow's RectTransform.
            arrow.rotate(Quaternion.Euler(0, 0, 45));
            Assert.Equal(45, arrow.ArrowRect.eulerAngles.z, 1);
            Assert.NotNull(UI<MarkerGroup>("Markers").MarkerGroupRect);
            var shop = Build<ShopManager>("ShopManager");
            shop.ShopPanel = new GameObject("Panel");
            shop.BuyTokenPanel = new GameObject("Buy");
            shop.SellTokenPanel = new GameObject("Sell");
            // Both show calls are passed false, and the panels they govern must end inactive.
            shop.ShowShopPanel(false);
            shop.ShowSellTokenPanel(false);
            Assert.False(shop.ShopPanel.activeSelf || shop.SellTokenPanel.activeSelf);
            var caldemex = Build<CaldemexManager>("CaldemexManager");
            caldemex.offScreenIndicator = Build<OffScreenIndicator>("Indicator");
            // HideIndicator(false) ends with the indicator component disabled.
            caldemex.HideIndicator(false);
            Assert.False(caldemex.offScreenIndicator.enabled);
        }
    }
}
