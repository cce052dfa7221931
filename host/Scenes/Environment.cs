// The Environment scene: built in code as its editor scene would hold it.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static void Environment()
        {
            EventSystemObject();
        }
    }
}
