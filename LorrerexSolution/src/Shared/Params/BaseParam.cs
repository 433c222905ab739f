/*
 * Base parameter object implementing IParam. It groups employee, employment, code and route
 * criteria with two ChildItem links, their join types and three nested option groups.
 */
using Lorrerex.Solution.Shared.Items;
using Lorrerex.Shared.Interfaces;

namespace Lorrerex.Solution.Shared.Params
{
    public class BaseParam : IParam
    {
        public EmpItem Emp;
        public EmploymentItem Employment;
        public CodeItem Code;
        public ChildItem Child;
        public ChildItem Child2;
        /// <summary>
        /// JoinType and JoinType2 default to Inner, the enum's first value, unless set.
        /// </summary>
        public JoinTypes JoinType;
        public JoinTypes JoinType2;
        public RouteItem Route;
        public string TransApprovalTable = "";

        /// <summary>
        /// Base, Column and Filter are created with the object, so their fields can be set
        /// directly. Emp, Employment, Code, Child, Child2 and Route start null.
        /// </summary>
        public Based Base = new Based();
        public Columns Column = new Columns();
        public Filters Filter = new Filters();

        public enum JoinTypes
        {
            Inner,
            Outer,
            Left,
            Right
        }

        /// <summary>
        /// Every Based string starts empty rather than null.
        /// </summary>
        public class Based
        {
            public string EmpNo = string.Empty;
            public string SubQuery = string.Empty;
            public string FlowType = string.Empty;
            public string Module = string.Empty;
            public string StandIn = string.Empty;
            public string Code = string.Empty;
        }

        /// <summary>
        /// Every Columns string starts empty rather than null.
        /// </summary>
        public class Columns
        {
            public string CustomField = string.Empty;
            public string CustomQuery = string.Empty;
            public string CustomGroupBy = string.Empty;
            public string CustomOrderBy = string.Empty;
            public string JoinField = string.Empty;
        }

        public class Filters
        {
            /// <summary>
            /// Top and StartAt stay null until set.
            /// </summary>
            public int? Top;
            public int? StartAt;
        }
    }
}
