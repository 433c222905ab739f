using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Items
{
    public class RouteItem
    {
        /// <summary>
        /// The three custom fields start as empty strings, while the lists and nullable values
        /// start null until a caller assigns them.
        /// </summary>
        public string CustomField = string.Empty;

        public string CustomGroupBy = string.Empty;

        public string CustomOrderBy = string.Empty;

        public int? Level { get; set; }

        public List<Approver> Approvers { get; set; }

        public bool LoadDefault { get; set; }

        public bool IsSupInbox { get; set; }

        public bool IsStandInSupInbox { get; set; }

        public bool Global { get; set; }

        public bool Parallel { get; set; }

        public List<int> TransIds { get; set; }

        /// <summary>
        /// RangeValue is a public field, not a property, so reflection over properties alone will
        /// not see it.
        /// </summary>
        public double? RangeValue;

        public int? StandInLevel { get; set; }

        public string Status { get; set; }
        public string EmpNo { get; set; }

        public string FlowType { get; set; }

        public string Category { get; set; }

        public string GroupCode { get; set; }
        public string GroupCategory { get; set; }
        public string Module { get; set; }

        public string Role { get; set; }

        public string SubmitType { get; set; }

        public int? Stage { get; set; }

        public string TableName { get; set; }

        public int? TransId { get; set; }
    }
}
