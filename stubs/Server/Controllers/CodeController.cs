// Stand-in for the backend Web API: code lists by category.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Stubs.Server.Controllers
{
    /// <summary>
    /// Lists a category's options from Store.Codes, with an empty-valued "All" first if asked.
    /// </summary>
    public class CodeController : BaseController
    {
        public CodeResponse GetCode(CodeRequest request)
        {
            Auth(request);
            var options = new List<OptionItem>();
            if (request.WithAll) options.Add(new OptionItem { Text = "All", Value = "" });
            if (Store.Codes.TryGetValue(request.CodeParam?.Query.Category ?? "", out var codes)) options.AddRange(codes);
            return Ok(new CodeResponse { Picker = new PickerItem { Options = options, SelectedIndex = 0 } });
        }
    }
}
