// The parts of webcam and screen sharing (J28–J29): their buttons and the player's webcam screen.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static void SharingUI(GameplayUIManager ui, Transform canvas)
        {
        }

        static void PlayerSharing(GameObject player, CustomCharacterController controller)
        {
        }
    }
}
