/*
 * Carries a password change for one employee, with old, new and confirmation values, a
 * PasswordType and the ChangeTempPass and ChangeTempEPass strings.
 */
namespace Lorrerex.Solution.Api.Request
{
    public class ChangePasswordRequest : BaseRequest
    {
        public string EmpNo { get; set; }
        public string Old { get; set; }
        public string New { get; set; }
        public string Confirm { get; set; }
        public string PasswordType { get; set; }
        public string ChangeTempPass { get; set; }
        public string ChangeTempEPass { get; set; }
    }
}
