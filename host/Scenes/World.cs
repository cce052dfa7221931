// The world scenes (Environment, Shoppingmall, Office, Shop 1) and the gameplay UI that every scene
// the player walks in holds; the cinema, decor, NFT and sharing parts are added by their own files.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        /// <summary>
        /// Builds the open-world scene. Caldemex must come before GameplayUI, which finds the
        /// CaldemexManager with FindObjectOfType; without it, the back button would get a null
        /// target and setting playerRaycasting would throw. Shortcuts must follow GameplayUI
        /// because it looks up the BackButton that GameplayUI put on the canvas.
        /// </summary>
        static void Environment()
        {
            EventSystemObject();
            var manager = Caldemex(true);
            var ui = GameplayUI();
            var start = Obj("StartPoint").transform;
            // The start point is the manager's only default position.
            manager.defaultPositions = new[] { start };
            var points = Obj("LocationPointManager").Add<LocationPointManager>();
            points.IsLocationPointSet = true;
            // Each building gets its entrance 10 units toward -z, its spawn 20 units and its
            // landing 25 units. The mall at (200, 0, 0) therefore has its entrance at (200, 0,
            // -10), spawn at (200, 0, -20) and landing at (200, 0, -25).
            var mall = Building(points, "Shoppingmall", new Vector3(200, 0, 0));
            var office = Building(points, "Office", new Vector3(0, 0, -200));
            var cinema = Building(points, "Cinema", new Vector3(40, 0, 45));
            Obj("CinemaCounter", null, new Vector3(40, 0, 30)).Tagged("CinemaCounter").Box(new Vector3(4, 3, 4), true);
            var roller = Obj("Roller", null, new Vector3(-20, 0, 20)).Tagged("Roller");
            roller.Box(new Vector3(4, 3, 4), true);
            // At 30 degrees per second about y, the roller makes a full turn every 12 seconds.
            roller.Add<AutoMoveAndRotate>().rotateDegreesPerSecond = new Vector3(0, 30, 0);
            Shortcuts(manager, ui, mall, office, cinema);
            var welcome = Obj("WelcomeEffect", null, new Vector3(0, 2, 2));
            welcome.Add<DestroyByTime>();
            welcome.Add<FaceCamera>();
            // The signpost is pointed at the manager's fade camera.
            Obj("Signpost", null, new Vector3(0, 2, 5)).Add<FacingCamera>().target = manager.cameraforFade.transform;
            CinemaEnvironment();
        }

        /// <summary>A building with its entrance trigger (tagged as the scene it leads to), spawn point and fast-travel landing point.</summary>
        static Transform Building(LocationPointManager points, string name, Vector3 at)
        {
            var building = Obj(name + "Building", null, at).transform;
            var trigger = Obj(name + "Entrance", null, at + new Vector3(0, 0, -10)).Tagged(name);
            trigger.Box(new Vector3(4, 3, 2), true);
            var spawn = Obj(name + "Spawn", null, at + new Vector3(0, 0, -20)).transform;
            // The landing is the first child made under the building, so it is child 0, which
            // Shortcuts reads as the fast-travel location. Adding any child to the building ahead
            // of it would change that.
            Obj(name + "Landing", building, at + new Vector3(0, 0, -25));
            // The location's name equals the entrance's tag, so the trigger and its list entry
            // name the same scene.
            points.locationPoints.Add(new LocationPoints { locationName = name, triggerPoint = trigger.transform, spawnerPoint = spawn });
            return building;
        }

        /// <summary>ShortestPathManager with the shortcut list, the tunnel, the minimap, the cursor pieces and the shop panels.</summary>
        static void Shortcuts(CaldemexManager manager, GameplayUIManager ui, Transform mall, Transform office, Transform cinema)
        {
            // The GameplayUIManager object sits on the gameplay canvas, so its parent is that
            // canvas.
            var canvas = ui.transform.parent;
            var path = Obj("ShortestPathManager").Add<ShortestPathManager>();
            manager.shortPathRefernce = path.gameObject;
            var list = UI("ShortcutList", canvas);
            list.Add<Animator>();
            // Each destination button sits in its own frame image under the list. It calls the
            // named ShortestPathManager method on click and hands its pointer events to a
            // CursorPasser.
            Button Destination(string name, string method)
            {
                var b = Button(name + "Button", Image(name + "Frame", list.transform).transform, name, path, method);
                CursorEvents(b, b.gameObject.Add<CursorPasser>());
                return b;
            }
            // The tunnel lies 500 units below the world and starts inactive. Its seat is made at
            // the same spot but with no parent.
            var tunnel = Obj("Tunnel", null, new Vector3(0, -500, 0));
            // One reference set is shared by the path manager and the References object.
            // canvas.Find returns null when no BackButton exists, and reading gameObject from that
            // null then throws.
            var r = new ShortPathRefernce
            {
                ScrollviewAnim = list,
                ShoppingMallBtn = Destination("Shoppingmall", nameof(ShortestPathManager.StartCutSceneShoppingMall)),
                OfficeBtn = Destination("Office", nameof(ShortestPathManager.StartCutSceneoffice)),
                CinemaBtn = Destination("Cinema", nameof(ShortestPathManager.StartCutSceneCinema)),
                shortestpathbtn = Button("ShortcutButton", canvas, "Shortcuts", path, nameof(ShortestPathManager.ShortestpathInit)),
                ShoppingMallBuilding = mall.gameObject, OfficeBuilding = office.gameObject, CinemaBuilding = cinema.gameObject,
                ShoppingMallBuildingLocation = mall.GetChild(0), OfficeBuildingLocation = office.GetChild(0), CinemaBuildingLocation = cinema.GetChild(0),
                ChildofTunnel = Obj("TunnelSeat", null, new Vector3(0, -500, 0)), Tunnel = tunnel.Inactive(),
                Offscreenindicator = manager.offScreenIndicator.gameObject,
                backBtn = canvas.Find("BackButton").gameObject,
            };
            // Adds ShortestPathViewOpen as a further click listener beside the one the shortcut
            // button was made with.
            Bind(r.shortestpathbtn.onClick, path, nameof(ShortestPathManager.ShortestPathViewOpen));
            Cursors(r.shortestpathbtn.gameObject.Add<DynamicButtonCursorSetting>());
            path.shortPathRefernce = r;
            Obj("References").Add<ShortestPathReferences>().shortPathRefernce = r;

            // The minimap starts inactive and is stored on the UI manager. Its inner map, marker
            // group and arrow are made as its children in that order.
            var minimap = ui.minimapController = UI("Minimap", canvas, false);
            minimap.Add<PlayerMinimap>();
            Image("InnerMap", minimap.transform).gameObject.Add<InnerMap>();
            UI("Markers", minimap.transform).Add<MarkerGroup>();
            Image("Arrow", minimap.transform).gameObject.Add<MapArrow>();

            var shop = UI("ShopManager", canvas).Add<ShopManager>();
            // The trailing bool is the argument passed to ShowShopPanel. It gets true here and
            // false from the close button below.
            var shopButton = Button("ShopButton", shop.transform, "Shop", shop, nameof(ShopManager.ShowShopPanel), true);
            CursorEvents(shopButton, Cursors(shopButton.gameObject.Add<ChatUiBtn>()));
            // The three panels start inactive under the shop object.
            shop.ShopPanel = UI("ShopPanel", shop.transform, false);
            shop.BuyTokenPanel = UI("BuyTokenPanel", shop.transform, false);
            shop.SellTokenPanel = UI("SellTokenPanel", shop.transform, false);
            Button("BuyTokenButton", shop.ShopPanel.transform, "Buy", shop, nameof(ShopManager.ShowBuyTokenPanel), true);
            Button("SellTokenButton", shop.ShopPanel.transform, "Sell", shop, nameof(ShopManager.ShowSellTokenPanel), true);
            Button("CloseShopButton", shop.ShopPanel.transform, "Close", shop, nameof(ShopManager.ShowShopPanel), false);
        }

        /// <summary>
        /// Builds the mall: two shop entrances, each with a banner, wired into the PropertyManager,
        /// plus the purchase panel. As in Environment, GameplayUI relies on Caldemex having run
        /// first.
        /// </summary>
        static void Shoppingmall()
        {
            EventSystemObject();
            Caldemex(true);
            var ui = GameplayUI();
            var props = Obj("PropertyManager").Add<PropertyManager>();
            // The three arrays run in parallel: index i holds the data, banner and purchasable
            // item of shop i + 1.
            var datas = new PropertyDataClass[2];
            var banners = new MeshRenderer[2];
            var items = new PurchaseablePropertyItem[2];
            // Both items share one blank 4×4 texture for the unpurchased look.
            var blank = new Texture2D(4, 4) { name = "Unpurchased" };
            for (int i = 0; i < 2; i++)
            {
                datas[i] = ShopProperty(i);
                // Entrances sit at x = -10 + 20i, so Shop 1 is at (-10, 0, 10) and Shop 2 at (10,
                // 0, 10), and both are tagged Shop.
                var entrance = Obj("Shop " + (i + 1), null, new Vector3(-10 + 20 * i, 0, 10)).Tagged("Shop");
                entrance.Box(new Vector3(3, 3, 2), true);
                items[i] = entrance.Add<PurchaseablePropertyItem>();
                items[i].unPurchasedTexture = blank;
                // The banner is a child of its entrance, 4 units up. Its inactive Name child
                // carries a TextMeshPro label.
                banners[i] = Obj("Banner", entrance.transform, new Vector3(-10 + 20 * i, 4, 10)).Add<MeshRenderer>();
                Obj("Name", banners[i].transform).Inactive().Add<TMPro.TextMeshPro>();
            }
            // Set takes a field name and returns the component, so the three arrays go in as one
            // chain. The next line uses the same chaining to set the web request's method, flag,
            // URL and shop-data mode.
            props.Set("PropertiesDataList", datas).Set("propertyBannersMeshes", banners).Set("purchaseablePropertiesList", items);
            props.gameObject.Add<CustomWebRequest>().Set("GET", true).Set("getURL", Api + "shops").Set("isShopData", true);

            // The purchase panel starts hidden on the gameplay canvas. Its confirm and cancel
            // buttons get no listener here.
            var panel = UI("PropertyPurchasePanel", ui.transform.parent, false);
            var screen = panel.Add<PropertyPurchaseScreen>();
            screen.message = "Buy this shop?";
            screen.messageTxt = Text("Message", panel.transform);
            screen.totalCoinsTxt = Text("Coins", panel.transform);
            screen.confirmBtn = Button("ConfirmButton", panel.transform, "Confirm");
            screen.cancelBtn = Button("CancelButton", panel.transform, "Cancel");
            screen.Set("postURL", Api + "shops/metadata");
            ui.propertyPurchasePanel = panel;
            // Creating this object makes its Awake set NFTContractManager.instance to it.
            Obj("NFTContractManager").Add<NFTContractManager>();
            // The same Back-tagged 3×3×1 box at z = -14 is placed in the Office and Shop 1 scenes.
            Obj("BackTrigger", null, new Vector3(0, 0, -14)).Tagged("Back").Box(new Vector3(3, 3, 1), true);
            NftShoppingmall();
        }

        static void Office()
        {
            EventSystemObject();
            Caldemex(true);
            GameplayUI();
            Obj("BackTrigger", null, new Vector3(0, 0, -14)).Tagged("Back").Box(new Vector3(3, 3, 1), true);
            DecorOffice();
        }

        static void Shop1()
        {
            EventSystemObject();
            Caldemex(true);
            GameplayUI();
            Obj("BackTrigger", null, new Vector3(0, 0, -14)).Tagged("Back").Box(new Vector3(3, 3, 1), true);
            DecorShop();
            NftShop();
        }

        /// <summary>The gameplay canvas with GameplayUIManager and PlayerRaycasting, and each part's panels.</summary>
        static GameplayUIManager GameplayUI()
        {
            var canvas = Canvas("GameplayCanvas");
            var ui = Obj("GameplayUIManager", canvas).Add<GameplayUIManager>();
            // This is null when no CaldemexManager exists yet; setting playerRaycasting below
            // would then throw.
            var caldemex = Object.FindObjectOfType<CaldemexManager>();
            Button("BackButton", canvas, "Back", caldemex, nameof(CaldemexManager.BackBtnClick));
            ui.MessagePanel = UI("MessagePanel", canvas, false);
            ui.messageTxt = Text("MessageText", ui.MessagePanel.transform);
            // The OK button calls SetActive(false) on the message panel, which closes it.
            Button("CloseMessageButton", ui.MessagePanel.transform, "OK", ui.MessagePanel, "SetActive", false);
            ui.LoaderPanel = UI("LoaderPanel", canvas, false);
            ui.LoaderTxt = Text("LoaderText", ui.LoaderPanel.transform);
            // The part UIs run before the fallbacks below. Any of the four buttons they set is
            // kept, and ??= only fills the ones left null with a hidden placeholder.
            CinemaUI(ui, canvas);
            DecorUI(ui, canvas);
            NftUI(ui, canvas);
            SharingUI(ui, canvas);
            // Makes a button labelled with its own name and deactivates it at once.
            GameObject Hidden(string name) => Button(name, canvas, name).gameObject.Inactive();
            ui.SittingButton ??= Hidden("SitButton").GetComponent<Button>();
            ui.exitSittingButton ??= Hidden("ExitSitButton").GetComponent<Button>();
            ui.furnitureCustomizationButton ??= Hidden("CustomizeButton").GetComponent<Button>();
            ui.showNftBtn ??= Hidden("NftButton").GetComponent<Button>();
            var ray = caldemex.playerRaycasting = Obj("PlayerRaycasting").Add<PlayerRaycasting>();
            // A Crosshair image already on the canvas is reused; otherwise one is made. The
            // interact mask 1 << 8 = 256 selects layer 8 alone.
            ray.Set("uiCrosshair", canvas.Find("Crosshair")?.GetComponent<Image>() ?? Image("Crosshair", canvas))
                .Set("ButtonsSitting", ui.SittingButton.gameObject).Set("ExitSittings", ui.exitSittingButton.gameObject)
                .Set("ButtonsCustomization", ui.furnitureCustomizationButton.gameObject).Set("layerMaskInteract", (LayerMask)(1 << 8));
            return ui;
        }
    }
}
