/*
 * Holds overtime-request query settings. Dates have separate exact, Greater/Lesser and
 * GreaterEqual/LesserEqual slots, and EmpNo and Status start as empty strings. Field can ask for
 * OtReqSheet or OtReqCount. OrderBys.Date is 3, so a numeric 3 cast to OrderBys selects it.
 */
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Params
{
    public partial class OtReqParam
    {
        public Querys Query = new Querys();
        public Fields Field;
        public GroupBys GroupBy;
        public OrderBys OrderBy;

        public class Querys
        {
            public int? Id;
            public string EmpNo = String.Empty;
            public DateTime? Date;
            public DateTime? GreaterDate;
            public DateTime? LesserDate;
            public DateTime? GreaterEqualDate;
            public DateTime? LesserEqualDate;
            public string Status = String.Empty;
        }

        public enum OrderBys
        {
            Default = 0,
            Date = 3,
        }

        public enum Fields
        {
            Default = 0,
            OtReqSheet = 1,
            OtReqCount = 2,
        }
    }
}
