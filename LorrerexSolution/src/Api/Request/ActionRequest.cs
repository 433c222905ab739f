using System.Collections.Generic;

namespace Lorrerex.Solution.Api.Request
{
    /// <summary>
    /// Approve, reject, cancel, withdraw or delete the records with these ids.
    /// </summary>
    public class ActionRequest : BaseRequest
    {
        public List<int> Ids { get; set; } = new List<int>();
        public string Reason { get; set; }
        public string Action { get; set; }
    }
}
