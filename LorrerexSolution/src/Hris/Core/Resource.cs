/*
 * Module-level names for this area: a namespace constant, a role label and the page keys mapped to
 * their titles.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.Hris.Core
{
    public class Resource : Shared.Resource
    {
        public const string ModuleNameSpace = "Lorrerex.Solution.Hris";

        /// <summary>
        /// Roles and Pages hide the base members of the same names and, being expression-bodied,
        /// return a new dictionary on each access, so changes to one instance are lost.
        /// </summary>
        public new static Dictionary<string, string> Roles => new Dictionary<string, string>{
            { "sup", "Supervisor" }
        };

        public new static Dictionary<string, string> Pages => new Dictionary<string, string>
        {
            { Page.InBox, "InBox" },
            { Page.Report, "Report" },
            { Page.Approval, "Supervisor Setup" }
        };

        public struct Page
        {
            public const string InBox = "inbox";
            public const string Report = "report";
            public const string Approval = "approvalSetup";
        }
    }
}
