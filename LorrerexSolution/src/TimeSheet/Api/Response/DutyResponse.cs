/*
 * Adds no members; everything it carries comes from BaseResponse.
 */
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class DutyResponse : BaseResponse
    {
    }
}
