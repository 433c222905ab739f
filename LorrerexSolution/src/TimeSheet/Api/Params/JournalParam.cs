/*
 * Filters journal entries by one employee or a list of them, a DateTime window with GreaterEqual
 * and LesserEqual bounds, and a device or Wi-Fi id. Every filter field starts null here, whereas
 * CalendarParam starts EmpNo as an empty string.
 */
using Lorrerex.Solution.TimeSheet.Api.Core;
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Api.Params
{
    public partial class JournalParam
    {
        public Querys Query = new Querys();
        public Fields Field;
        public OrderBys OrderBy;
        public GroupBys GroupBy;

        public class Querys
        {
            public string EmpNo;
            public List<string> InEmpNo;
            public DateTime? GreaterEqualDateTime;
            public DateTime? LesserEqualDateTime;
            public string DeviceId;
            public string WifiId;
        }

        public enum Fields
        {
            Default = 0,
        }

        public enum OrderBys
        {
            Default = 0,
        }
    }
}
