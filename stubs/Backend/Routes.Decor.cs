// The backend stand-in's route for decorating shops: the shop-edit request keeps a shop's uploaded
// placement (shopPlacementSaveItem) on its record in the shops collection for the run.
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public sealed partial class Server
    {
        JToken RouteDecor(string method, string[] path, NameValueCollection query, NameValueCollection form)
        {
            if (method != "POST" || path.Length != 2 || path[0] != "shops" || path[1] != "edit") return null;
            var shop = Collection("shops").FirstOrDefault(s => Same(s["_id"], form["shopId"]));
            if (shop == null) return new JObject { ["success"] = false, ["message"] = "Shop not found" };
            shop["shopPlacementSaveItem"] = form["shopPlacementSaveItem"];
            return new JObject { ["success"] = true, ["message"] = "Shop updated", ["shop"] = shop };
        }
    }
}
