// Stand-in for the backend Web API: sign-in, tokens, period and language of the session.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Shared.Items;

namespace Stubs.Server.Controllers
{
    public class SignInController : BaseController
    {
        public string GetVersion() => Store.Version;

        /// <summary>
        /// A configuration value by key, null when there is none.
        /// </summary>
        public string GetConfigKey(string key) => Store.Config.TryGetValue(key ?? "", out string value) ? value : null;

        /// <summary>
        /// The years around today and the twelve months, as the pickers show them.
        /// </summary>
        public YearMonthResponse GetYearMonth()
        {
            int year = DateTime.Today.Year;
            return Ok(new YearMonthResponse
            {
                Years = Enumerable.Range(year - 2, 4).Select(y => y.ToString()).ToList(),
                Months = Enumerable.Range(1, 12).Select(m => m.ToString("00")).ToList()
            });
        }

        /// <summary>
        /// Checks company, user and password and opens a session. Remark "1" tells the app that
        /// the password is temporary and must be changed first.
        /// </summary>
        public BaseResponse GetToken(SignInRequest request)
        {
            Employee emp = Store.Emp(request.EmpNo);
            if (emp == null || !string.Equals(emp.Company, request.Company, StringComparison.OrdinalIgnoreCase) || emp.Password != request.Password)
            {
                throw new Refusal("Invalid company, user id or password.");
            }
            var response = Ok(new BaseResponse { AuthToken = Open(emp, request.Period, request.Language).Token });
            response.Result.Remark = emp.TempPassword ? "1" : "";
            return response;
        }

        public SignInResponse VerifyToken(SignInRequest request)
        {
            Session session = Auth(request);
            return Ok(new SignInResponse
            {
                AuthToken = session.Token,
                EmpNo = session.Emp.EmpNo,
                EmpName = session.Emp.EmpName,
                Company = session.Emp.Company,
                Period = new PeriodItem(session.Period)
            });
        }

        /// <summary>
        /// A new token for another period; the old one stays valid, as a signed token would.
        /// </summary>
        public BaseResponse ChangePeriod(ChangePeriodRequest request)
        {
            Session session = Auth(request);
            return Ok(new BaseResponse { AuthToken = Open(session.Emp, request.Period, session.Language).Token });
        }

        /// <summary>
        /// A new token for another language; the old one stays valid.
        /// </summary>
        public BaseResponse ChangeLanguage(BaseRequest request)
        {
            Session session = Auth(request);
            return Ok(new BaseResponse { AuthToken = Open(session.Emp, new PeriodItem(session.Period), request.Current?.Language).Token });
        }

        private Session Open(Employee emp, PeriodItem period, string language)
        {
            var session = new Session { Token = Guid.NewGuid().ToString("N"), Emp = emp, Period = period.Year + period.Month, Language = language };
            Store.Sessions[session.Token] = session;
            return session;
        }
    }
}
