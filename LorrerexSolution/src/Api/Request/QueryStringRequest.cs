/*
 * Sends one raw query string alongside the base request fields.
 */
namespace Lorrerex.Solution.Api.Request
{
    public class QueryStringRequest : BaseRequest
    {
        public string QueryString { get; set; }
    }
}
