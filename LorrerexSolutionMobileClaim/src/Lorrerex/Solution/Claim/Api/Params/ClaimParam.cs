/*
 * Options of a claim list request: Field, GroupBy and OrderBy each pick a value of their enum, and
 * Query holds the filter values; all three start at Default.
 */
namespace Lorrerex.Solution.Claim.Api.Params
{
    public class ClaimParam
    {
        public enum Fields
        {
            Default = 0,
            Claim = 1
        }
        public enum GroupBys
        {
            Default = 0,
            Claim = 1
        }
        public enum OrderBys
        {
            Default = 0,
            tRANS_NO = 1
        }

        public Fields Field;
        public GroupBys GroupBy;
        public OrderBys OrderBy;
        /// <summary>
        /// Starts as an empty Querys, so its filters stay null until set.
        /// </summary>
        public Querys Query = new Querys();

        public class Querys
        {
            public string EmpNo;
            public string ClaimCode;
            public string StatusText;
            public string TransNo;
            public int? ReceiptYear;
        }
    }
}
