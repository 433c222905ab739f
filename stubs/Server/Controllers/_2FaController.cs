// Stand-in for the backend Web API: the one-time code of two-factor sign-in, printed on the console
// instead of sent as a text message.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class _2FaController : BaseController
    {
        /// <summary>
        /// Minutes a code stays valid.
        /// </summary>
        public const int OtpMinutes = 2;

        public bool Is2FA(_2FaRequest request) => Auth(request).Emp.TwoFA;

        public string GetOtpExpire(BaseRequest request)
        {
            Auth(request);
            return OtpMinutes.ToString();
        }

        /// <summary>
        /// Makes a new six-digit code for the session.
        /// </summary>
        public BaseResponse Get(_2FaRequest request)
        {
            Session session = Auth(request);
            session.Otp = Random.Shared.Next(0, 1000000).ToString("000000");
            session.OtpExpires = DateTime.Now.AddMinutes(OtpMinutes);
            Console.WriteLine($"OTP for {session.Emp.EmpNo}: {session.Otp}");
            return Ok();
        }

        public BaseResponse Match(_2FaRequest request)
        {
            Session session = Auth(request);
            if (session.Otp == null || DateTime.Now > session.OtpExpires) throw new Refusal("The code has expired. Please request a new one.");
            if (request.OTP != session.Otp) throw new Refusal("Wrong OTP");
            session.Otp = null;
            return Ok();
        }
    }
}
