using System.Collections.Generic;

namespace Lorrerex.Solution.Api.Items
{
    /// <summary>
    /// The menu entries of one role, as one group of the menu list.
    /// </summary>
    public class MenuRoleItem : List<MenuItem>
    {
        public MenuRoleItem(string role, string roleText)
        {
            Role = role;
            RoleText = roleText;
        }

        public string Role { get; set; }
        public string RoleText { get; set; }
        public string RoleImage { get; set; }
    }
}
