/*
 * Response object carrying one PaySlipItem. Its constructors pass an optional success flag to the
 * base response.
 */
namespace Lorrerex.Solution.PaySlip.Api.Response
{
    public class PaySlipResponse :  Lorrerex.Solution.Api.Response.BaseResponse
    {
        public PaySlipResponse() : base(){ }
        public PaySlipResponse(bool success) :  base(success) { }

        public Items.PaySlipItem PaySlip { get; set; }

    }
}
