using Lorrerex.Solution.Api.Params;

namespace Lorrerex.Solution.Api.Request
{
    public class CodeRequest : BaseRequest
    {
        public CodeParam CodeParam { get; set; }
        /// <summary>
        /// Puts an "All" option first.
        /// </summary>
        public bool WithAll { get; set; }
    }
}
