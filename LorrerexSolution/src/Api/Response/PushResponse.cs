/*
 * Carries only the base response fields for a push call.
 */
namespace Lorrerex.Solution.Api.Response
{
    public class PushResponse : BaseResponse
    {
    }
}
