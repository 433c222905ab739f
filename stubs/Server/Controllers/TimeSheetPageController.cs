// Stand-in for the backend Web API: how the TimeSheet pages set up their controls (page tokens per employee).
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;

namespace Stubs.Server.Controllers
{
    public partial class TimeSheetPageController : BaseController
    {
        /// <summary>
        /// Clock In/Out: the employee's tokens (Wi-Fi location, camera, temperature, meal and
        /// break scans, sub-category) and the job picker where his page asks for one.
        /// </summary>
        public PageResponse GetClockIn(BaseRequest request)
        {
            Session session = Auth(request);
            var response = Tokens(session.Emp.EmpNo);
            var jobs = Store.Jobs.Select(j => new OptionItem { Text = j.Text, Value = j.Value }).ToList();
            response.Controls["JobNo"] = new ControlItem
            {
                Label = "Job No",
                Visible = Store.JobNoFor.Contains(session.Emp.EmpNo),
                Picker = new PickerItem { Options = jobs }
            };
            return response;
        }

        /// <summary>
        /// The TimeSheet pages' tokens for the employee asked for, else the user.
        /// </summary>
        public PageResponse GetTimeSheet(TimeSheetRequest request)
        {
            Session session = Auth(request);
            return Tokens(string.IsNullOrEmpty(request.EmpNo) ? session.Emp.EmpNo : request.EmpNo);
        }

        /// <summary>
        /// The sub-categories of a job; none for a job not known.
        /// </summary>
        public SubCategoryResponse GetSubCategory(SubCategoryRequest request)
        {
            Auth(request);
            var job = Store.Jobs.FirstOrDefault(j => j.Value == request.Category);
            return Ok(new SubCategoryResponse { subCategories = new Dictionary<string, string>(job?.SubCategories ?? new Dictionary<string, string>()) });
        }

        private PageResponse Tokens(string empNo)
        {
            var response = Ok(new PageResponse());
            foreach (var pair in Store.PageTokens(empNo)) response.Token[pair.Key] = pair.Value;
            return response;
        }
    }
}
