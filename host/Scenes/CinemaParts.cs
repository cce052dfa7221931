// The parts of the cinema (J16–J19): its panels on the gameplay canvas, its parts of Environment, and the Cinema scene.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static void CinemaUI(GameplayUIManager ui, Transform canvas)
        {
        }

        static void CinemaEnvironment()
        {
        }

        static void Cinema()
        {
            EventSystemObject();
            GameplayUI();
            DecorCinemaSeats();
        }
    }
}
