// The backend stand-in's routes for the sign-in and the main menu: players by address, creating
// and updating a player, avatars, and the chain's ERC1155 balances.
using System;
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public sealed partial class Server
    {
        JToken RouteMenu(string method, string[] path, NameValueCollection query, NameValueCollection form)
        {
            switch (path[0])
            {
                case "erc1155" when path.Length > 1 && path[1] == "balance":
                    var held = Collection("balances").FirstOrDefault(b => Same(b["account"], query["account"]) && Same(b["tokenId"], query["tokenId"]));
                    return new JObject { ["balance"] = held?["balance"]?.ToString() ?? "0" };
                case "players" when method == "GET" && path.Length > 1:
                    var player = Collection("players").FirstOrDefault(p => Same(p["address"], path[1]));
                    return player == null
                        ? new JObject { ["success"] = false, ["message"] = "Player not found", ["player"] = null }
                        : new JObject { ["success"] = true, ["message"] = "Player found", ["player"] = player };
                case "players" when method == "POST":
                    var players = Collection("players");
                    var record = players.FirstOrDefault(p => Same(p["address"], form["address"])) as JObject;
                    if (record == null)
                    {
                        record = new JObject { ["_id"] = Guid.NewGuid().ToString("N").Substring(0, 24) };
                        players.Add(record);
                    }
                    foreach (var key in form.AllKeys)
                        record[key] = int.TryParse(form[key], out var n) && key != "name" && key != "address" ? (JToken)n : form[key];
                    return new JObject { ["success"] = true, ["message"] = "Player saved", ["player"] = record };
                case "avatars":
                    return new JObject { ["success"] = true, ["message"] = "Avatars", ["data"] = Collection("avatars") };
            }
            return null;
        }
    }
}
