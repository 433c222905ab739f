namespace Lorrerex.Solution.Claim.Api.Items
{
    /// <summary>
    /// A field shown for one sub-claim (SUBCODE value); IsRequired is a flag text such as "1"/"True".
    /// </summary>
    public class GroupFieldItem
    {
        public string SubClaim { get; set; }
        public string Field { get; set; }
        public string IsRequired { get; set; }
    }
}
