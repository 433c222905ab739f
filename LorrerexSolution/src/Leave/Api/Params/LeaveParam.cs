using System;

namespace Lorrerex.Solution.Leave.Api.Params
{
    public class LeaveParam
    {
        /// <summary>
        /// Created up front, so callers can set Query members without a null check. Null or empty
        /// members apply no filter.
        /// </summary>
        public Querys Query = new Querys();
        public OrderBys OrderBy;

        public class Querys
        {
            public int? Id;
            public string EmpNo = String.Empty;
            public DateTime? OverlapStartDate;
            public DateTime? OverlapEndDate;
            public string Leave = String.Empty;
            public string StatusText = String.Empty;
        }

        public enum OrderBys
        {
            Default = 0,
            EmpNo_StartDate = 1,
        }
    }
}
