// The backend stand-in's route for the marketplace's NFTs: the listed NFTs (data/nfts.json), those
// of one owner when the form names one, at most "limit" of them.
using System.Collections.Specialized;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public sealed partial class Server
    {
        JToken RouteNft(string method, string[] path, NameValueCollection query, NameValueCollection form)
        {
            if (path[0] != "nfts") return null;
            var owner = form["owner"] ?? query["owner"];
            var nfts = Collection("nfts").Where(n => owner == null || Same(n["owner"]["address"], owner))
                .Take(int.TryParse(form["limit"] ?? query["limit"], out var limit) ? limit : int.MaxValue);
            return new JObject { ["success"] = true, ["message"] = "NFTs", ["nfts"] = new JArray(nfts) };
        }
    }
}
