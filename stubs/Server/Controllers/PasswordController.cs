// Stand-in for the backend Web API: forgotten and changed passwords.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    /// <summary>
    /// A reset needs a matching company (case ignored), user id and IC number, then sets a random
    /// six-digit password. Only the primary one is flagged temporary. Changing a temporary password
    /// skips the old-password check.
    /// </summary>
    public class PasswordController : BaseController
    {
        /// <summary>
        /// With a matching company, user id and IC number the password is reset to a temporary
        /// one, printed on the console instead of mailed.
        /// </summary>
        public AlertResponse ForgotPassword(ForgotPasswordRequest request)
        {
            Employee emp = Store.Emp(request.LoginId);
            if (emp == null || !string.Equals(emp.Company, request.Company, StringComparison.OrdinalIgnoreCase) || emp.IcNo != request.IcNo)
            {
                throw new Refusal("User id or NRIC/FIN does not match our records.");
            }
            string password = Random.Shared.Next(100000, 1000000).ToString();
            if (request.Type == "Secondary") emp.EPassword = password;
            else
            {
                emp.Password = password;
                emp.TempPassword = true;
            }
            Console.WriteLine($"Temporary {request.TypeText} for {emp.EmpNo}: {password}");
            return Ok(new AlertResponse(), "A temporary password has been sent to your e-mail.");
        }

        public AlertResponse ChangePassword(ChangePasswordRequest request)
        {
            Employee emp = Auth(request).Emp;
            bool eps = request.PasswordType == "Secondary";
            bool temporary = eps ? request.ChangeTempEPass == "1" : request.ChangeTempPass == "1";
            if (!temporary && request.Old != (eps ? emp.EPassword : emp.Password)) throw new Refusal("Old password is incorrect.");
            if (string.IsNullOrEmpty(request.New) || request.New != request.Confirm) throw new Refusal("Password is not match.");
            if (eps) emp.EPassword = request.New;
            else
            {
                emp.Password = request.New;
                emp.TempPassword = false;
            }
            return Ok(new AlertResponse(), "Password has been changed.");
        }
    }
}
