using System;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Shared.Items;

namespace Lorrerex.Solution.Mobile.Shared.Items
{
    /// <summary>
    /// The signed-in session: who, in which company and period, the current module and role,
    /// and when the sign-in happened.
    /// </summary>
    public class SignIn
    {
        public string EmpNo { get; set; }
        public string Company { get; set; }
        public PeriodItem Period { get; set; }
        public CurrentRequest Current { get; set; }
        public DateTime LogDateTime { get; set; }
    }
}
