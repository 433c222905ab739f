/*
 * Carries filter values for a calendar query, on top of BaseRequest. Year and Month are strings,
 * so nothing here enforces a numeric range.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Leave.Api.Request
{
    public class CalendarRequest : BaseRequest
    {
        public string EmpNo { get; set; }
        public string LeaveCode { get; set; }
        public string Year { get; set; }
        public string Month { get; set; }
        public string Status { get; set; }
    }
}
