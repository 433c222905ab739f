/*
 * Plain record for one role a user holds, read by Role's lookups: RoleCode and FlowType for
 * matching, QueryCode, GroupCode and Level as results.
 */
namespace Lorrerex.Solution.Shared.Items
{
    public class RoleItem
    {
        public string RoleCode { get; set; }

        public string Description { get; set; }

        public string Profile { get; set; }

        public string QueryCode { get; set; }

        public string FlowType { get; set; }

        public string GroupCode { get; set; }

        public string Level { get; set; }
    }
}
