/*
 * Adds no members; everything it carries comes from BaseResponse.
 */
using Lorrerex.Solution.Api.Response;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class ScanDetailsResponse : BaseResponse
    {
    }
}
