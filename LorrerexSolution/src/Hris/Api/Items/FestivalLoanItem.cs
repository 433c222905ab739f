/*
 * Data record for one festival loan row, adding loan terms, amounts, remarks and approval fields
 * to the shared transaction item shape. Its amounts, dates and repayment count are nullable, so a
 * value that was never set reads as null rather than zero.
 */
using System;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Hris.Api.Items
{
    public class FestivalLoanItem : TransactionItem
    {
        #region Primitive Properties

        public string Id { get; set; }
        public string AdjustFirstLast { get; set; }
        public string AllowCode { get; set; }
        public double? Balance { get; set; }
        public DateTime? EndDate { get; set; }
        public double? InterestAmount { get; set; }
        public double? InterestPercent { get; set; }
        public double? LoanAmount { get; set; }
        public string Reference { get; set; }
        public double? MonthlyAmount { get; set; }
        public string PayPeriod { get; set; }
        public string Remark1 { get; set; }
        public string Remark2 { get; set; }
        public int? RepaymentTimes { get; set; }
        public DateTime? StartDate { get; set; }
        public double? TotalAmount { get; set; }
        public string TransferToPay { get; set; }
        public string RecordId { get; set; }

        /// <summary>
        /// These five fields carry per-row workflow data: the approval status, its display text and
        /// the employee, beside the action chosen for the row.
        /// </summary>
        public string EStatus { get; set; }
        public string StatusText { get; set; }
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string Action { get; set; }
        #endregion
    }
}
