using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Claim.Api.Items
{
    /// <summary>
    /// One claim row. StatusText holds the display text of Status (see Core.Resource.GetClaimStatus);
    /// the Allow flags say which actions the server permits on this claim for the current role.
    /// </summary>
    public class ClaimItem : TransactionItem
    {
        public string TransNo { get; set; }
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string ClaimCode { get; set; }
        public string ClaimDesc { get; set; }
        public string Status { get; set; }
        public string StatusText { get; set; }
        public string ReasonRejection { get; set; }
        public string CurrentApprover { get; set; }
        public string CreatedDateText { get; set; }
        public string WeekDay { get; set; }
        public double ErAmount { get; set; }
        public bool AllowApprove { get; set; }
        public bool AllowReject { get; set; }
        public bool AllowDelete { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowSubmit { get; set; }
    }
}
