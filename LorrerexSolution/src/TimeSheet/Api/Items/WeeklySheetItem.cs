/*
 * Holds one weekly sheet row for an employee: Id, status, a nullable date, period, work group and
 * shift, plus hour totals kept as doubles.
 */
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class WeeklySheetItem
    {
        public int? Id { get; set; }
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string Status { get; set; }
        public DateTime? Date { get; set; }
        public string Period { get; set; }
        public string WorkGroup { get; set; }
        public string Shift { get; set; }
        public double WorkHours { get; set; }
        public double NormalHours { get; set; }
        public double AccumHours { get; set; }

        /// <summary>
        /// DateText and HourText sit beside the numeric Date and hour fields, but this class does
        /// not derive either text from them, so each must be set on its own.
        /// </summary>
        public string DateText { get; set; }
        public double LateHours { get; set; }
        public double UndertimeHours { get; set; }
        public double OtHrs1 { get; set; }
        public double OtHrs2 { get; set; }
        public double OtHrs3 { get; set; }
        public string HourText { get; set; }
    }
}
