/*
 * Payload for approving or rejecting festival loans, carrying one item per loan row the user acted
 * on.
 */
using Lorrerex.Solution.Api.Request;
using System.Collections.Generic;

namespace Lorrerex.Solution.Hris.Api.Request
{
    public class FestivalLoanActionRequest : ActionRequest
    {
        public List<FestivalLoanActionRequestItem> ActionRequestItems { get; set; }
    }

    /// <summary>
    /// Each item names the employee, the row's current status, the action and the record key to act
    /// on.
    /// </summary>
    public class FestivalLoanActionRequestItem
    {
        public string EmpNo { get; set; }
        public string Status { get; set; }
        public string Action { get; set; }
        public string RecId { get; set; }
    }
}
