using System.Collections.ObjectModel;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Claim.Api.Items;

namespace Lorrerex.Solution.Claim.Api.Response
{
    /// <summary>
    /// Answer to every step of the submit page; each step fills the members it concerns. Message
    /// is empty when a check or submit passes.
    /// </summary>
    public class SubmitResponse : BaseResponse
    {
        public ClaimItem Claim { get; set; }
        public EntitlementItem Entitlement { get; set; }
        public ObservableCollection<ClaimDetailItem> Templates { get; set; }
        public ObservableCollection<GroupFieldItem> GroupFields { get; set; }
        public ObservableCollection<ClaimDetailGroupItem> Details { get; set; }
        public ObservableCollection<OptionItem> ClaimCodes { get; set; }
        public string Message { get; set; }
        public string ExchangeRate { get; set; }
    }
}
