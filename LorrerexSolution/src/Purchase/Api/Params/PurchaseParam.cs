/*
 * Bundles query options: three enums choose the fields, grouping and ordering, and a Querys object
 * carries the employee, year, password and cycle filters.
 */
namespace Lorrerex.Solution.Purchase.Api.Params
{
    public class PurchaseParam
    {
        public enum Fields
        {
            Default = 0,
            PaySlip = 1
        }
        public enum GroupBys
        {
            Default = 0,
            PaySlip = 1
        }
        public enum OrderBys
        {
            Default = 0,
            tRANS_NO = 1
        }

        /// <summary>
        /// The enum fields start at value 0, which is Default in each enum.
        /// </summary>
        public Fields Field;
        public GroupBys GroupBy;
        public OrderBys OrderBy;
        /// <summary>
        /// Query is created together with its parent, so its fields can be set without first
        /// creating it.
        /// </summary>
        public Querys Query = new Querys();

        public class Querys
        {
            public string EmpNo;
            public string Year;
            public string Password;
            public string Cycle;
        }
    }
}
