// The chat canvas of WalletLogin (kept across scenes by ChatMenuUI) with its prefabs: the history
// line, the player button (SingleChatBoxTxt, child 0 its name, a notification) and the private box
// (CustomizeChatBoxManager).
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        /// <summary>ChatCanvas (tagged ChatBox) / ChatMenu (ChatMenuUI) / ChatHolder (shown or hidden by its scale) / Chat ...</summary>
        static GameObject ChatCanvas()
        {
            var root = UI("ChatCanvas", null).Tagged("ChatBox");
            var menuObj = UI("ChatMenu", root.transform);
            menuObj.Add<NetworkIdentity>();
            var menu = menuObj.Add<ChatMenuUI>();
            var cursor = Cursors(menuObj.Add<ChatUiBtn>());
            var holder = UI("ChatHolder", menuObj.transform);
            holder.Add<Animator>();
            var window = UI("Chat", holder.transform, active: false);

            var chatButton = Button("ChatButton", window.transform, "Chat", menu, nameof(ChatMenuUI.OpenChat), true);
            var dot = Image("Notification", chatButton.transform, active: false);
            CursorEvents(chatButton, cursor);

            var panel = UI("ChatPanel", window.transform);
            Button("CloseChatButton", panel.transform, "Close", menu, nameof(ChatMenuUI.OpenChat), false);
            var historyText = Text("ChatHistoryText", panel.transform);
            var history = UI("History", panel.transform);
            var scroll = history.Add<ScrollRect>();
            var content = UI("Content", history.transform);
            content.Add<VerticalLayoutGroup>();
            scroll.content = content.GetComponent<RectTransform>();
            var bar = UI("Scrollbar", panel.transform).Add<Scrollbar>();
            var message = Input("MessageField", panel.transform, "Type a message...");
            var send = Button("SendButton", panel.transform, "Send", menu, nameof(ChatMenuUI.SendMessage));
            Bind(message.onValueChanged, menu, nameof(ChatMenuUI.ToggleButton));
            Bind(message.onEndEdit, menu, nameof(ChatMenuUI.OnEndEdit));
            Button("PlayersButton", panel.transform, "Players", menu, nameof(ChatMenuUI.ChatBoxOpen_Close));
            Button("DisconnectButton", panel.transform, "Exit", menu, nameof(ChatMenuUI.ExitButtonOnClick));

            var list = UI("PlayerList", panel.transform, active: false);
            var search = Input("SearchField", list.transform, "Search a player...");
            Button("SearchButton", list.transform, "Search", menu, nameof(ChatMenuUI.SearchClient));
            var players = UI("Players", list.transform);
            var notFound = Toast("NotFoundToast", list.transform, "Player not found!");
            var enterName = Toast("EnterNameToast", list.transform, "Please enter a player name!");
            var privateBoxes = UI("PrivateChat", panel.transform);

            menu.Set("chatHistory", historyText).Set("scrollbar", bar).Set("scrollRect", scroll).Set("chatMessage", message)
                .Set("ChatHistoryGO", HistoryLinePrefab()).Set("ParentofSpawningChatHistory", content)
                .Set("ParentofSpawningChatBox", players).Set("ParentofSpawningChatBoxIndividual", privateBoxes)
                .Set("sendButton", send).Set("SingChatBtn", PlayerButtonPrefab())
                .Set("Online_Sprite_ChatBox", Sprite("Online")).Set("Offline_Sprite_ChatBox", Sprite("Offline"))
                .Set("SearchPlayer", search).Set("ChatBox_View", list).Set("ChatBox_Individual", PrivateBoxPrefab())
                .Set("chatCanvas", window).Set("NotFoundSearchPnl", notFound).Set("EnterUserNamePnl", enterName);
            menu.parentObj = holder.transform;
            menu.chatBoxScrollRect = scroll;
            menu.ChatHolder = holder;
            menu.chatBtnObj = chatButton.gameObject;
            menu.notificatoionImage = dot;
            return root;
        }

        /// <summary>A toast: child 0 an Image with child 0 a Text, both clear until shown.</summary>
        static Transform Toast(string name, Transform parent, string text)
        {
            var toast = UI(name, parent);
            var image = Image("Background", toast.transform);
            image.color = new Color(1, 1, 1, 0);
            Text("Text", image.transform, text).color = new Color(1, 1, 1, 0);
            return toast.transform;
        }

        static Sprite Sprite(string name)
        {
            var sprite = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        static GameObject HistoryLinePrefab()
        {
            var line = Prefab("ChatLine", typeof(RectTransform));
            line.Add<Text>();
            return line;
        }

        static Button PlayerButtonPrefab()
        {
            var go = Prefab("PlayerButton", typeof(RectTransform));
            go.Add<Image>();
            var button = go.Add<Button>();
            Text("Name", go.transform);
            var entry = go.Add<SingleChatBoxTxt>();
            entry.notificationImage = Image("Notification", go.transform, active: false);
            Bind(button.onClick, entry, nameof(SingleChatBoxTxt.CallForinstantiate));
            return button;
        }

        static GameObject PrivateBoxPrefab()
        {
            var box = Prefab("PrivateChatBox", typeof(RectTransform));
            var manager = box.Add<CustomizeChatBoxManager>();
            manager.TitleofClient = Text("Title", box.transform);
            manager.Close_Btn = Button("CloseButton", box.transform, "X");
            var view = UI("Messages", box.transform);
            var scroll = view.Add<ScrollRect>();
            manager.ContentofChat = UI("Content", view.transform);
            manager.ContentofChat.Add<VerticalLayoutGroup>();
            var field = Input("MessageField", box.transform, "Type a message...");
            Bind(field.onValueChanged, manager, nameof(CustomizeChatBoxManager.ToggleButton));
            Bind(field.onEndEdit, manager, nameof(CustomizeChatBoxManager.OnEndEdit));
            manager.Submit_Btn = Button("SendButton", box.transform, "Send", manager, nameof(CustomizeChatBoxManager.SendMessage_Individually));
            manager.Set("chatMessage", field).Set("scrollRect", scroll);
            return box;
        }
    }
}
