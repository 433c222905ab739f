/*
 * Mirrors ApproveRequest: a public Remark field and a list of integer Ids.
 */
using Lorrerex.Solution.Api.Request;
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class RejectRequest: BaseRequest
    {
        public string Remark;
        public List<int> Ids { get; set; }
    }
}
