/*
 * Same shape as JournalDetailsRequest, but carries a JournalImageParam plus a RequirePhoto flag
 * that defaults to false.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Params;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class JournalImageRequest : BaseRequest
    {
        public JournalImageParam JournalImageParam { get; set; }
        public bool RequirePhoto { get; set; }
    }
}
