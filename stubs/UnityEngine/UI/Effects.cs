// Stand-in for the engine's Outline and VerticalLayoutGroup (UnityEngine.UI): nothing is drawn or laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Outline : UIBehaviour { }
    public class VerticalLayoutGroup : UIBehaviour
    {
        public bool reverseArrangement { get; set; }
    }
}
