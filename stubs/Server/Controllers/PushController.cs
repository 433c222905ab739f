// Stand-in for the backend Web API: push notification tokens and subscriptions; the stand-in sends none.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class PushController : BaseController
    {
        public PushResponse RegisterToken(PushRequest request)
        {
            Auth(request);
            Store.PushTokens[request.PushToken] = request.Subscribe ? new HashSet<string> { request.Module ?? "" } : new HashSet<string>();
            return Ok(new PushResponse());
        }

        public PushResponse DeregisterToken(PushRequest request)
        {
            Auth(request);
            Store.PushTokens.Remove(request.PushToken ?? "");
            return Ok(new PushResponse());
        }

        public PushResponse Subscribe(PushRequest request)
        {
            Auth(request);
            if (!Store.PushTokens.ContainsKey(request.PushToken ?? "")) throw new Refusal("Device is not registered.");
            Store.PushTokens[request.PushToken] = request.Subscribe ? new HashSet<string> { request.Module ?? "" } : new HashSet<string>();
            return Ok(new PushResponse());
        }

        /// <summary>
        /// No message is ever sent, so none is unread.
        /// </summary>
        public string GetCount(BaseRequest request)
        {
            Auth(request);
            return "0";
        }

        public PushMessageResponse Get(PushMessageRequest request)
        {
            Auth(request);
            return Ok(new PushMessageResponse());
        }
    }
}
