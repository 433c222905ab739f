// Stand-in for the backend Web API: the pending counts that the modules report.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    /// <summary>
    /// A controller whose module has pending work to show on the dashboard.
    /// </summary>
    public interface IDashboard
    {
        IEnumerable<DashboardItem> Dashboard(Session session);
    }

    public class DashboardController : BaseController
    {
        public DashboardResponse GetDashBoard(BaseRequest request)
        {
            Session session = Auth(request);
            var items = typeof(DashboardController).Assembly.GetTypes()
                .Where(t => typeof(IDashboard).IsAssignableFrom(t) && t.IsClass)
                .SelectMany(t =>
                {
                    var controller = (BaseController)Activator.CreateInstance(t);
                    controller.Store = Store;
                    return ((IDashboard)controller).Dashboard(session);
                });
            return Ok(new DashboardResponse { Dashboards = new(items) });
        }
    }
}
