// The world scenes (Environment, Shoppingmall, Office, Shop 1) and the gameplay UI that every scene
// the player walks in holds; the cinema, decor, NFT and sharing parts are added by their own files.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static void Environment()
        {
            EventSystemObject();
            GameplayUI();
            CinemaEnvironment();
        }

        static void Shoppingmall()
        {
            EventSystemObject();
            GameplayUI();
            NftShoppingmall();
        }

        static void Office()
        {
            EventSystemObject();
            GameplayUI();
            DecorOffice();
        }

        static void Shop1()
        {
            EventSystemObject();
            GameplayUI();
            DecorShop();
            NftShop();
        }

        /// <summary>The gameplay canvas with GameplayUIManager and PlayerRaycasting, and each part's panels.</summary>
        static GameplayUIManager GameplayUI()
        {
            var canvas = Canvas("GameplayCanvas");
            var ui = Obj("GameplayUIManager", canvas).Add<GameplayUIManager>();
            CinemaUI(ui, canvas);
            DecorUI(ui, canvas);
            NftUI(ui, canvas);
            SharingUI(ui, canvas);
            return ui;
        }
    }
}
