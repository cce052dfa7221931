// Stand-in for the web3 SDK's ERC1155 calls: asks the chain stand-in over HTTP.
using System;
using System.Net.Http;
using System.Numerics;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public class ERC1155
{
    // Base URL of the chain stand-in; the host sets it to its backend.
    public static string ApiUrl { get; set; } = Environment.GetEnvironmentVariable("CHAIN_API_URL") ?? "http://127.0.0.1:8080";

    static readonly HttpClient client = new HttpClient();

    // Balance of tokenId held by account in the contract: GET {ApiUrl}/erc1155/balance answers {"balance":"N"}.
    public static async Task<BigInteger> BalanceOf(string chain, string network, string contract, string account, string tokenId, string rpc = "")
    {
        string url = ApiUrl.TrimEnd('/') + "/erc1155/balance?contract=" + Uri.EscapeDataString(contract ?? "")
            + "&account=" + Uri.EscapeDataString(account ?? "") + "&tokenId=" + Uri.EscapeDataString(tokenId ?? "");
        string json = await client.GetStringAsync(url);
        return BigInteger.Parse((string)JObject.Parse(json)["balance"]);
    }
}
