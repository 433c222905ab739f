/*
 * Tests the duty roster screens of the TimeSheet menu. HR employee E004 changes shifts, by date
 * and then by employee; E001 can only view his own roster. Every check is relative to the run
 * date: Day turns an offset in days into a date. Duty reads one employee's entry for such a day
 * from Store.Roster, so each change is confirmed on the server as well as on screen.
 */
using Stubs.Server;
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    /// <summary>
    /// Duty roster (TimeSheet menu Duty Roster: HR E004 Dina's by date, and by employee after the
    /// switch; plain employee E001 Alice's own). Every employee works his usual shift (TimeSheet's
    /// EmpShifts: DAY) each day from 60 days ago to 60 days ahead; work group WG2 also has NIGHT.
    /// </summary>
    public class DutyTests : AppTest
    {
        private const int EmpDutyRoster = 4, HrDutyRoster = 6;

        [Fact]
        public void HrGivesTickedDaysANewShiftByDateAndByEmployee()
        {
            SignIn("E004", "dina123");
            OpenMenu("TimeSheet", HrDutyRoster);
            Assert.Contains("> Duty2 \"Duty Roster (Date)\"", Screen);
            // Saving a ticked row before a work group and shift are picked is refused with a
            // prompt.
            Do($"date dpDate {Day(1):yyyy-MM-dd}", "tap imgCheck@2", "tap btnSave");
            Assert.Contains("dialog: alert \"Alert\": Please select a work group and shift.", Screen);
            Do("answer ok");
            // The date is set again before the picks. Ticking row 2 gives only that employee NIGHT
            // for tomorrow, while row 1 keeps DAY.
            Do($"date dpDate {Day(1):yyyy-MM-dd}", "pick ddlWorkGroup WG2 Plant", "pick ddlShift NIGHT (21:00 - 06:00)", "tap imgCheck@2", "tap btnSave");
            Assert.Contains("dialog: alert \"Alert\": Record saved.", Screen);
            Do("answer ok");
            Assert.Contains($"[1] Bob Lim | {Day(1):dd} | {Day(1):ddd} | DAY | 09:00 - 18:00", Screen);
            Assert.Contains($"[2] Chandra Kumar | {Day(1):dd} | {Day(1):ddd} | NIGHT | 21:00 - 06:00", Screen);
            // Row 2 is E003, and Store records the new shift under WG2.
            Assert.Equal(("WG2", "NIGHT"), Duty("E003", 1));

            // btnDuty switches to the roster by employee after a confirmation, opening on E001.
            Do("tap btnDuty", "answer Confirm");
            Assert.Contains("> Duty \"Duty Roster (Emp)\"", Screen);
            Assert.Contains("lblEmpName: \"Alice Tan\"", Screen);
            Do("tap btnFilter", "pick ddlWorkGroup WG2 Plant", $"date dpFromDate {Day(1):yyyy-MM-dd}", $"date dpToDate {Day(3):yyyy-MM-dd}", "tap btnSearch");
            // In the range from tomorrow to three days ahead, rows 0 and 2 are ticked. Tomorrow
            // and the third day become NIGHT while the middle day keeps DAY.
            Do("pick ddlShift NIGHT (21:00 - 06:00)", "tap imgCheck@0", "tap imgCheck@2", "tap btnSave", "answer ok");
            Assert.Contains($"[0] {Day(1):dd} | {Day(1):ddd} | NIGHT | 21:00 - 06:00", Screen);
            Assert.Contains($"[1] {Day(2):dd} | {Day(2):ddd} | DAY | 09:00 - 18:00", Screen);
            Assert.Contains($"[2] {Day(3):dd} | {Day(3):ddd} | NIGHT | 21:00 - 06:00", Screen);
            Assert.Equal(("WG2", "NIGHT"), Duty("E001", 3));
        }

        [Fact]
        public void PastDaysStayLockedUnlessTheTokenAllowsBackDates()
        {
            SignIn("E004", "dina123");
            OpenMenu("TimeSheet", HrDutyRoster);
            OpenByEmployee();
            // In OpenByEmployee's range, row 0 is yesterday and row 1 is today. Neither can be
            // ticked without the back-date token; row 2, tomorrow, can.
            Do("tap imgCheck@0");
            Assert.Contains("error: imgCheck@0 is not visible", Screen);
            Do("tap imgCheck@1");
            Assert.Contains("error: imgCheck@1 is not visible", Screen);
            Do("tap imgCheck@2");
            Assert.DoesNotContain("error:", Screen);
            Do("tap btnSave");
            Assert.Contains("dialog: alert \"Alert\": Please select a work group and shift.", Screen);
            // After the prompt, saving with NIGHT changes tomorrow only. Yesterday keeps WG1 DAY
            // despite the tap on its timing label.
            Do("answer ok", "pick ddlShift NIGHT (21:00 - 06:00)", "tap imgCheck@2", "tap lblTiming@0", "tap btnSave", "answer ok");
            Assert.Equal(("WG2", "NIGHT"), Duty("E001", 1));
            Assert.Equal(("WG1", "DAY"), Duty("E001", -1));

            // The token set in Store unlocks past days. The roster is then left through btnDuty2
            // and opened again by employee before yesterday is ticked.
            Store.OtReqTokens["CalEditBackDate"] = "1";
            Do("tap btnDuty2", "answer Confirm");
            OpenByEmployee();
            Do("pick ddlShift NIGHT (21:00 - 06:00)", "tap imgCheck@0", "tap btnSave", "answer ok");
            Assert.Contains($"[0] {Day(-1):dd} | {Day(-1):ddd} | NIGHT | 21:00 - 06:00", Screen);
            Assert.Equal(("WG2", "NIGHT"), Duty("E001", -1));
        }

        [Fact]
        public void ADateRangeOverAYearIsRefusedAndAnEmployeeOnlyViewsHisRoster()
        {
            SignIn("E001", "alice123");
            OpenMenu("TimeSheet", EmpDutyRoster);
            Assert.Contains("lblEmpName: \"Alice Tan\"", Screen);
            // An employee's own roster offers no save button and no tick-all control.
            Assert.DoesNotContain("btnSave", Screen);
            Assert.DoesNotContain("imgCheckAll", Screen);

            // Today to the same day next year is more than a year and is refused; one day less is
            // accepted.
            Do("tap btnFilter", $"date dpFromDate {Day(0):yyyy-MM-dd}", $"date dpToDate {Day(0).AddYears(1):yyyy-MM-dd}", "tap btnSearch");
            Assert.Contains("dialog: alert \"Alert\": Date range must within a year.", Screen);
            Do("answer ok", $"date dpToDate {Day(0).AddYears(1).AddDays(-1):yyyy-MM-dd}", "tap btnSearch");
            Assert.DoesNotContain("dialog:", Screen);
            Assert.Contains($"[0] {Day(0):dd} | {Day(0):ddd} | DAY | 09:00 - 18:00", Screen);
            Assert.DoesNotContain("btnSave", Screen);
        }

        private static DateTime Day(int days) => DateTime.Today.AddDays(days);

        /// <summary>From the roster by date to Alice's, from yesterday to tomorrow, work group WG2.</summary>
        private void OpenByEmployee()
        {
            // Used after the roster by date is open. It goes through btnDuty's confirmation before
            // the filter is set.
            Do("tap btnDuty", "answer Confirm", "tap btnFilter", "pick ddlWorkGroup WG2 Plant", $"date dpFromDate {Day(-1):yyyy-MM-dd}", $"date dpToDate {Day(1):yyyy-MM-dd}", "tap btnSearch");
        }

        private (string, string) Duty(string empNo, int days)
        {
            // Single fails if the roster holds no entry, or several entries, for that employee and
            // day.
            DutyDay day = Store.Roster.Single(d => d.EmpNo == empNo && d.Date == Day(days));
            return (day.WorkGroup, day.Shift);
        }
    }
}
