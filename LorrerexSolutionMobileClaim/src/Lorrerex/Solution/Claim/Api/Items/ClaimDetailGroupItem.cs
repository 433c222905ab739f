using System.Collections.Generic;

namespace Lorrerex.Solution.Claim.Api.Items
{
    /// <summary>
    /// One detail row of a claim: its fields, one ClaimDetailItem each.
    /// </summary>
    public class ClaimDetailGroupItem : List<ClaimDetailItem>
    {
        public string Title { set; get; }
    }
}
