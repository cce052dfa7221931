// The parts of seats, decor and properties (J20–J23): their panels, the Office and Shop 1 decor, and the cinema seats.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static void DecorUI(GameplayUIManager ui, Transform canvas)
        {
        }

        static void DecorOffice()
        {
        }

        static void DecorShop()
        {
        }

        static void DecorCinemaSeats()
        {
        }
    }
}
