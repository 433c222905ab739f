/*
 * Adds nothing to BaseResponse; it carries only the base result fields.
 */
namespace Lorrerex.Solution.Api.Response
{
    public class AlertResponse : BaseResponse
    {
    }
}
