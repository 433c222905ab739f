/*
 * Returns LeaveDetailItem rows in a plain List, unlike LeaveDetailsResponse, which holds
 * LeaveDetailsItem in an ObservableCollection.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.Generic;
using Lorrerex.Solution.Leave.Api.Items;

namespace Lorrerex.Solution.Leave.Api.Response
{
    public class LeaveDetails2Response : BaseResponse
    {
        public List<LeaveDetailItem> Details { get; set; }
    }
}
