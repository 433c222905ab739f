/*
 * Holds weekly-sheet query settings. Querys filters by period range, date range, one or many
 * employees, and lists of pay periods and cycles, while CustomFields carries column lists and
 * mapping names. Query and CustomField are both created with the object, so their defaults apply
 * at once. The List filters start null, the period bounds start null, and EmpNo and Period start
 * empty.
 */
using Lorrerex.Solution.TimeSheet.Api.Core;
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Api.Params
{
    public partial class WeeklySheetParam
    {
        public Querys Query = new Querys();
        public CustomFields CustomField = new CustomFields();

        public Fields Field;

        public GroupBys GroupBy;
        public OrderBys OrderBy;

        public class Querys
        {
            public string GreaterEqualPeriod;
            public string LesserEqualPeriod;
            public DateTime? GreaterEqualDate;
            public DateTime? LesserEqualDate;
            public string EmpNo = String.Empty;
            public List<string> InEmpNo = null;
            public string Period = String.Empty;
            public List<string> InPayPeriod = null;
            public List<string> InPayCycle = null;
        }

        public class CustomFields
        {
            public List<string> WeeklySheet;
            public string Overtime;
            public string Allowance;
            public string DayRate;
            /// <summary>
            /// The defaults are DEPARTMENT_CODE with DEP and SECTION_CODE with SEC, and they stay
            /// in force unless a caller overwrites them.
            /// </summary>
            public string MapField = "DEPARTMENT_CODE";
            public string MapField2 = "SECTION_CODE";
            public string MapKey = "DEP";
            public string MapKey2 = "SEC";
        }

        public enum Fields
        {
            Default = 0,
        }

        public enum OrderBys
        {
            Default = 0,
            EmpNo_Period = 1,
            Period_EmpNo = 2,
        }
    }
}
