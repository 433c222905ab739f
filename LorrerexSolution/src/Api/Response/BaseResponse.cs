using Lorrerex.Solution.Shared.Items;

namespace Lorrerex.Solution.Api.Response
{
    /// <summary>
    /// What every call answers: the Result (Status above 0 is success, 0 a refusal with its
    /// Message) and, where the call issues one, a fresh token. Result is a field so that callers
    /// can set its members in place.
    /// </summary>
    public class BaseResponse
    {
        public ResultItem Result;

        public BaseResponse() { }

        public BaseResponse(bool success)
        {
            Result.Status = success ? 1 : 0;
        }

        public string AuthToken { get; set; }
        /// <summary>
        /// A picture in base64, where the call returns one.
        /// </summary>
        public string Image { get; set; }
        public int? Id { get; set; }
    }
}
