/*
 * Holds one line of a purchase transaction: the material and its unit, an integer quantity, a unit
 * price and subtotal as doubles, and the document type, order reason and product category strings
 * tied to that line.
 */
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Purchase.Api.Items
{
    public class PurchaseDetailItem : Lorrerex.Solution.Api.Items.TransactionItem
    {
        /// <summary>
        /// Id is nullable, so a line can exist before it has been given an Id.
        /// </summary>
        public int? Id { get; set; }

        public int TransId { get; set; }

        public string MaterialId { get; set; }

        public string Unit { get; set; }

        public int Quantity { get; set; }

        public double UnitPrice { get; set; }

        public double SubTotalPrice { get; set; }

        public string DocumentType { get; set; }

        public string OrderReason { get; set; }
        
        public string ProductCategory { get; set; }

        public string MATERIAL_DESC { get; set; }
    }
}
