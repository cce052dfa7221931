// The host's session: starts the engine and the backend stand-in, registers the scenes, and carries
// out the player's input lines (type, click, call, key, hold, aim, hover, walk, wait, show, peer, quit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Mirror;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    sealed partial class Session : IDisposable
    {
        /// <summary>
        /// The step length handed to every EngineHost.Run call.
        /// </summary>
        public const float Frame = 1f / 30f;
        readonly Options options;
        readonly TextWriter output;
        Backend.Server backend;
        /// <summary>
        /// Peers are looked up by name ignoring case, so PEER1 and peer1 are the same entry.
        /// </summary>
        readonly Dictionary<string, NetworkConnectionToClient> peers = new Dictionary<string, NetworkConnectionToClient>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The backend's base URL, ending with a slash; every URL field of a scene points under it.</summary>
        public string Api { get; private set; }
        public string Account => options.Account;

        public Session(Options options, TextWriter output) { this.options = options; this.output = output; }

        /// <summary>
        /// Order matters. The data path and log hook are set before the engine starts, so its first
        /// messages print. Api is fixed before ERC1155 and Scenes.Register receive it.
        /// </summary>
        public void Start()
        {
            // Without a data directory, each session gets a new temp folder named with a 32-digit
            // hex GUID.
            EngineHost.PersistentDataPath = options.DataDir ?? Path.Combine(Path.GetTempPath(), "metaverse-" + Guid.NewGuid().ToString("N"));
            EngineHost.Log += (type, text) => Print(type == LogType.Log ? text : $"{type.ToString().ToUpperInvariant()}: {text}");
            // With no API given, the in-process backend serves and supplies the URL. A given URL
            // has its trailing slashes cut and one added, so base// and base both become base/.
            if (options.Api == null) { backend = new Backend.Server(); Api = backend.Url; }
            else Api = options.Api.TrimEnd('/') + "/";
            ERC1155.ApiUrl = Api;
            NetworkServer.PeerReceived += (conn, message) => Print($"[peer {conn.label}] <- {Describe(message)}");
            Scenes.Register(this);
            EngineHost.Start(0);
            // Half a second of frames runs before the first input line is read.
            EngineHost.Run(0.5f, Frame);
        }

        public void Dispose() => backend?.Dispose();

        void Print(string text)
        {
            var sb = new StringBuilder(text.Length);
            // Control characters other than newline and tab, and U+FFFD, print as '?'. Flushing
            // after each line keeps the output in step with the input.
            foreach (var ch in text) sb.Append((char.IsControl(ch) && ch != '\n' && ch != '\t') || ch == '\uFFFD' ? '?' : ch);
            output.WriteLine(sb.ToString());
            output.Flush();
        }

        /// <summary>Carries out one input line; false on quit.</summary>
        public bool Execute(string line)
        {
            // Blank lines and '#' lines are skipped without an echo. Commands that break out of
            // the switch get a 0.1 s run so the game reacts; wait, show, hover and unknown words
            // return early. Only HostError is caught, so a missing word or an unparsable number
            // raises its exception to the caller.
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            Print("> " + line);
            var words = Split(line);
            try
            {
                switch (words[0])
                {
                    case "quit": return false;
                    case "wait": EngineHost.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), Frame); return true;
                    case "show": Show(words.Count > 1 ? Find(words[1]) : null); return true;
                    case "type": Type(Find(words[1]).GetComponent<InputField>(), Rest(line, 2)); break;
                    case "click": Click(Find(words[1])); break;
                    case "call": Call(Find(words[1]), words[2], words.Count > 3 ? Rest(line, 3) : null); break;
                    // Key names match KeyCode ignoring case, so return gives KeyCode.Return.
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                    case "hold": Input.SetAxis(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "aim": Aim(Find(words[1])); break;
                    case "hover": Hover(Find(words[1])); return true;
                    case "walk": Walk(Find(words[1])); break;
                    case "peer": Peer(words, line); break;
                    default: Print($"unknown command '{words[0]}'"); return true;
                }
                EngineHost.Run(0.1f, Frame);
            }
            catch (HostError e) { Print("! " + e.Message); }
            return true;
        }

        sealed class HostError : Exception { public HostError(string m) : base(m) { } }

        /// <summary>Words, with "quoted words" kept together.</summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder(); bool quoted = false;
            foreach (var ch in line + " ")
            {
                if (ch == '"') { quoted = !quoted; continue; }
                if (ch == ' ' && !quoted) { if (sb.Length > 0) words.Add(sb.ToString()); sb.Clear(); continue; }
                sb.Append(ch);
            }
            return words;
        }
        /// <summary>The rest of the line after n words, as typed (quotes around it dropped).</summary>
        static string Rest(string line, int n)
        {
            int i = 0;
            for (int w = 0; w < n; w++)
            {
                while (i < line.Length && line[i] == ' ') i++;
                bool quoted = false;
                while (i < line.Length && (quoted || line[i] != ' ')) { if (line[i] == '"') quoted = !quoted; i++; }
            }
            var rest = line.Substring(Math.Min(i, line.Length)).Trim();
            return rest.Length >= 2 && rest[0] == '"' && rest[rest.Length - 1] == '"' ? rest.Substring(1, rest.Length - 2) : rest;
        }

        /// <summary>An active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (t.name != parts[0]) continue;
                var found = t;
                for (int i = 1; i < parts.Length && found != null; i++)
                {
                    var nth = parts[i].Split('#'); // "name#N": the N-th active child of that name
                    found = found.Cast<Transform>().Where(c => c.name == nth[0] && c.gameObject.activeInHierarchy).Skip(nth.Length > 1 ? int.Parse(nth[1]) - 1 : 0).FirstOrDefault();
                }
                if (found != null) return found.gameObject;
            }
            throw new HostError($"no active object '{path}'");
        }

        void Type(InputField field, string text)
        {
            if (field == null) throw new HostError("not an input field");
            // Press is checked first, so a field that refuses the press is never changed.
            if (!field.Press()) throw new HostError($"'{field.name}' takes no input");
            field.ActivateInputField();
            field.text = text;
            field.DeactivateInputField();
        }

        void Click(GameObject go)
        {
            var selectable = go.GetComponent<Selectable>();
            if (selectable == null) throw new HostError($"'{go.name}' is not a button");
            // A press that does nothing is reported, not raised.
            if (!selectable.Press()) Print($"('{go.name}' does not react)");
        }

        /// <summary>
        /// target has the form Component.Method; a target without a dot makes the Substring calls
        /// throw an exception other than HostError. The first public instance method with that name
        /// and 0 or 1 parameters, depending on whether arg was given, is used. Its own exceptions
        /// are logged, not raised.
        /// </summary>
        void Call(GameObject go, string target, string arg)
        {
            var dot = target.IndexOf('.');
            var component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == target.Substring(0, dot))
                ?? throw new HostError($"'{go.name}' has no {target.Substring(0, dot)}");
            var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (arg == null ? 0 : 1))
                ?? throw new HostError($"no public method {target}");
            var args = arg == null ? null : new[] { Argument(arg, method.GetParameters()[0].ParameterType) };
            try { method.Invoke(component, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>A UI event's static argument: for an object or component parameter, the named object (or its component of that type); else the text converted.</summary>
        static object Argument(string arg, Type type)
        {
            if (type == typeof(GameObject)) return Find(arg);
            if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponent(type) ?? throw new HostError($"'{arg}' has no {type.Name}");
            try { return Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture); }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException) { throw new HostError($"'{arg}' is not a {type.Name}"); }
        }

        /// <summary>Moves the pointer onto the object, runs a frame step, and prints the cursor image now set.</summary>
        void Hover(GameObject go)
        {
            (EventSystem.current ?? throw new HostError("no event system")).Hover(go);
            // Execute returns before its usual run for hover, so this step is what lets the cursor
            // change before it is printed.
            EngineHost.Run(0.1f, Frame);
            Print("cursor " + (Cursor.CurrentTexture != null ? Cursor.CurrentTexture.name : "system"));
        }

        void Key(KeyCode key)
        {
            Input.PressKey(key);
            // Enter ends the edit of the focused field in the same frame, as the engine's input field does.
            var field = EventSystem.current?.currentSelectedGameObject?.GetComponent<InputField>();
            if ((key == KeyCode.Return || key == KeyCode.KeypadEnter) && field != null && field.isFocused) field.DeactivateInputField();
        }

        /// <summary>The local player's object, once spawned.</summary>
        static GameObject LocalPlayer() => NetworkClient.localPlayer?.gameObject ?? throw new HostError("no local player");

        void Walk(GameObject target)
        {
            var player = LocalPlayer();
            // The player is placed directly on the target's position rather than walked there.
            player.transform.position = target.transform.position;
        }

        void Aim(GameObject target)
        {
            var cam = Camera.main ?? throw new HostError("no camera");
            // Only the main camera turns to face the target; the player does not move.
            cam.transform.LookAt(target.transform.position);
        }
    }
}
