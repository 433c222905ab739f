/*
 * Holds time-sheet query settings with the same Querys shape as OtReqParam. OrderBys has both Date
 * (3) and dATE (4); enum member names are case-sensitive, so these are two distinct values. Field
 * offers TopOneTimeSheet with the value 2.
 */
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Params
{
    public partial class TimeSheetParam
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
            dATE = 4,
        }

        public enum Fields
        {
            Default = 0,
            TopOneTimeSheet = 2,
        }
    }
}
