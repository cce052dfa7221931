// The parts of the NFTs (J25–J27): their panels and the frames of Shoppingmall and Shop 1.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static void NftUI(GameplayUIManager ui, Transform canvas)
        {
        }

        static void NftShoppingmall()
        {
        }

        static void NftShop()
        {
        }
    }
}
