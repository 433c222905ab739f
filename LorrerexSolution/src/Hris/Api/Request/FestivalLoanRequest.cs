/*
 * Two request bodies: one wraps the loan filter parameters, the other carries the fields of a new
 * loan application.
 */
using System;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Hris.Params.HR;

namespace Lorrerex.Solution.Hris.Api.Request
{
    public class FestivalLoanRequest : BaseRequest
    {
        public LoanParam LoanParam { get; set; }
    }

    /// <summary>
    /// All its fields are non-nullable, so any left unset are sent as 0 or DateTime.MinValue rather
    /// than null.
    /// </summary>
    public class FestivalLoanSubmitRequest : BaseRequest
    {
        public string AllowCode { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public double LoanAmount { get; set; }
        public double MonthlyAmount { get; set; }
        public string Reference { get; set; }
        public double TotalAmount { get; set; }
        public double Balance { get; set; }
    }
}
