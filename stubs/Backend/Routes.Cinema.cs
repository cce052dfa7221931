// The backend stand-in's routes for the cinema: the movies with their slots, an owner's tickets
// (each with its slot and film), and whether an owner holds a ticket for a slot.
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public sealed partial class Server
    {
        JToken RouteCinema(string method, string[] path, NameValueCollection query, NameValueCollection form)
        {
            if (path[0] == "movies") return new JObject { ["success"] = true, ["message"] = "Movies", ["movies"] = Collection("movies") };
            if (path[0] != "tickets" || method != "POST") return null;
            var held = Collection("tickets").Where(t => Same(t["owner"], form["owner"])).ToList();
            if (path.Length > 1 && path[1] == "check")
                return new JObject { ["status"] = true, ["message"] = "Checked", ["haveTicket"] = held.Any(t => Same(t["slotId"], form["slotId"])) };
            var tickets = new JArray();
            foreach (JObject t in held)
            {
                var movie = Collection("movies").First(m => Same(m["_id"], (string)t["movieId"]));
                var ticket = (JObject)t.DeepClone();
                ticket["slot"] = movie["movieSlots"].First(s => Same(s["_id"], (string)t["slotId"]));
                ticket["selectedMovie"] = new JObject { ["_id"] = movie["_id"], ["name"] = movie["name"], ["tokenId"] = movie["tokenId"], ["owner"] = movie["owner"] };
                ticket["posterUrl"] = movie["posterLocal"];
                ticket["movieUrl"] = movie["movieLocal"];
                tickets.Add(ticket);
            }
            return new JObject { ["success"] = true, ["message"] = "Tickets", ["tickets"] = tickets };
        }
    }
}
