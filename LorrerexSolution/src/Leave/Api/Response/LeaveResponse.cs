/*
 * Returns leave items in an ObservableCollection. The bool constructor forwards its flag to
 * BaseResponse, and the parameterless one takes the base default.
 */
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Leave.Api.Items;
using System.Collections.ObjectModel;

namespace Lorrerex.Solution.Leave.Api.Response
{
    public class LeaveResponse : BaseResponse
    {
		public LeaveResponse(){}
		public LeaveResponse(bool success) : base(success) {}

        public ObservableCollection<LeaveItem> Leaves { get; set; }
	}
}
