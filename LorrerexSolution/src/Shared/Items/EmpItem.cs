/*
 * Employee filter criteria as public fields. Most single-value fields have a matching In list.
 */
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Items
{
    public class EmpItem
    {
        /// <summary>
        /// The three Custom strings and LikeEmpName start empty rather than null. Every other field
        /// starts null.
        /// </summary>
        public string CustomField = string.Empty;
        public string CustomGroupBy = string.Empty;
        public string CustomOrderBy = string.Empty;
        public string Company;
        public List<string> InCompany;
        public string Department;
        public List<string> InDepartment;
        public string Section;
        public List<string> InSection;
        public string CostCentre;
        public List<string> InCostCentre;
        public string Category;
        public List<string> InCategory;
        public DateTime? HiredDate;
        public DateTime? TerminationDate;
        public DateTime? ConfirmDueDate;
        /// <summary>
        /// ConfirmDueDateBetween keeps a pair of dates in one Tuple, read as Item1 and Item2.
        /// </summary>
        public Tuple<DateTime, DateTime> ConfirmDueDateBetween;
        public List<MapFieldItem> MapFieldGrouping;
        public string LikeEmpName = string.Empty;
    }
}
