/*
 * Extends BaseRequest with WorkGroup, Shift and EmpNo strings, a nullable Date that stays null
 * when unset, and a WithAll flag that defaults to false.
 */
using Lorrerex.Solution.Api.Request;
using System;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class ShiftRequest : BaseRequest
    {
        public string WorkGroup { get; set; }
        public string Shift { get; set; }
        public string EmpNo { get; set; }
        public DateTime? Date { get; set; }
        public bool WithAll { get; set; }
    }
}
