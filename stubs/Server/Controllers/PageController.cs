// Stand-in for the backend Web API: how the pages without a session set up their controls.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class PageController : BaseController
    {
        public PageResponse GetForgotPassword(ForgotPasswordRequest request)
        {
            var response = Ok(new PageResponse());
            response.Controls["Title"] = new ControlItem { Label = "Forgot Password" };
            response.Controls["EmpNo"] = new ControlItem { Label = "User Id" };
            response.Controls["Nric"] = new ControlItem { Label = "NRIC/FIN" };
            return response;
        }
    }
}
