// The MainMenu scene: built in code as its editor scene would hold it.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    static partial class Scenes
    {
        static void MainMenu()
        {
            EventSystemObject();
            var canvas = Canvas("MainMenuCanvas");
            var account = Obj("PlayerAccount", canvas).Add<PlayerAccount>();
            account.playerAccountText = Text("AccountText", account.transform);
        }
    }
}
