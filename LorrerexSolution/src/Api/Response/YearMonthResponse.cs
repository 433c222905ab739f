/*
 * Returns the selectable years and months as two lists of strings.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.Api.Response
{
    public class YearMonthResponse : BaseResponse
    {
        public List<string> Years { get; set; }
        public List<string> Months { get; set; }
    }
}
