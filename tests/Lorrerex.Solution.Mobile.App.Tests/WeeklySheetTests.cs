/*
 * Checks the weekly view of Alice's timesheets against sums computed from Store, using the same
 * ISO week keys that the app shows as periods. The expected weeks are grouped and ordered in the
 * test, so each list row must match the week and normal-hour total at the same position. The date
 * mode, its status filter and the week's detail page are then checked against the week that
 * contains yesterday.
 */
using System.Globalization;
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    /// <summary>
    /// Weekly sheets (TimeSheet menu Weekly Sheet): E001 Alice's timesheets summed per ISO week
    /// ("yyyyWW"), by employee and by period. The timesheets are TimeSheet's seed (today and the
    /// four days before).
    /// </summary>
    public class WeeklySheetTests : AppTest
    {
        /// <summary>
        /// Row position of Weekly Sheet in the TimeSheet menu.
        /// </summary>
        private const int WeeklySheet = 3;

        [Fact]
        public void WeeksSumTheirTimesheetHoursByEmployeeAndByPeriodAndARowOpensTheWeek()
        {
            SignIn("E001", "alice123");
            OpenMenu("TimeSheet", WeeklySheet);
            Assert.Contains("> ViewWeek \"Weekly Sheet (Emp)\"", Screen);
            Do("tap btnFilter", $"pick pFromPeriod {Period(-7)}", $"pick pToPeriod {Period(0)}", "tap btnSearch");

            // Ascending keys put the oldest week at row 0.
            var weeks = Store.TimeSheets.Where(t => t.EmpNo == "E001" && t.Date >= Day(-7))
                .GroupBy(t => Period(t.Date.Value)).OrderBy(g => g.Key).ToList();
            for (int i = 0; i < weeks.Count; i++)
            {
                Assert.StartsWith($"[{i}] {Week(weeks[i].Key)} | ", Row(i));
                Assert.Contains($" | {weeks[i].Sum(t => t.NormalHours):0.##}", Row(i));
            }
            Assert.Contains($"valCount: \"{weeks.Count}\"", Screen);

            // Period(-1) is yesterday's week, which is this week unless today is Monday.
            Do("tap btnViewWeek2", "answer Confirm", $"pick dpPeriod {Period(-1)}", "refresh lvWeeklySheet");
            Assert.Contains("> ViewWeek2 \"Weekly Sheet (Date)\"", Screen);
            var week = Store.TimeSheets.Where(t => t.EmpNo == "E001" && Period(t.Date.Value) == Period(-1)).ToList();
            Assert.Contains($"[0] Alice Tan | {Week(Period(-1))} | Pending | {week.Sum(t => t.NormalHours):0.##}", Screen);
            Do("tap filter2.png", "answer Approved");
            Assert.DoesNotContain("[0] ", Screen);
            Do("tap filter2.png", "answer Pending");
            Assert.Contains($"[0] Alice Tan | {Week(Period(-1))} | Pending", Screen);

            Do("row lvWeeklySheet 0");
            Assert.Contains("> View\n", Screen);
            foreach (var day in week) Assert.Contains($"Alice Tan | {day.Date:dd} | {day.WeekDay} | {day.TimeText}", Screen);
            // There is exactly one detail line per stored day of the week, no more.
            Assert.Equal(week.Count, Screen.Split('\n').Count(l => l.Contains("] Alice Tan | ")));
        }

        /// <summary>The printed row of the list on screen.</summary>
        private string Row(int row) => Screen.Split('\n').Select(l => l.Trim()).Single(l => l.StartsWith($"[{row}] "));

        private static DateTime Day(int days) => DateTime.Today.AddDays(days);

        private static string Period(int days) => Period(Day(days));

        /// <summary>
        /// Using the ISO year rather than the calendar year keeps days around New Year in the right
        /// week; week 5 prints as 05 after the four-digit year.
        /// </summary>
        private static string Period(DateTime date) => $"{ISOWeek.GetYear(date)}{ISOWeek.GetWeekOfYear(date):00}";

        /// <summary>The week's dates as the rows show them, Monday to Sunday.</summary>
        private static string Week(string period)
        {
            // The first four characters are the year and the rest the week, the inverse of Period.
            DateTime monday = ISOWeek.ToDateTime(int.Parse(period.Substring(0, 4)), int.Parse(period.Substring(4)), DayOfWeek.Monday);
            return $"{monday:dd/MM/yyyy} - {monday.AddDays(6):dd/MM/yyyy}";
        }
    }
}
