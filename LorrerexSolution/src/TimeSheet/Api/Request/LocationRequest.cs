/*
 * Extends BaseRequest with a single LocationParam property and no other members.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Params;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class LocationRequest : BaseRequest
    {
        public LocationParam LocationParam { get; set; }
    }
}
