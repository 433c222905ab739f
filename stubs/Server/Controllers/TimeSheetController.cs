// Stand-in for the backend Web API: timesheets by employee and date, their details, adjustments and approvals.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Newtonsoft.Json.Linq;

namespace Stubs.Server.Controllers
{
    public class TimeSheetController : BaseController, IDashboard
    {
        /// <summary>
        /// The rows of the employees the user may see in his role, filtered by employee, dates,
        /// status ("All" or none: every status) and id; newest first. Supervisors and HR may tick
        /// the pending ones.
        /// </summary>
        public TimeSheetResponse Get(TimeSheetRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            var q = request.TimeSheetParam?.Query ?? new TimeSheetParam.Querys();
            var rows = Visible(session, role)
                .Where(t => string.IsNullOrEmpty(q.EmpNo) || t.EmpNo == q.EmpNo)
                .Where(t => q.Id == null || t.Id == q.Id)
                .Where(t => q.GreaterEqualDate == null || t.Date >= q.GreaterEqualDate.Value.Date)
                .Where(t => q.LesserEqualDate == null || t.Date <= q.LesserEqualDate.Value.Date)
                .Where(t => string.IsNullOrEmpty(q.Status) || q.Status == "All" || t.Status == q.Status)
                .OrderByDescending(t => t.Date).ThenBy(t => t.EmpName)
                .Select(t =>
                {
                    var row = JObject.FromObject(t).ToObject<TimeSheetItem>();
                    row.CheckBoxVisible = Approver(role) && t.Status == "Pending";
                    return row;
                });
            return Ok(new TimeSheetResponse { TimeSheet = new(rows), InOutParam = !Approver(role) ? Store.PageTokens(session.Emp.EmpNo)["InOutParam"] : "" });
        }

        /// <summary>
        /// One row as the columns Record shows. The employee (or entry officer) edits the times, the shift, the
        /// attachment and his remark (required) while the row is pending or rejected; a supervisor
        /// or HR writes his own remark.
        /// </summary>
        public TimeSheetDetailsResponse GetDetails(TimeSheetRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            TimeSheetItem t = Find(session, role, request.TimeSheetParam?.Query.Id);
            bool emp = !Approver(role) && t.Status != "Approved";
            bool sup = Approver(role);
            ColumnItem Column(string column, string text, object value, bool editable = false, bool mandatory = false) =>
                new ColumnItem { Column = column, Text = text, Value = Convert.ToString(value), Editable = editable, Mandatory = mandatory };
            var columns = new List<ColumnItem>
            {
                Column("ID", "Id", t.Id),
                Column("EMP_NAME", "Employee", t.EmpName),
                Column("DATE", "Date", $"{t.Date:dd/MM/yyyy} ({t.WeekDay})"),
                Column("STATUS", "Status", t.Status),
                Column("SHIFT", "Shift", t.Shift),
                Column("TIMEIN", "TimeIn", t.TimeIn?.ToString(@"hh\:mm"), emp),
                Column("TIMEOUT", "TimeOut", t.TimeOut?.ToString(@"hh\:mm"), emp),
                Column("ACTUAL_SHIFT", "Actual Shift", t.ActualShift, emp),
                Column("WK_HRS", "Work Hours", t.WorkHours),
                Column("NM_HRS", "Normal Hours", t.NormalHours),
                Column("LT_HRS", "Late Hours", t.LateHours),
                Column("UT_HRS", "Undertime Hours", t.UndertimeHours),
                Column("OT_HRS", "Overtime Hours", t.OtHrs1),
                Column("FILE_NAME", "Attachment", Store.TimeSheetFiles.GetValueOrDefault(t.Id.Value), emp),
                Column("EMP_REMARK", "Emp Remark", t.EmpRemark, emp, emp),
                Column("SUP_REMARK", "Sup Remark", t.SupRemark, sup)
            };
            return Ok(new TimeSheetDetailsResponse { Columns = new(columns) });
        }

        /// <summary>
        /// The employee's times, shift, attachment and remark, or the supervisor's remark; the
        /// hours are computed again and an employee's change goes back to pending.
        /// </summary>
        public AdjustResponse Adjust(AdjustRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            AdjustItem a = request.AdjustItem ?? throw new Refusal("Nothing to save.");
            TimeSheetItem t = Find(session, role, a.Id);
            if (Approver(role))
            {
                t.SupRemark = a.SupRemark ?? t.SupRemark;
                return Ok(new AdjustResponse());
            }
            if (t.Status == "Approved") throw new Refusal("An approved timesheet can't be changed.");
            if (string.IsNullOrEmpty(a.EmpRemark) && !a.DeleteFile) throw new Refusal("Remark is required.");
            t.TimeIn = a.TimeIn;
            t.TimeOut = a.TimeOut;
            t.ActualShift = a.ActualShift ?? t.ActualShift;
            t.EmpRemark = a.EmpRemark ?? t.EmpRemark;
            Store.TimeSheetFiles[t.Id.Value] = a.DeleteFile ? null : a.File;
            t.Status = "Pending";
            Store.ComputeHours(t);
            return Ok(new AdjustResponse());
        }

        public BaseResponse Approve(ActionRequest request) => Decide(request, "Approved");

        public BaseResponse Reject(ActionRequest request) => Decide(request, "Rejected");

        /// <summary>
        /// Supervisors and HR approve or reject the rows of their employees; a rejection keeps
        /// its reason as the supervisor's remark.
        /// </summary>
        private BaseResponse Decide(ActionRequest request, string status)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            if (!Approver(role)) throw new Refusal("You may not approve or reject timesheets.");
            if (request.Ids == null || request.Ids.Count == 0) throw new Refusal("No record selected.");
            var rows = request.Ids.Select(id => Find(session, role, id)).ToList();
            foreach (var t in rows)
            {
                t.Status = status;
                t.ApprovedBy = session.Emp.EmpNo;
                t.ApprovedDate = DateTime.Now;
                if (status == "Rejected") t.SupRemark = request.Reason;
            }
            return Ok($"{rows.Count} record(s) {status.ToLower()}.");
        }

        public IEnumerable<DashboardItem> Dashboard(Session session)
        {
            if (!session.Emp.RolesIn("TimeSheet").Contains("sup")) yield break;
            int pending = Visible(session, "sup").Count(t => t.Status == "Pending");
            if (pending > 0)
                yield return new DashboardItem { Module = "TimeSheet", Role = "sup", Argument = "ApproveTimeSheet", Text = $"{pending} timesheet(s) pending approval", Title = "TimeSheet", ShortTitle = "T" };
        }

        /// <summary>Supervisors and HR approve; employees and entry officers edit.</summary>
        private static bool Approver(string role) => role == "sup" || role == "hr";

        private IEnumerable<TimeSheetItem> Visible(Session session, string role)
        {
            var emps = Store.EmpsFor(session.Emp, role).Select(e => e.EmpNo).ToList();
            return Store.TimeSheets.Where(t => emps.Contains(t.EmpNo));
        }

        private TimeSheetItem Find(Session session, string role, int? id)
        {
            return Visible(session, role).FirstOrDefault(t => t.Id == id) ?? throw new Refusal("Timesheet not found.");
        }
    }
}
