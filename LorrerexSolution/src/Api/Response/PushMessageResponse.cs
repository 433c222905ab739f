/*
 * Adds nothing to BaseResponse; callers read only its base fields.
 */
namespace Lorrerex.Solution.Api.Response
{
    public class PushMessageResponse : BaseResponse
    {
    }
}
