/*
 * Adds to PageResponse one entitlement item and an optional LieuBal, which stays null when not
 * filled.
 */
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Leave.Api.Items;

namespace Lorrerex.Solution.Leave.Api.Response
{
    public class ApplyPageResponse : PageResponse
    {
        public EntitleItem Entitlement { get; set; }
        public double? LieuBal { get; set; }
    }
}
