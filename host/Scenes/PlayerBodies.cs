// The player's bodies for customization (J4–J6): two bodies with their customization parts.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static void PlayerBodies(GameObject player, CustomCharacterController controller)
        {
        }
    }
}
