// The backend stand-in's routes for the world: the shops list and a shop's metadata (its assets).
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public sealed partial class Server
    {
        JToken RouteWorld(string method, string[] path, NameValueCollection query, NameValueCollection form)
        {
            if (path[0] != "shops") return null;
            if (path.Length == 1) return new JObject { ["success"] = true, ["message"] = "Shops", ["shops"] = Collection("shops") };
            if (path[1] != "metadata" || method != "POST") return null;
            var shop = Collection("shops").FirstOrDefault(s => Same(s["_id"], form["_id"]));
            return new JObject { ["success"] = shop != null, ["message"] = shop == null ? "Shop not found" : "Shop metadata", ["shopAssets"] = new JArray(
                shop?["defaultAssets"]?.Select(a => new JObject { ["metadata"] = shop["metaData"], ["resourceId"] = a["_id"], ["assetType"] = a["mAssetType"] }) ?? Enumerable.Empty<JObject>()) };
        }
    }
}
