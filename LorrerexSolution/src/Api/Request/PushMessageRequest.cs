/*
 * Adds no fields, so it sends only what BaseRequest carries.
 */
namespace Lorrerex.Solution.Api.Request
{
    public class PushMessageRequest : BaseRequest
    {
    }
}
