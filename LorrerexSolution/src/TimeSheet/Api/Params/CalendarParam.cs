/*
 * Holds the query settings for calendar lookups: Query carries the filters, while Field, OrderBy
 * and GroupBy pick the result shape and order. Query starts as a new Querys, so callers set its
 * fields without creating it, and the enum fields start at their zero value, Default.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Solution.Shared.Params;
using Lorrerex.Solution.TimeSheet.Api.Core;

namespace Lorrerex.Solution.TimeSheet.Api.Params
{
    public class CalendarParam : BaseParam
    {
        public Querys Query = new Querys();
        public Fields Field;
        public OrderBys OrderBy;
        public GroupBys GroupBy;

        public class Querys
        {
            public int? Id;
            public string EmpNo = string.Empty;
            public List<string> InEmpNo = null;
            public DateTime? Date = null;
            public DateTime? GreaterEqualDate = null;
            public DateTime? LesserEqualDate = null;
       }

        public enum Fields
        {
            Default = 0,
        }

        public enum OrderBys
        {
            Default=0,
            EmpNo_Date = 1,
        }
    }
}
