// Stand-in for the backend Web API: the modules a user may open.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class ModuleController : BaseController
    {
        public List<ModuleResponse> GetModule(BaseRequest request)
        {
            Auth(request);
            return Store.Modules;
        }
    }
}
