// Stand-in for the backend Web API: leave codes, leave lists and inbox, apply, approve, reject, cancel, withdraw, calendar and entitlement.
using System.Globalization;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Leave.Api.Items;
using Lorrerex.Solution.Leave.Api.Params;
using Lorrerex.Solution.Leave.Api.Request;
using Lorrerex.Solution.Leave.Api.Response;
using LeaveResource = Lorrerex.Solution.Leave.Core.Resource;

namespace Stubs.Server.Controllers
{
    public class LeaveController : BaseController, IDashboard
    {
        private static readonly CultureInfo En = CultureInfo.InvariantCulture;

        /// <summary>
        /// The leave types the employee is entitled to, with "All" first when asked; the one the
        /// request names is the selected one.
        /// </summary>
        public CodeResponse GetLeaveCode(LeaveCodeRequest request)
        {
            Auth(request);
            var options = new List<OptionItem>();
            if (request.WithAll) options.Add(new OptionItem { Text = "All", Value = "" });
            options.AddRange(Store.LeaveCodes
                .Where(c => Store.LeaveEntitlements.Any(e => e.EmpNo == request.EmpNo && e.Code == c.Code))
                .Select(c => new OptionItem { Text = c.Text, Value = c.Code }));
            int selected = options.FindIndex(o => o.Value == (request.LeaveCode ?? ""));
            return Ok(new CodeResponse { Picker = new PickerItem { Options = options, SelectedIndex = selected } });
        }

        /// <summary>
        /// The leave of the employees the user acts for, by the query's filters.
        /// </summary>
        public LeaveResponse GetLeave(LeaveRequest request)
        {
            Session session = Auth(request);
            var records = Query(request.LeaveParam, Store.EmpsFor(session.Emp, Role(session, request)));
            return Ok(new LeaveResponse { Leaves = new(records.Select(l => Item(l, false))) });
        }

        /// <summary>
        /// The pending leave of the user's subordinates, rows to tick.
        /// </summary>
        public LeaveResponse GetInbox(LeaveRequest request)
        {
            Session session = Auth(request);
            var emps = Store.EmpsFor(session.Emp, Role(session, request)).Where(e => e != session.Emp);
            var records = Query(request.LeaveParam, emps).Where(l => l.Status == "P");
            return Ok(new LeaveResponse { Leaves = new(records.Select(l => Item(l, true))) });
        }

        /// <summary>
        /// The days of the team's other pending or approved leave that fall on this leave's days.
        /// </summary>
        public LeaveDetailsResponse GetCheckLeave(CheckRequest request)
        {
            Auth(request);
            LeaveRecord leave = Find(request.Id);
            var team = Store.Team(Store.Emp(leave.EmpNo)).Select(e => e.EmpNo).ToList();
            var details = Store.Leaves
                .Where(l => l != leave && team.Contains(l.EmpNo) && (l.Status == "P" || l.Status == "A"))
                .SelectMany(l => l.Days.Where(d => leave.Days.Any(x => x.Date == d.Date)).Select(d => (l, d)))
                .OrderBy(x => x.d.Date).Select(x => Detail(x.l, x.d));
            return Ok(new LeaveDetailsResponse { Details = new(details) });
        }

        /// <summary>
        /// The days of one leave.
        /// </summary>
        public LeaveDetailsResponse GetLeaveDetails(LeaveDetailsRequest request)
        {
            Auth(request);
            LeaveRecord leave = Find(request.LeaveDetailsParam?.Query.LinkId ?? 0);
            return Ok(new LeaveDetailsResponse { Details = new(leave.Days.Select(d => Detail(leave, d))) });
        }

        public BaseResponse Approve(ActionRequest request)
        {
            Session session = Auth(request);
            var records = Act(request, session, false, "P", LeaveResource.Message.ApproveLeave);
            records.ForEach(l => { l.Status = "A"; l.Approver = session.Emp.EmpName; });
            return Ok($"{records.Count} leave(s) approved.");
        }

        public BaseResponse Reject(ActionRequest request)
        {
            Session session = Auth(request);
            var records = Act(request, session, false, "P", string.Format(LeaveResource.Message.SelectRecord, "pending"));
            records.ForEach(l => { l.Status = "R"; l.Approver = session.Emp.EmpName; l.SupRemark = request.Reason; });
            return Ok($"{records.Count} leave(s) rejected.");
        }

        public BaseResponse Withdraw(ActionRequest request)
        {
            Session session = Auth(request);
            var records = Act(request, session, true, "P", LeaveResource.Message.WithdrawLeave);
            records.ForEach(l => l.Status = "W");
            return Ok($"{records.Count} leave(s) withdrawn.");
        }

        public BaseResponse Cancel(ActionRequest request)
        {
            Session session = Auth(request);
            var records = Act(request, session, true, "A", LeaveResource.Message.CancelLeave);
            records.ForEach(l => { l.Status = "C"; l.CancelReason = request.Reason; });
            return Ok($"{records.Count} leave(s) cancelled.");
        }

        /// <summary>
        /// The working (or, for calendar-day leave, every) day from start to end, each a full day
        /// unless the leave being resubmitted kept another unit for it.
        /// </summary>
        public LeaveDetails2Response InitLeaveDetails(ApplyRequest request)
        {
            Auth(request);
            LeaveCodeSeed code = Store.LeaveCode(request.LeaveCode) ?? throw new Refusal(LeaveResource.ErrorMessage.NoCodeRecord);
            LeaveRecord record = Store.Leaves.FirstOrDefault(l => l.Id == request.Id);
            var details = new List<LeaveDetailItem>();
            for (DateTime day = request.StartDate.Date; day <= request.EndDate.Date; day = day.AddDays(1))
            {
                if (code.Method == "W" && (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)) continue;
                LeaveDay kept = record?.Days.FirstOrDefault(d => d.Date == day);
                var units = new List<OptionItem> { new() { Text = "1", Value = "1" }, new() { Text = "0.5", Value = "0.5" } };
                var amPm = new List<OptionItem> { new() { Text = "", Value = "" }, new() { Text = "AM", Value = "AM" }, new() { Text = "PM", Value = "PM" } };
                details.Add(new LeaveDetailItem
                {
                    Date = day,
                    DdlUnit = units,
                    SelectedUnit = units[kept?.Unit == 0.5 ? 1 : 0],
                    DdlAmPm = amPm,
                    SelectedAmPm = amPm.FirstOrDefault(o => o.Value == kept?.AmPm) ?? amPm[0]
                });
            }
            return Ok(new LeaveDetails2Response { Details = details });
        }

        /// <summary>
        /// Keeps a new application (or a resubmitted pending one) as pending with its days. A
        /// failed check answers Status -1, which the app reads as not Ok.
        /// </summary>
        public BaseResponse SubmitLeave(ApplyRequest request)
        {
            Session session = Auth(request);
            Employee emp = Store.EmpsFor(session.Emp, Role(session, request)).Append(session.Emp).FirstOrDefault(e => e.EmpNo == request.EmpNo);
            if (emp == null) return Failed(LeaveResource.ErrorMessage.NoEmployeeRecord);
            LeaveCodeSeed code = Store.LeaveCode(request.LeaveCode);
            if (code == null) return Failed(LeaveResource.ErrorMessage.NoCodeRecord);
            DateTime start = request.StartDate.Date, end = request.EndDate.Date;
            if (end < start) return Failed(LeaveResource.VaidateMessage.InvalidDateRange);
            var days = (request.Details ?? new List<LeaveDetailItem>()).Select(d => new LeaveDay
            {
                Date = d.Date.Date,
                Unit = double.Parse(d.SelectedUnit?.Value ?? "0", En),
                AmPm = d.SelectedAmPm?.Value ?? ""
            }).ToList();
            double units = days.Sum(d => d.Unit);
            if (units <= 0) return Failed(string.Format(LeaveResource.VaidateMessage.ApplyZero, "day(s)"));
            if (string.IsNullOrWhiteSpace(request.Remark)) return Failed(LeaveResource.VaidateMessage.RequireReason);
            if (code.Attach && string.IsNullOrWhiteSpace(request.Attachment)) return Failed(LeaveResource.VaidateMessage.RequireAttachment);

            LeaveRecord record = null;
            if (request.Id.HasValue)
            {
                record = Store.Leaves.FirstOrDefault(l => l.Id == request.Id && l.EmpNo == emp.EmpNo && l.Status == "P");
                if (record == null) return Failed(LeaveResource.Message.ResubmitLeave);
            }
            LeaveDay taken = Store.Leaves.Where(l => l.EmpNo == emp.EmpNo && l != record && (l.Status == "P" || l.Status == "A"))
                .SelectMany(l => l.Days).FirstOrDefault(d => days.Any(x => x.Date == d.Date));
            if (taken != null) return Failed(string.Format(LeaveResource.VaidateMessage.IsExist, taken.Date.ToString("dd/MM/yyyy", En)));
            if (units > Store.Entitle(emp, code, start.Year).Balance) return Failed(LeaveResource.VaidateMessage.ExceedEntitle);

            if (record == null)
            {
                record = new LeaveRecord { Id = Store.Leaves.Select(l => l.Id).DefaultIfEmpty().Max() + 1, EmpNo = emp.EmpNo, Status = "P" };
                Store.Leaves.Add(record);
            }
            record.Code = code.Code;
            record.Start = start;
            record.End = end;
            record.Days = days;
            record.Reference = request.Reference;
            record.Remark = request.Remark;
            record.Attachment = request.Attachment;
            record.AppliedDate = DateTime.Now;
            record.Approver = Store.Emp(request.SelfSelect?.FirstOrDefault() ?? emp.Supervisor)?.EmpName;
            var response = Ok("Leave has been submitted.");
            response.Id = record.Id;
            return response;
        }

        /// <summary>
        /// The user's team's leave days of a month: pending, approved and cancelled, or the one
        /// status asked for.
        /// </summary>
        public CalendarResponse GetCalendar(CalendarRequest request)
        {
            Session session = Auth(request);
            Employee emp = Store.Emp(request.EmpNo) ?? session.Emp;
            int year = int.Parse(request.Year), month = int.Parse(request.Month);
            var team = Store.Team(emp).Select(e => e.EmpNo).ToList();
            var statuses = string.IsNullOrEmpty(request.Status) ? new[] { "P", "A", "C" } : new[] { request.Status };
            var details = Store.Leaves
                .Where(l => team.Contains(l.EmpNo) && statuses.Contains(l.Status) && (string.IsNullOrEmpty(request.LeaveCode) || l.Code == request.LeaveCode))
                .SelectMany(l => l.Days.Where(d => d.Date.Year == year && d.Date.Month == month).Select(d => (l, d)))
                .OrderBy(x => x.d.Date).ThenBy(x => x.l.EmpNo)
                .Select(x =>
                {
                    LeaveDetailsItem item = Detail(x.l, x.d);
                    item.Title = x.d.Date.ToString("dd/MM/yyyy", En);
                    item.ShortTitle = x.d.Date.ToString("dd", En);
                    item.SubTitle = x.d.Date.ToString("ddd", En);
                    return item;
                });
            return Ok(new CalendarResponse { Details = new(details) });
        }

        /// <summary>
        /// Per leave type of the signed-in period's year: brought forward and entitled, their
        /// total, the approved days taken and the balance.
        /// </summary>
        public EntitlementResponse GetEntitlement(EntitlementRequest request)
        {
            Session session = Auth(request);
            Employee emp = Store.EmpsFor(session.Emp, Role(session, request)).Append(session.Emp).FirstOrDefault(e => e.EmpNo == request.EmpNo) ?? session.Emp;
            int year = int.TryParse(session.Period?.Substring(0, 4), out int y) ? y : DateTime.Today.Year;
            var items = Store.LeaveCodes.Where(c => Store.LeaveEntitlements.Any(e => e.EmpNo == emp.EmpNo && e.Code == c.Code))
                .Select(c => Store.Entitle(emp, c, year));
            return Ok(new EntitlementResponse { Entitlement = items.ToList() });
        }

        /// <summary>
        /// A supervisor's pending approvals, and an employee's own leave still pending.
        /// </summary>
        public IEnumerable<DashboardItem> Dashboard(Session session)
        {
            if (session.Emp.RolesIn("Leave").Contains("sup"))
            {
                int inbox = Store.Leaves.Count(l => l.Status == "P" && Store.Emp(l.EmpNo)?.Supervisor == session.Emp.EmpNo);
                if (inbox > 0) yield return new DashboardItem { Module = "Leave", Role = "sup", Argument = "ApproveLeave", Text = $"{inbox} leave(s) pending approval", Title = "Leave", ShortTitle = "L" };
            }
            int own = Store.Leaves.Count(l => l.Status == "P" && l.EmpNo == session.Emp.EmpNo);
            if (own > 0) yield return new DashboardItem { Module = "Leave", Role = "emp", Argument = "ViewLeave", Text = $"{own} leave(s) pending approval", Title = "Leave", ShortTitle = "L" };
        }

        /// <summary>
        /// Status text "All" (what the inbox's hidden status label holds) filters nothing.
        /// </summary>
        private IEnumerable<LeaveRecord> Query(LeaveParam param, IEnumerable<Employee> emps)
        {
            LeaveParam.Querys q = param?.Query ?? new LeaveParam.Querys();
            var empNos = emps.Select(e => e.EmpNo).ToList();
            var records = Store.Leaves.Where(l => empNos.Contains(l.EmpNo)
                && (q.Id == null || l.Id == q.Id)
                && (string.IsNullOrEmpty(q.EmpNo) || l.EmpNo == q.EmpNo)
                && (q.OverlapStartDate == null || l.End >= q.OverlapStartDate.Value.Date)
                && (q.OverlapEndDate == null || l.Start <= q.OverlapEndDate.Value.Date)
                && (string.IsNullOrEmpty(q.Leave) || l.Code == q.Leave)
                && (string.IsNullOrEmpty(q.StatusText) || q.StatusText == "All" || StatusText(l) == q.StatusText));
            return param?.OrderBy == LeaveParam.OrderBys.EmpNo_StartDate ? records.OrderBy(l => l.EmpNo).ThenBy(l => l.Start) : records.OrderBy(l => l.Id);
        }

        /// <summary>
        /// The records the ids name that are in the given status and of the user himself (own) or
        /// of those he acts for (others are passed over, as ids the list ticked before); none
        /// refuses the action.
        /// </summary>
        private List<LeaveRecord> Act(ActionRequest request, Session session, bool own, string status, string refusal)
        {
            var emps = Store.EmpsFor(session.Emp, Role(session, request)).Where(e => own || e != session.Emp).Select(e => e.EmpNo).ToList();
            var records = Store.Leaves.Where(l => request.Ids != null && request.Ids.Contains(l.Id) && emps.Contains(l.EmpNo) && l.Status == status).ToList();
            if (records.Count == 0) throw new Refusal(refusal);
            return records;
        }

        private LeaveRecord Find(int id)
        {
            return Store.Leaves.FirstOrDefault(l => l.Id == id) ?? throw new Refusal("Leave record not exists. It has been deleted from the system.");
        }

        private static string StatusText(LeaveRecord l) => LeaveResource.GetStatusText(l.Status, l.Type, 0);

        private static string Color(string status)
        {
            switch (status)
            {
                case "A": return "#5cb85c";
                case "P": return "#f0ad4e";
                default: return "#999999";
            }
        }

        private LeaveItem Item(LeaveRecord l, bool inbox)
        {
            string dates = l.Start == l.End ? l.Start.ToString("dd MMM", En) : $"{l.Start.ToString("dd MMM", En)} - {l.End.ToString("dd MMM", En)}";
            return new LeaveItem
            {
                Id = l.Id,
                EmpNo = l.EmpNo,
                EmpName = Store.Emp(l.EmpNo)?.EmpName,
                LeaveCode = l.Code,
                LeaveCodeText = Store.LeaveCode(l.Code)?.Text,
                UnitText = l.Units.ToString("0.##", En) + " Day(s)",
                DateText = dates,
                WeekDay = l.Start.ToString("ddd", En),
                Reference = l.Reference,
                Remark = l.Remark,
                SupRemark = l.SupRemark,
                Approver = l.Approver,
                AppliedDate = l.AppliedDate,
                Attachment = l.Attachment,
                AttachmentUrl = l.Attachment,
                Status = l.Status,
                Type = l.Type,
                StatusText = StatusText(l),
                Title = l.Start.ToString("MMMM yyyy", En),
                ShortTitle = l.Start.ToString("MMM", En),
                CheckBoxVisible = inbox
            };
        }

        private LeaveDetailsItem Detail(LeaveRecord l, LeaveDay d)
        {
            return new LeaveDetailsItem
            {
                EmpName = Store.Emp(l.EmpNo)?.EmpName,
                LeaveCodeText = Store.LeaveCode(l.Code)?.Text,
                UnitText = (d.Unit.ToString("0.##", En) + " " + d.AmPm).Trim(),
                DateText = d.Date.ToString("dd/MM/yyyy ddd", En),
                Color = Color(l.Status)
            };
        }

        private static BaseResponse Failed(string message)
        {
            var response = new BaseResponse();
            response.Result.Status = -1;
            response.Result.Message = message;
            return response;
        }
    }
}
