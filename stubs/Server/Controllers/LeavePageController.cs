// Stand-in for the backend Web API: how the leave apply page sets up its controls for an employee and leave type.
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Leave.Api.Items;
using Lorrerex.Solution.Leave.Api.Request;
using Lorrerex.Solution.Leave.Api.Response;
using Newtonsoft.Json;
using LeaveResource = Lorrerex.Solution.Leave.Core.Resource;

namespace Stubs.Server.Controllers
{
    /// <summary>
    /// Builds the apply page's controls by name, together with the employee's entitlement for the
    /// start date's year. With no supervisor, SelfSelect is shown, and its Value2 holds JSON for
    /// one list of other users with the sup or hr role. A record fills the dates, reference and
    /// remark only on first load.
    /// </summary>
    public class LeavePageController : BaseController
    {
        /// <summary>
        /// The employee's entitlement of the leave type, his supervisor as approver (or, with no
        /// supervisor, an approver to pick), and on a resubmit's first load the record's values.
        /// </summary>
        public ApplyPageResponse GetApply(ApplyRequest request)
        {
            Session session = Auth(request);
            Employee emp = Store.Emp(request.EmpNo) ?? session.Emp;
            LeaveCodeSeed code = Store.LeaveCode(request.LeaveCode) ?? throw new Refusal(LeaveResource.ErrorMessage.NoCodeRecord);
            LeaveRecord record = request.OnFirstLoad ? Store.Leaves.FirstOrDefault(l => l.Id == request.Id) : null;

            var response = Ok(new ApplyPageResponse { Entitlement = Store.Entitle(emp, code, request.StartDate.Year) });
            var controls = response.Controls;
            controls["Day"] = new ControlItem { Label = LeaveResource.WorkMethodText(code.Method) + ":" };
            controls["Hour"] = new ControlItem { Visible = false };
            controls["InputAttach"] = new ControlItem { Value = record?.Attachment };
            controls["Cdo"] = new ControlItem { Visible = false };
            controls["Cc"] = new ControlItem { Visible = false };
            Employee supervisor = Store.Emp(emp.Supervisor);
            controls["Approvers"] = new ControlItem { Label = "Approvers:", Value = supervisor?.EmpName };
            var approvers = new List<ApproversItem>();
            if (supervisor == null)
            {
                approvers.Add(new ApproversItem
                {
                    Description = "Approver 1",
                    Data = Store.Employees.Where(e => e != emp && e.RolesIn("Leave").Any(r => r == "sup" || r == "hr"))
                        .Select(e => new LstItem { Text = e.EmpName, Value = e.EmpNo }).ToList(),
                    SelectedValue = ""
                });
            }
            controls["SelfSelect"] = new ControlItem { Visible = supervisor == null, Value = LeaveResource.SelectSup.All, Value2 = JsonConvert.SerializeObject(approvers) };
            if (record != null)
            {
                controls["StartDate"] = new ControlItem { Value = record.Start.ToString("yyyy-MM-dd") };
                controls["EndDate"] = new ControlItem { Value = record.End.ToString("yyyy-MM-dd") };
                controls["Reference"] = new ControlItem { Value = record.Reference ?? "" };
                controls["Remark"] = new ControlItem { Value = record.Remark ?? "" };
            }
            return response;
        }
    }
}
