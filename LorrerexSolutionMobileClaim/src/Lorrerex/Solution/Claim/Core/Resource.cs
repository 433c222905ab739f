using System.Collections.Generic;

namespace Lorrerex.Solution.Claim.Core
{
    /// <summary>
    /// Claim-module constants over the shared Resource.
    /// </summary>
    public class Resource : Shared.Resource
    {
        /// <summary>
        /// Status code to the status text the server sends as StatusText. A new dictionary is
        /// built on every read.
        /// </summary>
        public static Dictionary<string, string> GetClaimStatus => new Dictionary<string, string>
        {
            { "A", "Approved" },
            { "P", "Pending" },
            { "R", "Rejected" },
            { "D", "Draft" }
        };
    }
}
