// Stand-in for the backend Web API: reads a deep link's query string into its keys.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class QueryStringController : BaseController
    {
        public QueryStringResponse GetRequestKeys(QueryStringRequest request)
        {
            var keys = new Dictionary<string, string>();
            foreach (string pair in (request.QueryString ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=', 2);
                keys[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
            }
            if (keys.Count == 0) throw new Refusal("Invalid link.");
            return Ok(new QueryStringResponse { RequestKeys = keys });
        }
    }
}
