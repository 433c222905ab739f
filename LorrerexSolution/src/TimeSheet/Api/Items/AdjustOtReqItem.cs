/*
 * Carries an overtime-request adjustment with the same time, hour and remark fields as OtReqItem,
 * minus its status, approval and display fields. Every value is nullable, so an unset field stays
 * null rather than zero.
 */
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Shared.Core;
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class AdjustOtReqItem : TransactionItem
    {
        public int? Id { get; set; }
        public string EmpNo { get; set; }
        public TimeSpan? TimeIn { get; set; }
        public TimeSpan? TimeOut { get; set; }
        public DateTime? Date { get; set; }
        public string Remark { get; set; }
        public string SupRemark { get; set; }
        public double? ReqHrs { get; set; }
        public double? ReqTiHrs { get; set; }
        public double? BreakHrs { get; set; }
        public double? BreakTiHrs { get; set; }
        public string SubmittedBy { get; set; }
    }
}
