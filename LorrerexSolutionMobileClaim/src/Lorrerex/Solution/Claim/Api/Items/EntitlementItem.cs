namespace Lorrerex.Solution.Claim.Api.Items
{
    /// <summary>
    /// Entitlement of one claim code. Entitlement is display text; the other figures are amounts.
    /// </summary>
    public class EntitlementItem
    {
        public string ClaimDesc { get; set; }
        public string Entitlement { get; set; }
        public double Taken { get; set; }
        public double Balance { get; set; }
        public double Pending { get; set; }
    }
}
