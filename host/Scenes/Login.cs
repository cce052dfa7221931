// WalletLogin (0) and WebLogin (1): the name login with the network manager, the chat canvas and
// the objects that live on across scenes; then the wallet sign-in.
using System.Collections.Generic;
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        /// <summary>
        /// Scene 0. The network manager's offline scene points back here and its online scene at
        /// Names[1], so starting the client leads on to WebLogin.
        /// </summary>
        static void WalletLogin()
        {
            EventSystemObject();

            var manager = Obj("NetworkManager");
            var auth = manager.Add<MyChatAuthenticator>();
            var net = manager.Add<DradeLorNetworkManager>();
            // The authenticator sits on the same object as the manager. It must also be assigned
            // here, because Mirror runs only the authenticator the manager holds.
            net.authenticator = auth;
            // PlayerPrefab caches its result, so building this scene again reuses the same prefab.
            net.playerPrefab = PlayerPrefab();
            net.onlineScene = Names[1];
            net.offlineScene = Names[0];

            var canvas = Canvas("LoginCanvas");
            var login = Obj("LoginMenu", canvas, typeof(RectTransform)).Add<LoginMenuUI>();
            var name = Input("NameField", login.transform, "Enter your name...");
            name.gameObject.Add<SpecialCharacter>();
            name.gameObject.Add<CaretPosition>().inputfield = name;
            // The name reaches the authenticator only when editing ends. Every keystroke goes to
            // ToggleButtons instead.
            Bind(name.onEndEdit, auth, nameof(MyChatAuthenticator.SetPlayername));
            Bind(name.onValueChanged, login, nameof(LoginMenuUI.ToggleButtons));
            var connect = Button("ConnectButton", login.transform, "Connect", net, nameof(DradeLorNetworkManager.ConnectClient));
            var error = Text("ErrorText", login.transform);
            error.gameObject.SetActive(false);
            // These string keys must match LoginMenuUI's field names, and the compiler does not
            // check them.
            login.Set("usernameInput", name).Set("clientButton", connect).Set("errorText", error);

            Obj("SceneLogic").Add<SceneLogic>();
            Cursors(Obj("CursorManager").Add<CursorManager>());
            var chat = ChatCanvas();
            var logout = Obj("DestroyThingsOnLogout").Add<DestroyThingsOnLogout>();
            // The logout object lists itself next to the chat canvas and the manager, so
            // RemoveObjs removes its own object too.
            logout.SpawningObjects = new List<GameObject> { chat, manager, logout.gameObject };
            // This path must match the hierarchy ChatCanvas builds. If it does not, Find returns
            // null and GetComponent throws.
            Bind(chat.transform.Find("ChatMenu/ChatHolder/Chat/ChatPanel/DisconnectButton").GetComponent<Button>().onClick, logout, nameof(DestroyThingsOnLogout.RemoveObjs));
            var spawn = Obj("ServerSpawnMan");
            // Mirror needs a NetworkIdentity on any object whose behaviours are networked.
            spawn.Add<NetworkIdentity>();
            spawn.Add<ServerSpawnMan>();
        }

        static void WebLogin()
        {
            EventSystemObject();
            var signIn = Obj("WalletSignIn").Add<WalletSignIn>();
            // The account comes from the session passed to Register.
            signIn.account = session.Account;
            // Caldemex is called without placePlayer here, so this scene's manager does not check
            // default positions at start.
            Caldemex();
            signIn.signedIn = Obj("Test").Inactive();
            signIn.signedIn.Add<Test>();
        }
    }
}
