/*
 * Criteria for leave detail records: link ids, statuses, employees, dates and leave codes, in
 * single, list and negated forms.
 */
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Params.Querys
{
    public class LeaveDetailsQuerys
    {
        public int? LinkId;
        public int? NotLinkId;
        /// <summary>
        /// InLinkId holds nullable ints, unlike the other In lists.
        /// </summary>
        public List<int?> InLinkId;
        public List<string> InStatus;
        public List<string> NotInStatus;
        public List<string> InEmpNo;
        public DateTime? Date;
        public DateTime? GreaterEqualDate;
        public DateTime? LesserEqualDate;
        public List<DateTime> InDates;
        public List<string> InLeaveCode;

        public string Status = string.Empty;
        public string EmpNo = string.Empty;
        public string LeaveCode = string.Empty;
        public string Child = string.Empty;
        /// <summary>
        /// Type is the only field with a non-empty default, "leave".
        /// </summary>
        public string Type = "leave";
        public int? Year;
    }
}
