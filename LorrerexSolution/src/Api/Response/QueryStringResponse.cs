/*
 * Returns key-value pairs; RequestKeys starts as an empty dictionary, so it is non-null unless
 * something later sets it to null.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.Api.Response
{
    public class QueryStringResponse : BaseResponse
    {
        public Dictionary<string, string> RequestKeys { get; set; } = new Dictionary<string, string>();
    }
}
