/*
 * Employee lookup criteria. It covers identifiers, name and text matches, hire and termination
 * dates, organisation fields that each pair with an In list, a case flag and MapFieldGrouping.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Solution.Shared.Items;

namespace Lorrerex.Solution.Shared.Params.Querys
{
    public class EmpQuerys
    {
        public int? Id;
        /// <summary>
        /// LoginId is a KeyValuePair struct, so it is never null itself. When unset, its Key and
        /// Value are both null.
        /// </summary>
        public KeyValuePair<string, string> LoginId;
        public List<string> InEmpNo;
        /// <summary>
        /// These identity and name strings start empty. The organisation strings from Company
        /// onward start null, as does every list.
        /// </summary>
        public string EmpNo = string.Empty;
        public string LikeEmpNo = string.Empty;
        public string MatchEmpName = string.Empty;
        public string LikeEmpName = string.Empty;
        public string LikeEmp = string.Empty;
        public string IcNo = string.Empty;
        public string WinId = string.Empty;
        public string Email = string.Empty;
        public DateTime? HiredDate;
        public DateTime? TerminationDate;
        /// <summary>
        /// IsTerminated and NonCaseSensitive default to false, so an untouched object carries false
        /// for both.
        /// </summary>
        public bool IsTerminated;
        /// <summary>
        /// MonthHired is a nullable int, so null leaves it unset rather than zero.
        /// </summary>
        public int? MonthHired;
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
        public string Classification;
        public List<string> InClassification;
        public string Branch;
        public List<string> InBranch;
        public string Division;
        public List<string> InDivision;
        public string Occupation;
        public List<string> InOccupation;
        public bool NonCaseSensitive;
        public List<MapFieldItem> MapFieldGrouping;
    }
}
