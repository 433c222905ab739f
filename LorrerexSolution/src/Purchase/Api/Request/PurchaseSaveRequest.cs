/*
 * Carries the data for saving one purchase line: the detail and material ids, the unit, the
 * document type, the order reason and the product category, plus the transaction number, category,
 * job grade and eligibility method.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseSaveRequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public string detail_id { get; set; }
        public string material_id { get; set; }
        public string RequestType { get; set; }
        public string product_category { get; set; }
        public string TransNo { get; set; }
        /// <summary>
        /// existingQuantity and currentQuantity are ints and are both 0 unless set.
        /// </summary>
        public int existingQuantity { get; set; }
        public string EligibleMtd { get; set; }
        public int currentQuantity { get; set; }
        public string Category { get; set; }
        public string documentType { get; set; }
        public string unit { get; set; }
        public string orderReason { get; set; }
        public string JobGrade { get; set; }

        public PurchaseSaveRequest() { }
    }
}
