/*
 * Answers role questions about the current user from the UserRoles list of RoleItem entries. Most
 * lookups match RoleCode exactly and, when a non-empty flow is passed, also require FlowType to
 * equal it; a null UserRoles gives false or null instead of an error, except in IsValidRole.
 * GivenRole is the shared query behind IsGivenRole and GetRoleLevel, while the other methods build
 * their own queries. The Roles dictionary holds three fixed code-to-name pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorrerex.Solution.Shared.Items
{
    public class Role
    {
        public Dictionary<string, string> Roles = new Dictionary<string, string>()
        {
            {
                "entry",
                "Entry Officer"
            },
            {
                "hr",
                "HR"
            },
            {
                "admin",
                "Administrator"
            }
        };

        /// <summary>
        /// No initializer: null until assigned, and every method below checks for that except
        /// IsValidRole.
        /// </summary>
        public List<RoleItem> UserRoles;

        public bool IsGivenRole2(string role, string flow = null)
        {
            if (this.UserRoles == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(flow))
            {
                // Also matches after turning "ssup" into "sup" in RoleCode, so a RoleCode of
                // "ssup" satisfies role "sup"; IsGivenRole does no such folding and returns false
                // for that pair.
                if (this.UserRoles.Where<RoleItem>((RoleItem roles) => roles.RoleCode.Replace("ssup", "sup") == role || roles.RoleCode == role).Any<RoleItem>())
                {
                    return true;
                }
            }
            else if (this.UserRoles.Where<RoleItem>((RoleItem roles) => (roles.RoleCode.Replace("ssup", "sup") == role || roles.RoleCode == role) && roles.FlowType == flow).Any<RoleItem>())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns Level of the first exact match, or an empty string when none matches.
        /// </summary>
        public string GetRoleLevel(string role, string flow = null)
        {
            // GivenRole returns null when UserRoles is null, which yields an empty string here.
            IEnumerable<RoleItem> roles = this.GivenRole(role, flow);
            if (roles != null && roles.Any<RoleItem>())
            {
                return roles.ElementAt(0).Level;
            }
            return string.Empty;
        }
        public bool IsGivenRole(string role, string flow = null)
        {
            IEnumerable<RoleItem> roles = this.GivenRole(role, flow);
            // Null only when UserRoles is null; an empty query gives false from Any.
            if (roles == null)
            {
                return false;
            }
            return roles.Any<RoleItem>();
        }

        /// <summary>
        /// Returns a deferred LINQ query, not a list: it is evaluated on each enumeration and sees
        /// later changes to UserRoles. An empty or null flow ignores FlowType.
        /// </summary>
        public IEnumerable<RoleItem> GivenRole(string role, string flow = null)
        {
            if (this.UserRoles == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(flow))
            {
                return this.UserRoles.Where<RoleItem>((RoleItem roles) => roles.RoleCode == role);
            }
            return this.UserRoles.Where<RoleItem>((RoleItem roles) => roles.RoleCode == role && roles.FlowType == flow);
        }
        /// <summary>
        /// Ignores FlowType and takes the first exact RoleCode match, or null.
        /// </summary>
        public RoleItem GetRole(string role)
        {
            if (this.UserRoles == null)
            {
                return null;
            }
            IEnumerable<RoleItem> roleQueryCodes = from roles in this.UserRoles
                                                   where roles.RoleCode == role
                                                   select roles;
            // Count and ToList each run the query, so the list is enumerated twice.
            if (roleQueryCodes.Count<RoleItem>() <= 0)
            {
                return null;
            }
            return roleQueryCodes.ToList<RoleItem>()[0];
        }

        /// <summary>
        /// First exact match's QueryCode; null when UserRoles is null or nothing matches, including
        /// when only the flow differs.
        /// </summary>
        public string GetRoleQueryCode(string role, string flow = null)
        {
            if (this.UserRoles == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(flow))
            {
                IEnumerable<RoleItem> roleQueryCodes = from roles in this.UserRoles
                                                       where roles.RoleCode == role
                                                       select roles;
                if (roleQueryCodes.Count<RoleItem>() > 0)
                {
                    return roleQueryCodes.ToList<RoleItem>()[0].QueryCode;
                }
            }
            else
            {
                IEnumerable<RoleItem> roleQueryCodes = from roles in this.UserRoles
                                                       where roles.RoleCode == role && roles.FlowType == flow
                                                       select roles;
                if (roleQueryCodes.Count<RoleItem>() > 0)
                {
                    return roleQueryCodes.ToList<RoleItem>()[0].QueryCode;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads GroupCode of the first match, not Profile, with the same null rules as
        /// GetRoleQueryCode.
        /// </summary>
        public string GetRoleProfileCode(string role, string flow = null)
        {
            if (this.UserRoles == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(flow))
            {
                IEnumerable<RoleItem> roleProfileCodes = from roles in this.UserRoles
                                                         where roles.RoleCode == role
                                                         select roles;
                if (roleProfileCodes.Count<RoleItem>() > 0)
                {
                    return roleProfileCodes.ToList<RoleItem>()[0].GroupCode;
                }
            }
            else
            {
                IEnumerable<RoleItem> roleProfileCodes = from roles in this.UserRoles
                                                         where roles.RoleCode == role && roles.FlowType == flow
                                                         select roles;
                if (roleProfileCodes.Count<RoleItem>() > 0)
                {
                    return roleProfileCodes.ToList<RoleItem>()[0].GroupCode;
                }
            }
            return null;
        }

        /// <summary>
        /// Same test as IsGivenRole without a flow: exact RoleCode match, false when UserRoles is
        /// null.
        /// </summary>
        public bool IsRole(string role)
        {
            if (this.UserRoles == null)
            {
                return false;
            }
            if (this.UserRoles.Where<RoleItem>((RoleItem roles) => roles.RoleCode == role).Count<RoleItem>() > 0)
            {
                return true;
            }
            return false;
        }

        public bool IsValidRole(string role)
        {
            // "sup" and "emp" are rejected before the list is consulted.
            if (role == "sup")
            {
                return false;
            }
            if (role == "emp")
            {
                return false;
            }
            // Substring test, not equality: role "hr" also matches a RoleCode "hradmin", and an
            // empty role matches any entry with a non-null RoleCode. UserRoles must be non-null,
            // since Any on a null source throws ArgumentNullException.
            return this.UserRoles.Any<RoleItem>((RoleItem a) => a.RoleCode.Contains(role));
        }
    }
}
