// Stand-in for the backend Web API: what every controller shares.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    /// <summary>
    /// Thrown to answer a call with Result Status 0 and this message.
    /// </summary>
    public class Refusal : Exception
    {
        public Refusal(string message) : base(message) { }
    }

    public abstract class BaseController
    {
        public Store Store { get; set; }
        public HttpRequest Request { get; set; }

        /// <summary>
        /// The session of the request's token; an unknown token is refused.
        /// </summary>
        protected Session Auth(BaseRequest request)
        {
            if (request?.AuthToken != null && Store.Sessions.TryGetValue(request.AuthToken, out Session session)) return session;
            throw new Refusal("Your session has expired. Please sign in again.");
        }

        /// <summary>
        /// The role the app says the user acts in, if he holds it in the current module; else emp.
        /// </summary>
        protected static string Role(Session session, BaseRequest request)
        {
            string role = request.Current?.Role;
            return role != null && session.Emp.RolesIn(request.Current.Module).Contains(role) ? role : "emp";
        }

        protected static T Ok<T>(T response, string message = null) where T : BaseResponse
        {
            response.Result.Status = 1;
            response.Result.Message = message;
            return response;
        }

        protected static BaseResponse Ok(string message = null)
        {
            return Ok(new BaseResponse(), message);
        }
    }
}
