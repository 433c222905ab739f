/*
 * Carries only the base response fields for the one-time password check.
 */
namespace Lorrerex.Solution.Api.Response
{
    public class _2FaResponse : BaseResponse
    {
    }
}
