// Stand-in for the TextMesh Pro text components (TMPro): TMP_Text with its screen-space
// (TextMeshProUGUI) and world-space (TextMeshPro) forms, keeping their text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] string m_text = "";

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
