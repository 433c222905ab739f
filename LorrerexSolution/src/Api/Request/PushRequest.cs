/*
 * Registers or removes one device's push token for an employee and module, as chosen by Subscribe.
 */
namespace Lorrerex.Solution.Api.Request
{
    public class PushRequest : BaseRequest
    {
        public string EmpNo { get; set; }
        public string PushToken { get; set; }
        public string Device { get; set; }
        public string Module { get; set; }
        public bool Subscribe { get; set; }
    }
}
