/*
 * Reply to the InitApply action, carrying the values that prefill a new festival loan application.
 */
using System;

namespace Lorrerex.Solution.Hris.Api.Response
{
    public class FestivalLoanInitApplyResponse : Lorrerex.Solution.Api.Response.BaseResponse
    {
        public string EmpName { get; set; }
        /// <summary>
        /// The maximum loan amount is text here, not a number, unlike the amounts in the submit
        /// request.
        /// </summary>
        public string MaxLoanAmount { get; set; }
        public string FestivalLoanCode { get; set; }
        public string FestivalLoanDescription { get; set; }
        public string FestivalLoanReference { get; set; }
        public DateTime FestivalLoanStartDate { get; set; }
        public DateTime FestivalLoanEndDate { get; set; }
        public string TncMessage { get; set; }
    }
}
