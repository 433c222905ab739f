/*
 * Extends BaseResponse with one Workgroup string and a plain List of Shifts strings.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class ShiftResponse : BaseResponse
    {
        public string Workgroup { get; set; }
        public List<string> Shifts { get; set; }
    }
        
}
