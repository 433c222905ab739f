using System.Collections.ObjectModel;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Claim.Api.Items;

namespace Lorrerex.Solution.Claim.Api.Response
{
    /// <summary>
    /// The claims found, ungrouped; the page groups them by Title.
    /// </summary>
    public class ClaimResponse : BaseResponse
    {
        public ObservableCollection<ClaimItem> Claims { get; set; }
    }
}
