/*
 * Adds a list of employee numbers and string filters for the request type, period, status and
 * transaction id.
 */
using System.Collections.Generic;
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseViewRequest : BaseRequest
    {
        /// <summary>
        /// EmpNos is not created by the constructor and stays null until assigned.
        /// </summary>
        public List<string> EmpNos { get; set; }
        public string request_type { get; set; }
        public string period { get; set; }
        public string status { get; set; }
        public string transId { get; set; }
        public PurchaseViewRequest() { }
    }
}
