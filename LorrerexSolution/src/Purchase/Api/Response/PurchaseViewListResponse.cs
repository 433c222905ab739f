/*
 * Returns a collection of purchase lines for one transaction.
 */
using System.Collections.ObjectModel;
using Lorrerex.Solution.Purchase.Api.Items;

namespace Lorrerex.Solution.Purchase.Api.Response
{
    public class PurchaseViewListResponse : Lorrerex.Solution.Api.Response.BaseResponse
    {
        public PurchaseViewListResponse() { }
        public PurchaseViewListResponse(bool success)
            : base(success)
        { }

        /// <summary>
        /// The collection is not created by the constructor and stays null until assigned.
        /// </summary>
        public ObservableCollection<PurchaseDetailItem> purchasesList { get; set; }
        
    }
}
