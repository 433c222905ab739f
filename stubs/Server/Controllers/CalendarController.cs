// Stand-in for the backend Web API: the duty roster, each employee's work group and shift per day.
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;

namespace Stubs.Server.Controllers
{
    public class CalendarController : BaseController
    {
        /// <summary>
        /// The days of the employees the user may see in his role (the one asked for, else all) in
        /// the dates asked for. Those who may change the roster (not plain employees) may tick them.
        /// </summary>
        public CalendarResponse Get(CalendarRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            var q = request.CalendarParam?.Query ?? new CalendarParam.Querys();
            var emps = Store.EmpsFor(session.Emp, role).Select(e => e.EmpNo)
                .Where(e => string.IsNullOrEmpty(q.EmpNo) || e == q.EmpNo).ToList();
            var days = Store.Roster
                .Where(d => emps.Contains(d.EmpNo))
                .Where(d => (q.GreaterEqualDate == null || d.Date >= q.GreaterEqualDate.Value.Date) && (q.LesserEqualDate == null || d.Date <= q.LesserEqualDate.Value.Date))
                .OrderBy(d => d.EmpNo).ThenBy(d => d.Date)
                .Select(d =>
                {
                    ShiftItem shift = Store.FindShift(d.WorkGroup, d.Shift);
                    return new CalendarItem
                    {
                        Id = d.Id,
                        EmpNo = d.EmpNo,
                        EmpName = Store.Emp(d.EmpNo).EmpName,
                        WorkGroup = d.WorkGroup,
                        Shift = d.Shift,
                        Date = d.Date,
                        WeekDay = d.Date.ToString("ddd"),
                        TimeText = $"{shift?.TimeIn:hh\\:mm} - {shift?.TimeOut:hh\\:mm}",
                        Title = d.Date.ToString("MMMM yyyy"),
                        ShortTitle = d.Date.ToString("MMM"),
                        CheckBoxVisible = role != "emp"
                    };
                });
            return Ok(new CalendarResponse { Calendars = new(days) });
        }

        /// <summary>
        /// Gives the ticked days the work group and shift chosen; the shift must be one of that
        /// work group's.
        /// </summary>
        public BaseResponse Update(DutyRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            if (role == "emp") throw new Refusal("You may not change the duty roster.");
            var emps = Store.EmpsFor(session.Emp, role).Select(e => e.EmpNo).ToList();
            foreach (CalendarItem change in request.Calendars)
            {
                DutyDay day = Store.Roster.FirstOrDefault(d => d.Id == change.Id && emps.Contains(d.EmpNo)) ?? throw new Refusal("Record not found.");
                if (!Store.Shifts.Any(s => s.WorkGroup == change.WorkGroup && s.Shift == change.Shift)) throw new Refusal($"Shift {change.Shift} is not one of work group {change.WorkGroup}.");
            }
            foreach (CalendarItem change in request.Calendars)
            {
                DutyDay day = Store.Roster.First(d => d.Id == change.Id);
                day.WorkGroup = change.WorkGroup;
                day.Shift = change.Shift;
            }
            return Ok("Record saved.");
        }
    }
}
