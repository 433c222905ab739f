/*
 * Extends BaseRequest with a JournalDetailsParam and a RequirePhoto flag, which defaults to false
 * when unset.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Params;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class JournalDetailsRequest : BaseRequest
    {
        public JournalDetailsParam JournalDetailsParam { get; set; }
        public bool RequirePhoto { get; set; }
    }
}
