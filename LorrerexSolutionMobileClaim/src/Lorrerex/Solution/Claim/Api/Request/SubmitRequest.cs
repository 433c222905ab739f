using System.Collections.ObjectModel;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Claim.Api.Items;

namespace Lorrerex.Solution.Claim.Api.Request
{
    /// <summary>
    /// The claim being submitted with its field templates and detail rows; ReceiptDate and
    /// CurrencyCode are sent alone to ask for an exchange rate.
    /// </summary>
    public class SubmitRequest : BaseRequest
    {
        public ClaimItem Claim { get; set; }
        public ObservableCollection<ClaimDetailItem> Templates { get; set; }
        public ObservableCollection<ClaimDetailGroupItem> Details { get; set; }
        public string ReceiptDate { get; set; }
        public string CurrencyCode { get; set; }
    }
}
