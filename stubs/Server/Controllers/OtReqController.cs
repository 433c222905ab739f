// Stand-in for the backend Web API: overtime requests, as rows of the duty roster days, with their fields, submit, withdraw, approve, reject and delete.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using StatusText = Lorrerex.Solution.Shared.Resource;

namespace Stubs.Server.Controllers
{
    public class OtReqController : BaseController
    {
        /// <summary>
        /// One row per duty day of the employees the user may see in his role (the one asked for,
        /// else all), in the dates asked for: the day's request, or a blank row (no Id) to make one.
        /// A status (code or text; "All" or none: every row) keeps only the requests in it.
        /// </summary>
        public OtReqResponse Get(OtReqRequest request)
        {
            Session session = Auth(request);
            var q = request.OtReqParam?.Query ?? new OtReqParam.Querys();
            var emps = Store.EmpsFor(session.Emp, Role(session, request)).Select(e => e.EmpNo)
                .Where(e => string.IsNullOrEmpty(q.EmpNo) || e == q.EmpNo).ToList();
            var rows = Store.Roster
                .Where(d => emps.Contains(d.EmpNo) && InRange(d.Date, q))
                .Select(d => Item(d, Store.OtReqs.LastOrDefault(r => r.EmpNo == d.EmpNo && r.Date == d.Date)))
                .Where(i => string.IsNullOrEmpty(q.Status) || q.Status == "All" || i.Id != null && (i.Status == q.Status || StatusText.ApprovalStatusText.TryGetValue(q.Status, out string text) && i.Status == text))
                .OrderBy(i => i.Date).ThenBy(i => i.EmpNo);
            return Ok(new OtReqResponse { OtReq = new(rows) });
        }

        /// <summary>
        /// The pending requests waiting for the user, in the dates asked for.
        /// </summary>
        public OtReqResponse GetInbox(OtReqRequest request)
        {
            Session session = Auth(request);
            var q = request.OtReqParam?.Query ?? new OtReqParam.Querys();
            var rows = Store.OtReqs
                .Where(r => r.Status == "P" && r.CurrentApprover == session.Emp.EmpNo && InRange(r.Date, q))
                .Where(r => string.IsNullOrEmpty(q.EmpNo) || r.EmpNo == q.EmpNo)
                .Select(r => Item(Store.Roster.First(d => d.EmpNo == r.EmpNo && d.Date == r.Date), r))
                .OrderBy(i => i.Date).ThenBy(i => i.EmpNo);
            return Ok(new OtReqResponse { OtReq = new(rows) });
        }

        /// <summary>
        /// The fields of a new request; the page fills the day's employee, date and shift itself.
        /// </summary>
        public OtReqDetailsResponse GetNew(OtReqRequest request)
        {
            Session session = Auth(request);
            return Ok(new OtReqDetailsResponse { Columns = new(Columns(null, null, Role(session, request))) });
        }

        public OtReqDetailsResponse GetDetails(OtReqRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            OtReqRecord record = Find(session, role, request.OtReqParam?.Query.Id);
            return Ok(new OtReqDetailsResponse { Columns = new(Columns(record, Store.Roster.First(d => d.EmpNo == record.EmpNo && d.Date == record.Date), role)) });
        }

        /// <summary>
        /// A new request of an entry officer or HR for a duty day that has none yet (or only a
        /// withdrawn or deleted one). It waits for the employee's approver.
        /// </summary>
        public AdjustOtReqResponse Insert(AdjustOtReqRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            var item = request.AdjustOtReqItem;
            if (!Submits(role) || !Store.EmpsFor(session.Emp, role).Any(e => e.EmpNo == item.EmpNo)) throw new Refusal("You may not submit overtime for this employee.");
            DateTime date = item.Date.Value.Date;
            if (Store.OtReqs.Any(r => r.EmpNo == item.EmpNo && r.Date == date && r.Status != "W" && r.Status != "D")) throw new Refusal("There is already an overtime request on this day.");
            var record = new OtReqRecord { Id = Store.OtReqs.Count + 1, EmpNo = item.EmpNo, Date = date, SubmittedBy = session.Emp.EmpNo };
            Submit(record, item);
            Store.OtReqs.Add(record);
            return Ok(new AdjustOtReqResponse(), "Record submitted.");
        }

        /// <summary>
        /// Changes a pending or rejected request and sends it for approval again.
        /// </summary>
        public AdjustOtReqResponse Adjust(AdjustOtReqRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            OtReqRecord record = Find(session, role, request.AdjustOtReqItem.Id);
            if (!Submits(role)) throw new Refusal("You may not change this request.");
            if (record.Status != "P" && record.Status != "R") throw new Refusal("Only pending or rejected requests can be changed.");
            Submit(record, request.AdjustOtReqItem);
            return Ok(new AdjustOtReqResponse(), "Record submitted.");
        }

        /// <summary>
        /// The approver's changes (times, or hours in hours-duration mode, his remark) and his
        /// approval at once.
        /// </summary>
        public AdjustOtReqResponse AdjustApprove(AdjustOtReqRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            OtReqRecord record = Find(session, role, request.AdjustOtReqItem.Id);
            var item = request.AdjustOtReqItem;
            if (!Approves(role)) throw new Refusal("You may not approve this request.");
            if (record.Status != "P" && record.Status != "R") throw new Refusal("Only pending or rejected requests can be approved.");
            record.TimeIn = item.TimeIn ?? record.TimeIn;
            record.TimeOut = item.TimeOut ?? record.TimeOut;
            record.SupRemark = item.SupRemark ?? record.SupRemark;
            Store.OtReqHours(record);
            record.ReqHrs = item.ReqHrs ?? record.ReqHrs;
            record.BreakHrs = item.BreakHrs ?? record.BreakHrs;
            Decide(record, "A", session);
            return Ok(new AdjustOtReqResponse(), "Record approved.");
        }

        public BaseResponse Approve(ActionRequest request) =>
            Act(request, Approves, new[] { "P", "R" }, (r, s) => Decide(r, "A", s), "Record approved.");

        public BaseResponse Reject(ActionRequest request) =>
            Act(request, Approves, new[] { "P", "A" }, (r, s) => { Decide(r, "R", s); r.SupRemark = request.Reason; }, "Record rejected.");

        public BaseResponse Withdraw(ActionRequest request) =>
            Act(request, Submits, new[] { "P", "R" }, (r, s) => { r.Status = "W"; r.CurrentApprover = null; }, "Record withdrawn.");

        public BaseResponse Delete(ActionRequest request) =>
            Act(request, role => role == "hr", new[] { "P", "A", "R", "W" }, (r, s) => { r.Status = "D"; r.CurrentApprover = null; }, "Record deleted.");

        private static bool Submits(string role) => role == "entry" || role == "hr";

        private static bool Approves(string role) => role == "sup" || role == "hr";

        private static bool InRange(DateTime date, OtReqParam.Querys q) =>
            (q.GreaterEqualDate == null || date >= q.GreaterEqualDate.Value.Date) && (q.LesserEqualDate == null || date <= q.LesserEqualDate.Value.Date);

        /// <summary>
        /// A request of an employee the user may see in his role.
        /// </summary>
        private OtReqRecord Find(Session session, string role, int? id)
        {
            var emps = Store.EmpsFor(session.Emp, role).Select(e => e.EmpNo).ToList();
            return Store.OtReqs.FirstOrDefault(r => r.Id == id && emps.Contains(r.EmpNo)) ?? throw new Refusal("Record not found.");
        }

        /// <summary>
        /// Takes the times and reason the page sent, works out the hours and waits for the approver.
        /// </summary>
        private void Submit(OtReqRecord record, AdjustOtReqItem item)
        {
            if (item.TimeIn == null || item.TimeOut == null) throw new Refusal("Time in and time out are required.");
            record.TimeIn = item.TimeIn;
            record.TimeOut = item.TimeOut;
            record.Remark = item.Remark ?? record.Remark;
            Store.OtReqHours(record);
            record.Status = "P";
            record.CurrentApprover = Store.OtApprover(record.EmpNo);
        }

        private static void Decide(OtReqRecord record, string status, Session session)
        {
            record.Status = status;
            record.ApprovedBy = session.Emp.EmpNo;
            record.CurrentApprover = null;
        }

        /// <summary>
        /// Runs an action on every request of the ids, if the role may and each is in a status it
        /// applies to.
        /// </summary>
        private BaseResponse Act(ActionRequest request, Func<string, bool> may, string[] from, Action<OtReqRecord, Session> act, string done)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            if (!may(role)) throw new Refusal("You may not do this in your role.");
            var records = request.Ids.Select(id => Find(session, role, id)).ToList();
            if (records.Any(r => !from.Contains(r.Status))) throw new Refusal("This cannot be done to a request that is " + StatusText.ApprovalStatusText[records.First(r => !from.Contains(r.Status)).Status] + ".");
            foreach (OtReqRecord record in records) act(record, session);
            return Ok(done);
        }

        /// <summary>
        /// A list row: the duty day with its request, if any.
        /// </summary>
        private OtReqItem Item(DutyDay day, OtReqRecord r)
        {
            ShiftItem shift = Store.FindShift(day.WorkGroup, day.Shift);
            return new OtReqItem
            {
                Id = r?.Id,
                EmpNo = day.EmpNo,
                EmpName = Store.Emp(day.EmpNo).EmpName,
                Date = day.Date,
                WorkGroup = day.WorkGroup,
                ShiftCode = day.Shift,
                Shift = new ShiftItem { Shift = day.Shift, WorkGroup = day.WorkGroup, TimeIn = shift?.TimeIn, TimeOut = shift?.TimeOut },
                TimeIn = r?.TimeIn,
                TimeOut = r?.TimeOut,
                ReqHrs = r?.ReqHrs,
                BreakHrs = r?.BreakHrs,
                Remark = r?.Remark,
                SupRemark = r?.SupRemark,
                Status = r == null ? "" : StatusText.ApprovalStatusText[r.Status],
                CurrentApprover = r?.CurrentApprover,
                SubmittedBy = r?.SubmittedBy,
                ApprovedBy = r?.ApprovedBy,
                TimeText = r == null ? $"{day.Shift} {shift?.TimeIn:hh\\:mm} - {shift?.TimeOut:hh\\:mm}" : $"{r.TimeIn:hh\\:mm} - {r.TimeOut:hh\\:mm}",
                HourText = r == null ? "" : $"REQ_HRS({r.ReqHrs:0.##}) BK_HRS({r.BreakHrs:0.##})",
                Title = day.Date.ToString("MMMM yyyy"),
                ShortTitle = day.Date.ToString("MMM")
            };
        }

        /// <summary>
        /// The fields RecordOtReq shows. While the request is new, pending or rejected, the times
        /// and the reason (required) are open to all but plain employees, and the approver's remark
        /// to supervisors and HR. The page finds the time entries by the texts "TimeIn"/"TimeOut".
        /// </summary>
        private List<ColumnItem> Columns(OtReqRecord r, DutyDay day, string role)
        {
            bool open = r == null || r.Status == "P" || r.Status == "R";
            bool edit = open && role != "emp";
            ShiftItem shift = day == null ? null : Store.FindShift(day.WorkGroup, day.Shift);
            ColumnItem Column(string column, string text, object value, bool editable = false, bool mandatory = false) =>
                new ColumnItem { Column = column, Text = text, Value = Convert.ToString(value) ?? "", Editable = editable, Mandatory = mandatory };
            return new List<ColumnItem>
            {
                Column("ID", "Id", r?.Id),
                Column("EMP_NO", "Emp No", r?.EmpNo),
                Column("EMP_NAME", "Employee", r == null ? null : Store.Emp(r.EmpNo).EmpName),
                Column("DATE", "Date", r?.Date.ToString("dd/MM/yyyy")),
                Column("WORKGROUP", "Work Group", day?.WorkGroup),
                Column("SHIFT", "Shift", day?.Shift),
                Column("SHIFT_IN", "Shift In", shift?.TimeIn),
                Column("SHIFT_OUT", "Shift Out", shift?.TimeOut),
                Column("STATUS", "Status", r?.Status),
                Column("TIMEIN", "TimeIn", r?.TimeIn?.ToString(@"hh\:mm"), edit, true),
                Column("TIMEOUT", "TimeOut", r?.TimeOut?.ToString(@"hh\:mm"), edit, true),
                Column("REQ_HRS", "Req Hrs", r?.ReqHrs),
                Column("BK_HRS", "Break Hrs", r?.BreakHrs),
                Column("REMARK", "Remark", r?.Remark, edit, true),
                Column("SUP_REMARK", "Sup Remark", r?.SupRemark, open && Approves(role))
            };
        }
    }
}
