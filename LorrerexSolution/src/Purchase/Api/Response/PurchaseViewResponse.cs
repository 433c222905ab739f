/*
 * Returns a collection of purchase headers, which stays null until assigned.
 */
using System.Collections.ObjectModel;
using Lorrerex.Solution.Purchase.Api.Items;

namespace Lorrerex.Solution.Purchase.Api.Response
{
	public class PurchaseViewResponse : Lorrerex.Solution.Api.Response.BaseResponse
	{
        public PurchaseViewResponse() { }
        public PurchaseViewResponse(bool success)
            : base(success)
        { }

        public ObservableCollection<PurchaseItem> purchases { get; set; }
	}
}
