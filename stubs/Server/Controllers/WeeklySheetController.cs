// Stand-in for the backend Web API: weekly sheets, the timesheet hours of each employee summed per week.
using System.Globalization;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;

namespace Stubs.Server.Controllers
{
    /// <summary>
    /// A week's period is its ISO year and week, "yyyyWW" (Monday to Sunday).
    /// </summary>
    public class WeeklySheetController : BaseController
    {
        /// <summary>
        /// The weeks of the user's period's year and the year before, and the first and last week
        /// of its month.
        /// </summary>
        public WeeklySheetResponse GetPeriods(BaseRequest request)
        {
            Session session = Auth(request);
            var month = DateTime.ParseExact(session.Period, "yyyyMM", CultureInfo.InvariantCulture);
            var response = Ok(new WeeklySheetResponse { FromPeriod = Period(month), ToPeriod = Period(month.AddMonths(1).AddDays(-1)) });
            for (DateTime monday = Monday(new DateTime(month.Year - 1, 1, 1)); monday.Year <= month.Year; monday = monday.AddDays(7))
                response.Periods.Options.Add(new OptionItem { Text = Period(monday), Value = Period(monday) });
            return response;
        }

        /// <summary>
        /// One row per employee and week that has timesheets: one week (Period) of everyone the
        /// user may see in his role, or one employee's weeks from one period to another.
        /// </summary>
        public WeeklySheetResponse Get(WeeklySheetRequest request)
        {
            Session session = Auth(request);
            var q = request.WeeklySheetParam.Query;
            string from = string.IsNullOrEmpty(q.Period) ? q.GreaterEqualPeriod : q.Period;
            string to = string.IsNullOrEmpty(q.Period) ? q.LesserEqualPeriod : q.Period;
            var emps = Store.EmpsFor(session.Emp, Role(session, request)).Select(e => e.EmpNo)
                .Where(e => string.IsNullOrEmpty(q.Period) && !string.IsNullOrEmpty(q.EmpNo) ? e == q.EmpNo : true).ToList();
            var weeks = Store.TimeSheets
                .Where(t => emps.Contains(t.EmpNo))
                .GroupBy(t => (Period: Period(t.Date.Value), t.EmpNo))
                .Where(g => string.CompareOrdinal(g.Key.Period, from) >= 0 && string.CompareOrdinal(g.Key.Period, to) <= 0)
                .OrderBy(g => g.Key.Period).ThenBy(g => g.Key.EmpNo)
                .Select((g, i) => Sheet(i + 1, g.Key.Period, g.ToList()));
            return Ok(new WeeklySheetResponse { WeeklySheet = new(weeks) });
        }

        private WeeklySheetItem Sheet(int id, string period, List<TimeSheetItem> days)
        {
            DateTime monday = Monday(days[0].Date.Value);
            var sheet = new WeeklySheetItem
            {
                Id = id,
                EmpNo = days[0].EmpNo,
                EmpName = days[0].EmpName,
                Period = period,
                Date = monday,
                DateText = $"{monday:dd/MM/yyyy} - {monday.AddDays(6):dd/MM/yyyy}",
                Status = days.Any(d => d.Status == "Pending") ? "Pending" : days.Any(d => d.Status == "Rejected") ? "Rejected" : "Approved",
                WorkHours = days.Sum(d => d.WorkHours),
                NormalHours = days.Sum(d => d.NormalHours),
                LateHours = days.Sum(d => d.LateHours),
                UndertimeHours = days.Sum(d => d.UndertimeHours),
                OtHrs1 = days.Sum(d => d.OtHrs1),
                OtHrs2 = days.Sum(d => d.OtHrs2),
                OtHrs3 = days.Sum(d => d.OtHrs3)
            };
            var parts = new List<string> { $"NM({sheet.NormalHours:0.##})" };
            if (sheet.OtHrs1 + sheet.OtHrs2 + sheet.OtHrs3 > 0) parts.Add($"OT({sheet.OtHrs1 + sheet.OtHrs2 + sheet.OtHrs3:0.##})");
            if (sheet.LateHours > 0) parts.Add($"LT({sheet.LateHours:0.##})");
            sheet.HourText = string.Join(" ", parts);
            return sheet;
        }

        private static DateTime Monday(DateTime date) => date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));

        private static string Period(DateTime date) => $"{ISOWeek.GetYear(date)}{ISOWeek.GetWeekOfYear(date):00}";
    }
}
