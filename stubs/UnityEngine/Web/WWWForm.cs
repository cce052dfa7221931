// Stand-in for the engine's WWWForm (UnityEngine): fields sent by UnityWebRequest.Post as application/x-www-form-urlencoded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(Escape(fieldName) + "=" + Escape(value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data => Encoding.ASCII.GetBytes(string.Join("&", fields));
        static string Escape(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }
}
