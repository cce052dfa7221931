// The parts of seats, decor and properties: their panels, the Office and Shop 1 decor, and the cinema seats.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        /// <summary>The layer PlayerRaycasting looks at (seats and decor).</summary>
        public const int InteractLayer = 8;
        static Transform decorCanvas;

        static void DecorUI(GameplayUIManager ui, Transform canvas)
        {
            decorCanvas = canvas;
            Image("Crosshair", canvas);
            ui.SittingButton = Button("SitButton", canvas, "Sit");
            ui.exitSittingButton = Button("ExitSitButton", canvas, "Exit");
            ui.furnitureCustomizationButton = Button("CustomizeFurnitureButton", canvas, "Customize");
            foreach (var b in new[] { ui.SittingButton, ui.exitSittingButton, ui.furnitureCustomizationButton }) b.gameObject.SetActive(false);
        }

        static void DecorOffice() => DecorScene(OfficeProperty());

        /// <summary>As the office, with the shop-edit request on the PropertyManager.</summary>
        static void DecorShop()
        {
            var edit = DecorScene(ShopProperty(0)).gameObject.Add<CustomWebRequest>();
            edit.RunOnEnable = false;
            edit.Set("POST", true).Set("postURL", Api + "shops/edit").Set("isShopEditData", true);
        }

        /// <summary>PropertyManager, PlacementManager with its groups of points, DecorManager with its menus, ItemPurchaseScreen.</summary>
        static PropertyManager DecorScene(PropertyDataClass property)
        {
            var props = Obj("PropertyManager").Add<PropertyManager>();
            props.Set("PropertiesDataList", new[] { property }).Set("currentProppertyData", property);

            var placement = Obj("PlacementManager").Add<PlacementManager>();
            var groups = new List<TransformPoints>();
            var spots = new Dictionary<string, Vector3[]>
            {
                ["Chair"] = new[] { new Vector3(3, 0, 6), new Vector3(6, 0, 6) },
                ["Sofa"] = new[] { new Vector3(-4, 0, 6) },
                ["Table"] = new[] { new Vector3(0, 0, 10) },
            };
            foreach (var g in spots)
            {
                var points = new Transform[g.Value.Length];
                for (int i = 0; i < points.Length; i++) points[i] = Obj($"{g.Key}Point{i}", placement.transform, g.Value[i]).transform;
                groups.Add(new TransformPoints { name = g.Key, placementPoints = points });
            }
            placement.transformPoints = groups.ToArray();

            var canvas = decorCanvas;
            var decor = Obj("DecorManager").Add<DecorManager>();
            decor.MainButtonScrollView = UI("CategoryMenu", canvas, false);
            decor.MainCategoryButtonsContentTransform = UI("Content", decor.MainButtonScrollView.transform).transform;
            decor.SubButtonScrollView = UI("ItemMenu", canvas, false);
            decor.SubCategoryButtonsContentTransform = UI("Content", decor.SubButtonScrollView.transform).transform;
            decor.categoryData = property.ItemCat;
            decor.decorData = property.decorDataObject;
            decor.Set("decorDataList", new[] { property.decorDataObject });
            decor.mainCatBtnPrefab = CategoryButtonPrefab();
            decor.decorBtnPrefab = DecorButtonPrefab();

            var panel = UI("ItemPurchasePanel", canvas, false);
            var screen = panel.Add<ItemPurchaseScreen>();
            screen.message = "Buy this item?";
            screen.messageTxt = Text("Message", panel.transform);
            screen.totalCoinsTxt = Text("Coins", panel.transform);
            screen.confirmBtn = Button("ConfirmButton", panel.transform, "Confirm");
            screen.cancelBtn = Button("CancelButton", panel.transform, "Cancel");
            decor.ItemPurchase = screen;
            decor.PurchasePanel = panel;
            return props;
        }

        static MainCategoryButtons CategoryButtonPrefab()
        {
            var go = Prefab("CategoryButton", typeof(RectTransform));
            var b = go.Add<MainCategoryButtons>();
            b.image = go.Add<Image>();
            b.button = go.Add<Button>();
            Text("Text", go.transform);
            Bind(b.button.onClick, b, nameof(MainCategoryButtons.MainCategoryBtnFun));
            return b;
        }

        /// <summary>The decor button: its child 0's child 0 carries BuyButton (hidden once the item is purchased).</summary>
        static DecorButton DecorButtonPrefab()
        {
            var go = Prefab("DecorButton", typeof(RectTransform));
            var d = go.Add<DecorButton>();
            d.image = go.Add<Image>();
            d.decorbutton = go.Add<Button>();
            go.Add<Outline>();
            Bind(d.decorbutton.onClick, d, nameof(DecorButton.Placement_Btn_Fun));
            var buy = Button("BuyButton", UI("Lock", go.transform).transform, "Buy");
            var bb = buy.gameObject.Add<BuyButton>();
            bb.BuyBtn = buy;
            bb.DecorBtn = d.decorbutton;
            Bind(buy.onClick, bb, nameof(BuyButton.Buy_Btn_Fun));
            return d;
        }

        static PropertyDataClass officeProperty;
        static readonly PropertyDataClass[] shopProperties = new PropertyDataClass[2];
        static ItemCategories categories;
        static readonly Dictionary<string, GameObject> decorPrefabs = new Dictionary<string, GameObject>();

        static PropertyDataClass OfficeProperty() => officeProperty ? officeProperty : officeProperty = Property("Office");
        /// <summary>The property asset of the mall's shop i ("shop1", ...), shared by the Shoppingmall and the shop's scene; the shops request fills its shop.</summary>
        static PropertyDataClass ShopProperty(int i) => shopProperties[i] ? shopProperties[i] : shopProperties[i] = Property("shop" + (i + 1));

        /// <summary>A property asset (name = id = property name) with the categories, its DecorData and the default item of each group.</summary>
        static PropertyDataClass Property(string name)
        {
            var p = ScriptableObject.CreateInstance<PropertyDataClass>();
            p.name = p.PropertyID = p.PropertyName = name;
            p.ItemCat = Categories();
            p.decorDataObject = ScriptableObject.CreateInstance<DecorData>();
            p.decorDataObject.name = name + "DecorData";
            p.DefaultDecorListItems = new[] { Item(0, 0), Item(1, 0), Item(2, 0) };
            return p;
        }

        static readonly string[] catNames = { "Chair", "Sofa", "Table" };
        static readonly int[] prices = { 0, 500, 2000000 };

        static ItemCategories Categories()
        {
            if (categories) return categories;
            categories = ScriptableObject.CreateInstance<ItemCategories>();
            categories.name = "ItemCategories";
            categories.categories = new ItemCategory[catNames.Length];
            for (int c = 0; c < catNames.Length; c++)
                categories.categories[c] = new ItemCategory { cat_name = catNames[c], cat_index = c, cat_sprite = Icon(catNames[c]), sub_items = new[] { Item(c, 0), Item(c, 1), Item(c, 2) } };
            return categories;
        }

        /// <summary>Item i of category c: "Chair_1" etc.; chairs are single seats (ids from 10), sofas double (from 20).</summary>
        static DecorItem Item(int c, int i) => new DecorItem
        {
            sub_name = catNames[c] + "_" + i, sub_sprite = Icon(catNames[c] + "_" + i), sub_ID = i, Main_Cat_ID = c, sub_price = prices[i], Purchased = i == 0 ? 1 : 0,
            id_For_Sit = new[] { 10 * (c + 1) }, sub_objectPrefab = DecorPrefab(c, i), nft = new Nft(),
        };

        /// <summary>A blank placeholder sprite named after what it shows.</summary>
        static UnityEngine.Sprite Icon(string name)
        {
            var s = UnityEngine.Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            s.name = name;
            return s;
        }

        static GameObject DecorPrefab(int c, int i)
        {
            var name = catNames[c] + "_" + i;
            if (decorPrefabs.TryGetValue(name, out var found)) return found;
            var go = Prefab(name).Tagged(c == 0 ? "SittingItems" : c == 1 ? "SittingItemDouble" : "NotSittingItems");
            go.layer = InteractLayer;
            go.Box(new Vector3(c == 1 ? 2 : 1, 1, 1)).center = new Vector3(0, 0.5f, 0);
            go.Add<DecorPlacement>();
            go.Add<GetSubItemIndex>().SubItem_Furniture = i;
            if (c == 0) Obj("Seat", go.transform, new Vector3(0, 0.5f, 0));
            if (c == 1) { Obj("Seat0", go.transform, new Vector3(-0.5f, 0.5f, 0)); Obj("Seat1", go.transform, new Vector3(0.5f, 0.5f, 0)); }
            return decorPrefabs[name] = go;
        }

        /// <summary>The cinema's seats: a single ("Seat_1", seat "1") and a double ("Seat_2", seats "2_0", "2_1").</summary>
        static void DecorCinemaSeats()
        {
            var single = Obj("Seat_1", null, new Vector3(2, 0, 6)).Tagged("SittingItems");
            Obj("1", single.transform, new Vector3(2, 0.5f, 6));
            var pair = Obj("Seat_2", null, new Vector3(-2, 0, 6)).Tagged("SittingItemDouble");
            Obj("2_0", pair.transform, new Vector3(-2.5f, 0.5f, 6));
            Obj("2_1", pair.transform, new Vector3(-1.5f, 0.5f, 6));
            foreach (var seat in new[] { single, pair })
            {
                seat.layer = InteractLayer;
                seat.Box(new Vector3(seat == pair ? 2 : 1, 1, 1)).center = new Vector3(0, 0.5f, 0);
            }
        }
    }
}
