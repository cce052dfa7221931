// Stand-in for the engine's WWWForm (UnityEngine): form fields sent with UnityWebRequest.Post, as
// application/x-www-form-urlencoded ("a=1&b=two+words", UTF-8, percent-escaped).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName ?? "", value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));

        public Dictionary<string, string> headers
            => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    Escape(sb, f.Key);
                    sb.Append('=');
                    Escape(sb, f.Value);
                }
                return Encoding.ASCII.GetBytes(sb.ToString());
            }
        }

        static void Escape(StringBuilder sb, string s)
        {
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("X2"));
            }
        }
    }
}
