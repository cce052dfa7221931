// The scene registry of the host: the eight scenes of the game with their build indices, each built
// in code as its editor scene would hold it (objects, components, serialized fields, UI listeners).
using System;
using UnityEngine;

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
    }
}
