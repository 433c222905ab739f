/*
 * Request object that adds a PaySlipParam to the shared base request.
 */
namespace Lorrerex.Solution.PaySlip.Api.Request
{
    public class PaySlipRequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public PaySlipRequest() : base(){}

        public Params.PaySlipParam PaySlipParam { get; set; }
    }
}
