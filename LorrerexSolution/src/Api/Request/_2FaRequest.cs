/*
 * Submits a one-time password for a company and employee number.
 */
namespace Lorrerex.Solution.Api.Request
{
    public class _2FaRequest : BaseRequest
    {
        public string Company { get; set; }
        public string EmpNo { get; set; }
        public string OTP { get; set; }
    }
}
