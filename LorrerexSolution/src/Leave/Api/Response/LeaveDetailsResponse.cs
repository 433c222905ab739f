/*
 * Returns leave detail rows as an ObservableCollection of LeaveDetailsItem, which is null unless a
 * caller assigns it.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.ObjectModel;
using Lorrerex.Solution.Leave.Api.Items;

namespace Lorrerex.Solution.Leave.Api.Response
{
    public class LeaveDetailsResponse : BaseResponse
    {
        public ObservableCollection<LeaveDetailsItem> Details { get; set; }
    }
}
