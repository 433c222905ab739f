/*
 * Holds one employee's time-sheet row for a date: scheduled and actual shift, time in and out,
 * computed hour figures, three slots each for overtime, day rate and allowance, leave and odd
 * markers, remarks, approval data, and pay period and cycle. Unlike OtReqItem, the hour and amount
 * fields are plain double, so an unset figure reads 0 and cannot be told apart from a real zero.
 */
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Shared.Core;
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class TimeSheetItem : TransactionItem
    {
        public int? Id { get; set; }
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string Status { get; set; }
        public string WorkGroup { get; set; }
        public string Shift { get; set; }
        public string ActualShift { get; set; }
        public string WeekDay { get; set; }
        public DateTime? Date { get; set; }
        /// <summary>
        /// TimeIn and TimeOut are TimeSpan? values kept apart from Date, so a full point in time
        /// needs Date plus the span.
        /// </summary>
        public TimeSpan? TimeIn { get; set; }
        public TimeSpan? TimeOut { get; set; }
        public double WorkHours { get; set; }
        public double NormalHours { get; set; }
        public double LateHours { get; set; }
        public double UndertimeHours { get; set; }
        public double OtHrs1 { get; set; }
        public double OtHrs2 { get; set; }
        public double OtHrs3 { get; set; }
        public double DayRate1 { get; set; }
        public double DayRate2 { get; set; }
        public double DayRate3 { get; set; }
        public double Allowance1 { get; set; }
        public double Allowance2 { get; set; }
        public double Allowance3 { get; set; }
        public string Leave { get; set; }
        public string Odd { get; set; }
        public string EmpRemark { get; set; }
        public string SupRemark { get; set; }
        /// <summary>
        /// Disabled is a string here, not a bool as in ColumnItem.
        /// </summary>
        public string Disabled { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string TimeText { get; set; }
        public string HourText { get; set; }
        public bool IsSum { get; set; }
        public string PayPeriod { get; set; }
        public string PayCycle { get; set; }
    }
}
