/*
 * Holds a full overtime-request record: requested times and hours, remarks, status, shift and work
 * group, submitter and approver with dates, and preformatted TimeText and HourText. The hours are
 * double?, so a missing figure is null rather than 0. Shift holds a ShiftItem object next to the
 * ShiftCode string.
 */
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Shared.Core;
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class OtReqItem : TransactionItem
    {
        public int? Id { get; set; }
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public TimeSpan? TimeIn { get; set; }
        public TimeSpan? TimeOut { get; set; }
        public DateTime? Date { get; set; }
        public string Remark { get; set; }
        public string SupRemark { get; set; }
        public double? ReqHrs { get; set; }
        public double? ReqTiHrs { get; set; }
        public double? BreakHrs { get; set; }
        public double? BreakTiHrs { get; set; }
        public string Status { get; set; }
        public double? DeductedHrs { get; set; }
        public string ShiftCode { get; set; }
        public string WorkGroup { get; set; }
        public string SubmittedBy { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string TimeText { get; set; }
        public string HourText { get; set; }

        public ShiftItem Shift { get; set; }
        /// <summary>
        /// CurrentApprover is a plain string; nothing in this type keeps it in step with
        /// ApprovedBy.
        /// </summary>
        public string CurrentApprover { get; set; }
    }
}
