
/*
 * Bundles options for an Emp request: a chosen field set, grouping and ordering, nullable paging
 * numbers in Filter, and EmpNo in Query.
 */
namespace Lorrerex.Solution.Api.Params
{
    public partial class EmpParam
    {
        public enum Fields
        {
            Default = 0, Basic = 1
        }

        public class Querys
        {
            public string EmpNo = string.Empty;
        }

        public class Filters
        {
            public int? Top;
            public int? StartAt;
            public int? PageIndex;
        }

        public enum OrderBys
        {
            Default = 0
        }

        public Fields Field;
        public GroupBys GroupBy;
        public OrderBys OrderBy;

        /// <summary>
        /// Filter and Query start out non-null, so callers can set their fields directly.
        /// </summary>
        public Filters Filter = new Filters();
        public Querys Query = new Querys();
    }
}
