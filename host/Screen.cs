// The host's "show" (the screen): the active hierarchy with names, texts, input texts, button
// state, image sprite and alpha, an animator's last played state, and panels hidden by a zero scale.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    sealed partial class Session
    {
        /// <summary>
        /// With no root, every object without a parent is a starting point, so the whole loaded
        /// hierarchy is printed. Otherwise only the given object's subtree is printed.
        /// </summary>
        void Show(GameObject root)
        {
            var roots = root != null ? new[] { root.transform }
                : UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToArray();
            foreach (var t in roots) Show(t, 0);
        }

        /// <summary>
        /// Each level indents by two spaces, so depth 3 gives six. An inactive object prints
        /// nothing, children included. A zero-scaled object prints its own line with notes but none
        /// of its children.
        /// </summary>
        void Show(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
            var notes = Describe(t.gameObject);
            if (notes.Count > 0) sb.Append(" [").Append(string.Join(", ", notes)).Append(']');
            Print(sb.ToString());
            if (t.localScale == Vector3.zero) return;
            foreach (Transform child in t) Show(child, depth + 1);
        }

        /// <summary>
        /// Notes come in a fixed order, one per component kind, except that every Text and every
        /// TMP_Text adds its own note.
        /// </summary>
        static List<string> Describe(GameObject go)
        {
            var notes = new List<string>();
            if (go.transform.localScale == Vector3.zero) notes.Add("hidden (scale 0)");
            var field = go.GetComponent<InputField>();
            if (field != null) notes.Add($"input \"{field.text}\"" + (field.isFocused ? " focused" : ""));
            var dropdown = go.GetComponent<Dropdown>();
            // A selected index past the end of the options list prints empty quotes rather than
            // failing.
            if (dropdown != null) notes.Add($"dropdown {dropdown.value} \"{(dropdown.options.Count > dropdown.value ? dropdown.options[dropdown.value].text : "")}\"");
            var skin = go.GetComponent<SkinnedMeshRenderer>()?.sharedMaterial;
            if (skin != null) notes.Add(skin.mainTexture != null ? $"material {skin.mainTexture.name}" : $"colour {skin.color}");
            var button = go.GetComponent<Button>();
            if (button != null) notes.Add(button.interactable && button.enabled ? "button" : "button disabled");
            foreach (var text in go.GetComponents<Text>())
                notes.Add(text.enabled ? $"text \"{text.text}\"" + Alpha(text.color) : "text off");
            var image = go.GetComponent<Image>();
            // A plain opaque image with no sprite adds no note.
            if (image != null && (image.sprite != null || image.color.a < 1))
                notes.Add($"image {(image.sprite != null ? image.sprite.name : "none")}" + Alpha(image.color) + (image.enabled ? "" : " off"));
            var anim = go.GetComponent<Animator>();
            if (anim?.GetBool("Open") == true) notes.Add("animator Open");
            if (!string.IsNullOrEmpty(anim?.PlayedState)) notes.Add($"animator played {anim.PlayedState}");
            foreach (var tmp in go.GetComponents<TMPro.TMP_Text>()) notes.Add($"text \"{tmp.text}\"");
            var tex = go.GetComponent<MeshRenderer>()?.sharedMaterial?.mainTexture;
            if (tex != null) notes.Add($"texture {tex.GetType().Name} {tex.width}x{tex.height}");
            // Hand positions appear only when either hand's IK position weight is above zero.
            if (anim != null && anim.GetIKPositionWeight(AvatarIKGoal.RightHand) + anim.GetIKPositionWeight(AvatarIKGoal.LeftHand) > 0)
                notes.Add($"hands at {anim.GetIKPosition(AvatarIKGoal.RightHand)} {anim.GetIKPosition(AvatarIKGoal.LeftHand)}");
            return notes;
        }

        /// <summary>
        /// Alpha is shown only below 1, with up to two decimals: 0.5 gives " alpha 0.5" and 0.333
        /// gives " alpha 0.33".
        /// </summary>
        static string Alpha(Color c) => c.a < 1 ? $" alpha {c.a:0.##}" : "";
    }
}
