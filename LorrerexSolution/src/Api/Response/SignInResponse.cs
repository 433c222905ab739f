using Lorrerex.Solution.Shared.Items;

namespace Lorrerex.Solution.Api.Response
{
    /// <summary>
    /// Who the verified token belongs to.
    /// </summary>
    public class SignInResponse : BaseResponse
    {
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string Company { get; set; }
        public PeriodItem Period { get; set; }
    }
}
