/*
 * Holds the header of one purchase transaction as a bag of settable properties: employee,
 * entitlement type and status codes with their descriptions, the submit date both as a DateTime
 * and as a preformatted string, and the total price and quantity.
 */
using System;

namespace Lorrerex.Solution.Purchase.Api.Items
{
    public class PurchaseItem : Lorrerex.Solution.Api.Items.TransactionItem
    {
        public string EligibleMtd { get; set; }
        public string DeductPeriod { get; set; }
        /// <summary>
        /// ApprovedDate and ModifiedDate can be null, but SubmitDate cannot; if SubmitDate is never
        /// set it stays at DateTime.MinValue.
        /// </summary>
        public DateTime ?ApprovedDate { get; set; }
        public string JobGrade { get; set; }
        public string Category { get; set; }
        public string EmpName { get; set; }
        /// <summary>
        /// Month and Year are strings, not numbers.
        /// </summary>
        public string Month { get; set; }
        public string Year { get; set; }
        public DateTime SubmitDate { get; set; }
        public string StringSubmitDate { get; set; }
        public double TotalPrice { get; set; }
        public int TotalQuantity { get; set; }
        public string EmpNo { get; set; }
        public string EntType { get; set; }
        public string Status { get; set; }
        public string TransNo { get; set; }
        public string TransGuid { get; set; }
        public int ? Id { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public string Remark { get; set; }

        public string EntTypeCode { get; set; }

        public string StatusDesc { get; set; }
    }
}
