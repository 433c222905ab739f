// Stand-in for the backend Web API: payslips, given after the employee's own payslip password.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.PaySlip.Api.Items;
using Lorrerex.Solution.PaySlip.Api.Request;
using Lorrerex.Solution.PaySlip.Api.Response;

namespace Stubs.Server.Controllers
{
    public class PaySlipController : BaseController
    {
        /// <summary>
        /// The years the employee has payslips in, and the pay cycles of the year asked for (the
        /// newest year when none is).
        /// </summary>
        public PaySlipResponse GetYearMonthCycle(PaySlipRequest request)
        {
            Session session = Auth(request);
            Employee emp = Owner(session, request, request.PaySlipParam?.Query.EmpNo);
            List<string> cycles = Store.PaySlipCycles.GetValueOrDefault(emp.EmpNo) ?? new List<string>();
            List<string> years = cycles.Select(c => c.Substring(0, 4)).Distinct().ToList();
            string year = string.IsNullOrEmpty(request.PaySlipParam.Query.Year) ? years.FirstOrDefault() : request.PaySlipParam.Query.Year;
            var slip = new PaySlipItem { Years = years, Periods = cycles.Where(c => year != null && c.StartsWith(year)).ToList() };
            return Ok(new PaySlipResponse { PaySlip = slip }, years.Any() ? null : "No payslip available for viewing.");
        }

        /// <summary>
        /// The payslip of the cycle when the password is the employee's payslip password; else
        /// IsPasswordCorrect false with the message to show.
        /// </summary>
        public PaySlipResponse ValidatePassword(PaySlipRequest request)
        {
            Session session = Auth(request);
            var query = request.PaySlipParam.Query;
            Employee emp = Owner(session, request, query.EmpNo);
            string cycle = query.Cycle;
            if (query.Password != emp.EPassword)
            {
                return Ok(new PaySlipResponse { PaySlip = new PaySlipItem { msg = "Password is incorrect.<br/>Please key in your payslip password." } });
            }
            if (Store.PaySlipCycles.GetValueOrDefault(emp.EmpNo)?.Contains(cycle) != true)
            {
                return Ok(new PaySlipResponse { PaySlip = new PaySlipItem { msg = $"No payslip for pay cycle {cycle}." } });
            }
            return Ok(new PaySlipResponse
            {
                PaySlip = new PaySlipItem
                {
                    IsPasswordCorrect = true,
                    PaySlip = Store.Pdf("Payslip", $"Pay cycle: {cycle}", $"Employee: {emp.EmpNo} {emp.EmpName}", $"Department: {emp.Department}"),
                    PaySlipImage = Store.DocumentImage
                }
            });
        }

        /// <summary>
        /// The employee the query names, if the user may see his pay: himself, or whom his role covers.
        /// </summary>
        private Employee Owner(Session session, BaseRequest request, string empNo)
        {
            return Store.EmpsFor(session.Emp, Role(session, request)).FirstOrDefault(e => e.EmpNo == empNo)
                ?? throw new Refusal("You may not view this employee's payslip.");
        }
    }
}
