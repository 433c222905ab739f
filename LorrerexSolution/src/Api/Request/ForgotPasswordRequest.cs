/*
 * Identifies an account for a forgotten password by Company, IcNo and LoginId, with a Type and its
 * TypeText.
 */
namespace Lorrerex.Solution.Api.Request
{
    public class ForgotPasswordRequest : BaseRequest
    {
        public string Company { get; set; }
        public string IcNo { get; set; }
        public string LoginId { get; set; }
        public string Type { get; set; }
        public string TypeText { get; set; }
    }
}
