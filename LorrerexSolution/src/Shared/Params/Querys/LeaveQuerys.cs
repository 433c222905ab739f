/*
 * Criteria for leave records. It covers ids, employees, leave codes and statuses as single values,
 * lists or negated lists, plus several start, end, between and overlap date bounds.
 */
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Params.Querys
{
    public class LeaveQuerys
    {
        public int? Id;
        public List<int> InId;
        public List<string> InEmpNo;
        public List<string> InLeaveCode;
        public List<string> InStatus;
        public List<string> NotInStatus;

        /// <summary>
        /// Each date bound is nullable, so null leaves it unset.
        /// </summary>
        public DateTime? StartDate;
        public DateTime? GreaterEqualStartDate;
        public DateTime? LesserEqualStartDate;
        public DateTime? EndDate;
        public DateTime? GreaterEqualEndDate;
        public DateTime? LesserEqualEndDate;
        public DateTime? BetweenStartEndDate;
        public DateTime? OverlapStartDate;
        public DateTime? OverlapEndDate;

        public int? TrnId;
        /// <summary>
        /// EmpNo, Leave, Status and EtcLink start empty rather than null. TrnId, Id and every list
        /// start null.
        /// </summary>
        public string EmpNo = string.Empty;
        public string Leave = string.Empty;
        public string Status = string.Empty;
        public string EtcLink = string.Empty;
    }
}
