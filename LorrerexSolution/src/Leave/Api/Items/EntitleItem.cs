namespace Lorrerex.Solution.Leave.Api.Items
{
    /// <summary>
    /// One leave type's year figures: year-to-date total, brought forward, entitled, taken and
    /// balance.
    /// </summary>
    public class EntitleItem
    {
        public string LeaveDesc { get; set; }
        public string Desc { get; set; }
        public double? Total { get; set; }
        public double? Bf { get; set; }
        public double? Entitle { get; set; }
        public double? Taken { get; set; }
        public double? Balance { get; set; }
    }
}
