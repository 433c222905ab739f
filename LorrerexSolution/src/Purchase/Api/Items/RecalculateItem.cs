/*
 * Carries a recalculation result: an effective category and job grade, a message, an integer
 * status and an eligibility method string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Lorrerex.Solution.Shared;

namespace Lorrerex.Solution.Purchase.Api.Items
{
    public class RecalculateItem : Lorrerex.Solution.Api.Items.TransactionItem
    {
        public string effectiveCategory { get; set; }

        public string effectiveJobGrade { get; set; }

        public string msg { get; set; }

        /// <summary>
        /// status is an int and is 0 when unset, unlike the string status codes used elsewhere.
        /// </summary>
        public int status { get; set; }

        public string eligible_mtd { get; set; }
    }
}
