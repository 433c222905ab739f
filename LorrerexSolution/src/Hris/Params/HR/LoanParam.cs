/*
 * Parameters for loan queries: selection, sort and grouping choices plus an optional start and end
 * date range.
 */
using System;

namespace Lorrerex.Solution.Hris.Params.HR
{
    public class LoanParam : BaseParam {
        public LoanParam() {
            Query = new Querys();
        }

        public enum Fields
        {
            Default
        }

        public enum OrderBys
        {
            /// <summary>
            /// Because EmpNo is 1, the default OrderBy value is 0, which is not a named member,
            /// whereas Field and GroupBy default to Default.
            /// </summary>
            EmpNo=1
        }

        public enum GroupBys
        {
            Default
        }

        public Fields Field;
        public OrderBys OrderBy;
        public GroupBys GroupBy;

        public class Querys {
            public DateTime? StartDate = null;
            public DateTime? EndDate = null;
        }

        /// <summary>
        /// The field initializer runs before the constructor, so this null is replaced at once and
        /// Query starts out as an empty Querys.
        /// </summary>
        public Querys Query = null;
    }
}
