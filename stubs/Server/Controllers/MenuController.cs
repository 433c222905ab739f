// Stand-in for the backend Web API: a module's menu for the roles the user holds in it.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    public class MenuController : BaseController
    {
        public MenuResponse GetMenu(BaseRequest request)
        {
            Employee emp = Auth(request).Emp;
            string module = request.Current?.Module;
            List<string> roles = emp.RolesIn(module);
            return Ok(new MenuResponse
            {
                Menu = Store.Menus.Where(m => m.Module == module && roles.Contains(m.Role))
                    .Select(m => new MenuItem { ItemName = m.ItemName, ItemUrl = m.ItemUrl, ImgUrl = m.ImgUrl, Role = m.Role, RoleText = m.RoleText, Tag = m.Tag })
                    .ToList()
            });
        }
    }
}
