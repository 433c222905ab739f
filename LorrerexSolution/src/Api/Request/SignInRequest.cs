/*
 * Carries the sign-in fields: company, employee number, password, language and a chosen
 * PeriodItem.
 */
using Lorrerex.Solution.Shared.Items;

namespace Lorrerex.Solution.Api.Request
{
    public class SignInRequest : BaseRequest
    {
        public string Company { get; set; }
        public string EmpNo { get; set; }
        public string Password { get; set; }
        public string Language { get; set; }
        public PeriodItem Period { get; set; }
    }
}
