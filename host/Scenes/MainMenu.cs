// The MainMenu scene: the account, the profile and its requests, avatars, the character
// customization with its stand, and the ERC1155 balance; built in code as its editor scene would hold it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        /// <summary>
        /// Scene 2. It builds a canvas with the menu, profile, avatar and customization panels,
        /// wires them into MainMenuUIManager, and adds two GET requests that fill the profile and
        /// the avatar list.
        /// </summary>
        static void MainMenu()
        {
            EventSystemObject();
            // Caldemex(true) makes the manager check default positions at start. Its own
            // DefaultPosition is then replaced by PlayerStart at z 3, and its fade camera by the
            // FaderCamera below.
            var caldemex = Caldemex(true);
            caldemex.defaultPositions = new[] { Obj("PlayerStart", null, new Vector3(0, 0, 3)).transform };
            var fader = Obj("FaderCamera", null, typeof(Animator)).Add<Fader>();
            fader.Set("overlay", Image("Overlay", fader.transform));
            caldemex.cameraforFade = fader;

            var canvas = Canvas("MainMenuCanvas");
            var account = Obj("PlayerAccount", canvas).Add<PlayerAccount>();
            account.playerAccountText = Text("AccountText", account.transform);
            var ui = Obj("MainMenuUIManager", canvas).Add<MainMenuUIManager>();
            var profile = Obj("PlayerProfile", canvas).Add<PlayerProfile>();
            var avatars = Obj("AvatarManager", canvas).Add<AvatarManager>();

            var menu = UI("MainMenuPanel", ui.transform);
            var topBarAvatar = AvatarButton("TopBarAvatarButton", menu.transform);
            // The extra true is passed as the argument to ShowProfilePanel.
            Bind(topBarAvatar.onClick, profile, nameof(PlayerProfile.ShowProfilePanel), true);
            var customize = Button("CustomizeButton", menu.transform, "Customize", ui, nameof(MainMenuUIManager.ShowCustomizationPanel), true);
            // Enter World gets two listeners: ShowLoadingScreen through Button, then
            // Enter_World_Btn through Bind.
            var enter = Button("EnterWorldButton", menu.transform, "Enter World", ui, nameof(MainMenuUIManager.ShowLoadingScreen));
            Bind(enter.onClick, ui, nameof(MainMenuUIManager.Enter_World_Btn));
            // DestroyThingsOnLogout.instance is read when the scene is built, so Exit targets
            // whichever instance exists at that moment. Exit also calls MainMenuUIManager.Exit.
            var exit = Button("ExitButton", menu.transform, "Exit", DestroyThingsOnLogout.instance, nameof(DestroyThingsOnLogout.RemoveObjs));
            Bind(exit.onClick, ui, nameof(MainMenuUIManager.Exit));
            var wait = Text("WaitText", menu.transform, "Please wait...");
            var balance = Obj("Balance", menu.transform).Add<BalanceOfScript>();
            balance.textObj = Text("BalanceText", balance.transform);
            // The loading screen starts hidden and is shown by ShowLoadingScreen on Enter World.
            var loading = UI("LoadingScreen", canvas, active: false);
            Text("Text", loading.transform, "Loading...");

            var panel = UI("ProfilePanel", canvas, active: false);
            profile.ProfilePanel = panel;
            // The profile shares the account text object with PlayerAccount instead of getting its
            // own.
            profile.AccountAddress = account.playerAccountText;
            profile.AccountName = Text("NameText", panel.transform);
            profile.inputField = Input("ProfileNameField", panel.transform, "Enter your name...");
            Bind(profile.inputField.onEndEdit, profile, nameof(PlayerProfile.SaveNameToServer));
            profile.avatarBtn = AvatarButton("AvatarButton", panel.transform);
            Bind(profile.avatarBtn.onClick, profile, nameof(PlayerProfile.ShowAvatarPanel), true);
            profile.createBtn = Button("CreateButton", panel.transform, "Create");
            profile.topBarAvatarBtn = topBarAvatar;
            // Api ends with a slash, so this is the base URL followed by players/.
            profile.Set("avatarManager", avatars).Set("postURL", Api + "players/");

            var avatarPanel = UI("AvatarPanel", avatars.transform, active: false);
            // With a null parent AvatarButton makes a prefab, which serves as the template for the
            // entries AvatarManager adds under Content.
            var prefab = AvatarButton("AvatarEntry", null);
            var done = Button("DoneButton", avatarPanel.transform, "Done", avatars, nameof(AvatarManager.DoneBtnSelectedAvatar));
            // Done first confirms the selection and then closes the panel through
            // ShowAvatarPanel(false).
            Bind(done.onClick, avatars, nameof(AvatarManager.ShowAvatarPanel), false);
            avatars.Set("AvatarPanel", avatarPanel).Set("avatarBtnPrefab", prefab).Set("content", UI("Content", avatarPanel.transform).transform);

            var customization = Customization(canvas);
            ui.mainMenuPanel = menu;
            ui.ProfilePanel = panel;
            ui.loadingScreenObj = loading;
            ui.customizationPanel = customization;
            ui.customizationBtn = customize;
            ui.Set("enterWorldBtn", enter).Set("AvatarPanel", avatarPanel.transform).Set("pleaseWaitText", wait.gameObject);

            // The avatar list is answered into AvatarManager, and player data into PlayerProfile
            // after a 0.5 delay. Both use the same players/ base as the profile's postURL.
            Obj("AvatarsRequest").Add<CustomWebRequest>().Set("GET", true).Set("getURL", Api + "avatars")
                .Set("isAvatarData", true).Set("avatarManager", avatars);
            Obj("PlayerDataRequest").Add<CustomWebRequest>().Set("GET", true).Set("getURL", Api + "players/")
                .Set("isPlayerData", true).Set("playerProfile", profile).Set("delayTime", 0.5f);
        }

        /// <summary>An avatar button: child 0 the picture, child 1 the highlight (hidden); a prefab when parent is null.</summary>
        static Button AvatarButton(string name, Transform parent)
        {
            // The root gets its own Image before the Button, so the Picture and Highlight children
            // come out as child 0 and child 1, in the order the summary gives.
            var go = parent == null ? Prefab(name, typeof(RectTransform)) : UI(name, parent);
            go.Add<Image>();
            var button = go.Add<Button>();
            Image("Picture", go.transform);
            Image("Highlight", go.transform, active: false);
            return button;
        }

        /// <summary>The customization panel (hidden): side buttons, the five panels with their item buttons and selection markers, the stand.</summary>
        static GameObject Customization(Transform canvas)
        {
            var go = UI("CustomizationPanel", canvas, active: false);
            var custom = go.Add<CharacterCustomizationUI>();
            var items = go.Add<GenderItemsPanel>();
            var sides = UI("SideButtons", go.transform).transform;
            var images = new List<Image>();
            // The Body panel holds two kinds of buttons: body choices and colour choices.
            custom.GenderPanel = SidePanel(go.transform, sides, custom, "Body", nameof(CharacterCustomizationUI.ShowGenderPanel));
            var markers = new GameObject[2];
            // Index 0 is Female and index 1 is Male. This matches PlayerBodies, which stores
            // Bodies as { female, male }. Each button passes its index to both SetPlayerBody and
            // CheckForBody.
            for (int i = 0; i < 2; i++)
            {
                var b = Button("BodyButton" + i, custom.GenderPanel.PanelObj.transform, i == 0 ? "Female" : "Male", custom, nameof(CharacterCustomizationUI.SetPlayerBody), i);
                Bind(b.onClick, items, nameof(GenderItemsPanel.CheckForBody), i);
                markers[i] = UI("Selected", b.transform, active: false);
            }
            custom.SelectGenderPanel = markers;
            // Unlike the other panels, the colour array holds the buttons themselves, not their
            // Selected markers. Their Images are not added to images.
            custom.SelectGenderColorPanel = new GameObject[Choices];
            for (int i = 0; i < Choices; i++)
            {
                var b = Button("ColorButton" + i, custom.GenderPanel.PanelObj.transform, null, custom, nameof(CharacterCustomizationUI.SetBodyColor), i);
                UI("Selected", b.transform, active: false);
                custom.SelectGenderColorPanel[i] = b.gameObject;
            }
            custom.HairPanel = SidePanel(go.transform, sides, custom, "Hair", nameof(CharacterCustomizationUI.ShowHairPanel));
            // With Choices = 3, images collects twelve Images in this order: Hair0 to Hair2,
            // Shirt0 to Shirt2, Pants0 to Pants2, Shoes0 to Shoes2.
            custom.SelectHairPanel = ItemButtons(custom.HairPanel, "Hair", custom, nameof(CharacterCustomizationUI.OnHairItemClick), images);
            custom.ShirtPanel = SidePanel(go.transform, sides, custom, "Shirt", nameof(CharacterCustomizationUI.ShowShirtPanel));
            custom.SelectShirtPanel = ItemButtons(custom.ShirtPanel, "Shirt", custom, nameof(CharacterCustomizationUI.OnShirtItemClick), images);
            custom.PantsPanel = SidePanel(go.transform, sides, custom, "Pants", nameof(CharacterCustomizationUI.ShowPantsPanel));
            custom.SelectPantsPanel = ItemButtons(custom.PantsPanel, "Pants", custom, nameof(CharacterCustomizationUI.OnPantsItemClick), images);
            custom.ShoesPanel = SidePanel(go.transform, sides, custom, "Shoes", nameof(CharacterCustomizationUI.ShowShoesPanel));
            custom.SelectShoesPanel = ItemButtons(custom.ShoesPanel, "Shoes", custom, nameof(CharacterCustomizationUI.OnShoesItemClick), images);
            Button("RandomizeButton", go.transform, "Randomize", custom, nameof(CharacterCustomizationUI.OnRandomizeBtnClick));
            Button("SaveButton", go.transform, "Save", custom, nameof(CharacterCustomizationUI.SaveCustomisationData));

            items.imageComponents = images.ToArray();
            // A component's name is its GameObject's name, so HairButton1 becomes Hair1 and then
            // MaleHair1. Both sprite arrays line up index by index with imageComponents.
            items.MaleItems = images.ConvertAll(i => Sprite("Male" + i.name.Replace("Button", ""))).ToArray();
            items.FemaleItems = images.ConvertAll(i => Sprite("Female" + i.name.Replace("Button", ""))).ToArray();
            // The stand starts inactive, and the holder sits at z 6, beyond PlayerStart at z 3.
            custom.positionGO = Obj("CustomizationStand").Inactive();
            custom.playerHolder = Obj("PlayerHolder", null, new Vector3(0, 0, 6)).transform;
            return go;
        }

        /// <summary>A panel with its side button (children Unselected and Selected), the button showing it.</summary>
        static Panel SidePanel(Transform parent, Transform sides, CharacterCustomizationUI custom, string name, string show)
        {
            // The side button calls the panel's show method on CharacterCustomizationUI. Its
            // Unselected child starts visible and its Selected child hidden.
            var side = Button(name + "SideButton", sides, null, custom, show).transform;
            var buttons = new SideButton { unSelectObj = UI("Unselected", side), selectObj = UI("Selected", side, active: false) };
            // The panel goes under the customization panel, not under the side button, so the two
            // are laid out apart.
            return new Panel { PanelObj = UI(name + "Panel", parent), SideButtons = buttons };
        }

        /// <summary>One button per choice, bound to method with its index, each with a hidden Selected marker; returns the markers.</summary>
        static GameObject[] ItemButtons(Panel panel, string name, CharacterCustomizationUI custom, string method, List<Image> images)
        {
            var markers = new GameObject[Choices];
            for (int i = 0; i < Choices; i++)
            {
                // Each button passes its index, 0 to Choices-1, to method.
                var b = Button(name + "Button" + i, panel.PanelObj.transform, null, custom, method, i);
                markers[i] = UI("Selected", b.transform, active: false);
                // This adds whatever Image the button object holds to the shared list that
                // Customization later hands to GenderItemsPanel.
                images.Add(b.GetComponent<Image>());
            }
            return markers;
        }
    }
}
