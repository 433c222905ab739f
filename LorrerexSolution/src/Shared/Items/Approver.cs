/*
 * Data holder for one approver. Its StandIn, Group and Adhoc lists hold further Approver objects,
 * so an approval chain can nest as a tree of this same type.
 */
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Items
{
    public class Approver
    {
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string EmpAlias { get; set; }
        public string Email { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// StandInLevel and GroupLevel are nullable, unlike Level, so an unset value reads as null
        /// rather than zero.
        /// </summary>
        public int? StandInLevel { get; set; }
        public int? GroupLevel { get; set; }
        public string Role { get; set; }
        public string Status { get; set; }
        public List<Approver> StandIn { get; set; }
        public List<Approver> Group { get; set; }
        public List<Approver> Adhoc { get; set; }
        public bool IsAdhocApprover { get; set; }
        public string Remark { get; set; }
        public string SubmitType { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// Date and Time are kept as separate nullable values.
        /// </summary>
        public DateTime? Date { get; set; }
        public TimeSpan? Time { get; set; }
    }
}
