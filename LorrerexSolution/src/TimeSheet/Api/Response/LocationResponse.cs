/*
 * Extends BaseResponse with a single LocationItem rather than a list of them.
 */
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class LocationResponse : BaseResponse
    {
        public LocationItem Location { get; set; }
    }
}
