using System.Collections.ObjectModel;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Claim.Api.Items;

namespace Lorrerex.Solution.Claim.Api.Response
{
    /// <summary>
    /// The detail rows of one claim.
    /// </summary>
    public class ClaimDetailResponse : BaseResponse
    {
        public ObservableCollection<ClaimDetailGroupItem> Details { get; set; }
    }
}
