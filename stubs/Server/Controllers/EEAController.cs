// Stand-in for the backend Web API: EA forms and the other yearly statements, given after the employee's payslip password.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.EEA.Api.Items;
using Lorrerex.Solution.EEA.Api.Request;
using Lorrerex.Solution.EEA.Api.Response;

namespace Stubs.Server.Controllers
{
    public class EEAController : BaseController
    {
        /// <summary>
        /// The years the employee has forms for, and the company's switches for the form type picker.
        /// </summary>
        public EEAResponse GetYearMonthCycle(EEARequest request)
        {
            Session session = Auth(request);
            Employee emp = Owner(session, request, request.EEAParam?.Query.EmpNo);
            var response = new EEAResponse { EEA = new EEAItem { Years = Store.EEAYearsOf(emp) } };
            foreach (var token in Store.EEAToken) response.Token[token.Key] = token.Value;
            return Ok(response, response.EEA.Years.Any() ? null : "No record available for viewing");
        }

        /// <summary>
        /// The form of the type and year when the password is the employee's payslip password; else
        /// IsPasswordCorrect false with the message to show.
        /// </summary>
        public EEAResponse ValidatePassword(EEARequest request)
        {
            Session session = Auth(request);
            var query = request.EEAParam.Query;
            Employee emp = Owner(session, request, query.EmpNo);
            if (query.Password != emp.EPassword)
            {
                return Ok(new EEAResponse { EEA = new EEAItem { msg = "Password is incorrect.<br/>Please key in your payslip password." } });
            }
            if (query.Type == null || !Store.EEATypes.TryGetValue(query.Type, out string title) || !Store.EEAYearsOf(emp).Contains(query.Year))
            {
                return Ok(new EEAResponse { EEA = new EEAItem { msg = "No record available for viewing" } });
            }
            return Ok(new EEAResponse
            {
                EEA = new EEAItem
                {
                    IsPasswordCorrect = true,
                    EEA = Store.Pdf(title, $"Year: {query.Year}", $"Employee: {emp.EmpNo} {emp.EmpName}", $"IC No: {emp.IcNo}"),
                    EEAImage = Store.DocumentImage
                }
            });
        }

        private Employee Owner(Session session, BaseRequest request, string empNo)
        {
            return Store.EmpsFor(session.Emp, Role(session, request)).FirstOrDefault(e => e.EmpNo == empNo)
                ?? throw new Refusal("You may not view this employee's forms.");
        }
    }
}
