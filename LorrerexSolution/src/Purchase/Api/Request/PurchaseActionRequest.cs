/*
 * Carries a batch of actions on purchase records; each item gives an employee, status, action and
 * record id, all as strings.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseActionRequest : ActionRequest
    {
        /// <summary>
        /// The constructor does not create this list, so it stays null until a caller assigns it.
        /// </summary>
        public List<PurchaseActionRequestItem> ActionRequestItems { get; set; }
        public PurchaseActionRequest() { }
    }

    public class PurchaseActionRequestItem
    {
        public string EmpNo { get; set; }
        public string Status { get; set; }
        public string Action { get; set; }
        public string RecId { get; set; }
    }
}
