// The scene registry of the host: the eight scenes of the game with their build indices, each built
// in code as its editor scene would hold it (objects, components, serialized fields, UI listeners).
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    static partial class Scenes
    {
        public static readonly string[] Names = { "WalletLogin", "WebLogin", "MainMenu", "Environment", "Shoppingmall", "Office", "Cinema", "Shop 1" };

        static Session session;
        /// <summary>The backend's base URL (ends with a slash).</summary>
        static string Api => session.Api;

        public static void Register(Session s)
        {
            session = s;
            EngineHost.RegisterScene(Names[0], 0, WalletLogin);
            EngineHost.RegisterScene(Names[1], 1, WebLogin);
            EngineHost.RegisterScene(Names[2], 2, MainMenu);
            EngineHost.RegisterScene(Names[3], 3, Environment);
            EngineHost.RegisterScene(Names[4], 4, Shoppingmall);
            EngineHost.RegisterScene(Names[5], 5, Office);
            EngineHost.RegisterScene(Names[6], 6, Cinema);
            EngineHost.RegisterScene(Names[7], 7, Shop1);
        }

        /// <summary>The UI's event system, which every scene with UI holds.</summary>
        static GameObject EventSystemObject() => Kit.Obj("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));

        /// <summary>A screen-space canvas root.</summary>
        static Transform Canvas(string name = "Canvas") => Kit.UI(name, null).transform;

        /// <summary>The cursor images a cursor script holds: blank placeholders named HandCursor and NotAllowedCursor.</summary>
        static T Cursors<T>(T cursor) where T : Component
            => cursor.Set("cursorTexture", new Texture2D(32, 32) { name = "HandCursor" }).Set("NotAllowedCursorTexture", new Texture2D(32, 32) { name = "NotAllowedCursor" });

        /// <summary>An EventTrigger on the button: pointer enter calls target.OnMouseEnter(button), pointer exit target.OnMouseExit().</summary>
        static void CursorEvents(Button button, Component target)
        {
            var trigger = button.gameObject.Add<UnityEngine.EventSystems.EventTrigger>();
            var enter = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
            Kit.Bind(enter.callback, target, "OnMouseEnter", button);
            var exit = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
            Kit.Bind(exit.callback, target, "OnMouseExit");
            trigger.triggers.Add(enter);
            trigger.triggers.Add(exit);
        }
    }
}
