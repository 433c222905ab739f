/*
 * Extends BaseResponse with an ObservableCollection of OtReqItem under the property name OtReq,
 * null unless set.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.ObjectModel;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class OtReqResponse : BaseResponse
    {
        public ObservableCollection<OtReqItem> OtReq { get; set; }
    }
}
