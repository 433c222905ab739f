/*
 * Each test drives the app through the AppTest helpers: it signs in, opens a TimeSheet menu by its
 * row number, and narrows the list with LastDays. It then plays scripted commands through Do and
 * checks two things: the rendered Screen text and the stub server's Store.OtReqs. The Screen
 * assertions pin the app's exact wording and row layout, and the Store assertions pin the status
 * codes saved on the server. SignIn must come before OpenMenu, and the filter must be set before
 * row numbers are used, because rows are counted from the filtered list.
 */
using Stubs.Server;
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    /// <summary>
    /// Overtime requests (TimeSheet menus: entry officer E001 Alice's OT Request; supervisor E002
    /// Bob's Approve OT Request; HR E004 Dina's OT Request by date and Approve OT Request). Each
    /// duty day of an employee is a row, with its request or blank. Seeded (days from today): E001
    /// pending −3 (18:00–20:00), approved −6, rejected −8; E003 pending −2 and E004 pending −1, all
    /// waiting for Bob; E002 pending −2 (18:00–21:00), waiting for HR Dina.
    /// </summary>
    public class OtReqTests : AppTest
    {
        /// <summary>
        /// These are row numbers in each role's TimeSheet menu, so equal values mean different
        /// items for different roles: 5 is the OT request list for both the entry officer and HR,
        /// and 7 is the approval list for both the supervisor and HR.
        /// </summary>
        private const int EntryOtRequest = 5, SupApproveOtRequest = 7, SupOtRequest = 8, HrOtRequest = 5, HrApproveOtRequest = 7;

        [Fact]
        public void EntryOfficerSubmitsARequestWithdrawsAnotherAndSwitchesToDateMode()
        {
            SignIn("E001", "alice123");
            OpenMenu("TimeSheet", EntryOtRequest);
            Assert.Contains("> ViewOtReq \"OT Request\"", Screen);
            // LastDays(3) covers Day(-3) through today, so four duty days appear: row 0 is E001's
            // pending request from three days ago and row 3 is today, still blank.
            LastDays(3);
            // The row reads: day of month, times, status, requested hours, then break hours; 18:00
            // to 20:00 gives 2.
            Assert.Contains($"[0] [Alice Tan] | {Day(-3):dd} | 18:00 - 20:00 | Pending | 2 | 0", Screen);
            // A blank day shows the shift instead of a request, and the trailing newline proves
            // nothing follows it on that row.
            Assert.Contains($"[3] [Alice Tan] | {Day(0):dd} | DAY 09:00 - 18:00\n", Screen);

            // Tapping a blank row opens the form for a new request on that day.
            Do("row lvOtReq 3");
            Assert.Contains("> RecordOtReq", Screen);
            Do("type txtValuetimein 18:00", "type txtValuetimeout 21:00", "type txtValueremark Stock take", "tap Submit");
            Assert.Contains("dialog: alert \"Alert\": Record submitted.", Screen);
            Do("answer ok");
            // The blank row now holds the new request: 18:00 to 21:00 gives 3 requested hours and
            // 0 break hours.
            Assert.Contains($"[3] [Alice Tan] | {Day(0):dd} | 18:00 - 21:00 | Pending | 3 | 0", Screen);
            OtReqRecord made = Store.OtReqs.Last();
            // The new record is saved with status code "P" and E002 as the current approver.
            Assert.Equal(("E001", Day(0), 3.0, 0.0, "Stock take", "P", "E002"), (made.EmpNo, made.Date, made.ReqHrs, made.BreakHrs, made.Remark, made.Status, made.CurrentApprover));

            // Tapping a row that already has a request opens its details, with the Withdraw
            // action.
            Do("row lvOtReq 0");
            Assert.Contains("lblValuestatus: \"Pending\"", Screen);
            Assert.Contains("\"lblValuereq hrs\": \"2\"", Screen);
            Do("tap Withdraw");
            Assert.Contains("dialog: alert \"Alert\": Record withdrawn.", Screen);
            Do("answer ok");
            Assert.Contains($"[0] [Alice Tan] | {Day(-3):dd} | 18:00 - 20:00 | Withdraw | 2 | 0", Screen);
            // The stored code for a withdrawn request is "W", while the list shows the word
            // Withdraw.
            Assert.Equal("W", Store.OtReqs.Single(r => r.EmpNo == "E001" && r.Date == Day(-3)).Status);

            // Switching to the date view asks for confirmation first; the date picker then shows
            // one day, and row numbering starts again at 0.
            Do("tap btnView2", "answer Confirm", $"date dpDate {Day(0):yyyy-MM-dd}");
            Assert.Contains("> ViewOtReq2", Screen);
            Assert.Contains($"[0] [Alice Tan] | {Day(0):dd} | 18:00 - 21:00 | Pending | 3 | 0", Screen);
        }

        [Fact]
        public void SupervisorApprovesOneRequestAndRejectsAnotherAndTheDateListShowsThem()
        {
            SignInBob();
            OpenMenu("TimeSheet", SupApproveOtRequest);
            LastDays(7);
            // The braces list the swipe actions that the supervisor's inbox offers on a row.
            Assert.Contains($"[0] [Alice Tan] | {Day(-3):dd} | 18:00 - 20:00 | Pending | 2 | 0 {{APPROVE, REJECT}}", Screen);
            Assert.Contains($"[1] [Chandra Kumar] | {Day(-2):dd} | 18:00 - 21:00 | Pending | 3 | 0 {{APPROVE, REJECT}}", Screen);
            Assert.Contains($"[2] [Dina Rahman] | {Day(-1):dd}", Screen);

            // After each action the list reloads, so the request that was row 1 moves up to row 0;
            // that is why the reject swipe also targets row 0.
            Do("swipe lvOtReq 0 APPROVE");
            Assert.Contains("dialog: alert \"Alert\": Record approved.", Screen);
            // A reject needs a reason typed before btnAction sends it.
            Do("answer ok", "swipe lvOtReq 0 REJECT", "type txtReason No budget left", "tap btnAction");
            Assert.Contains("dialog: alert \"Alert\": Record rejected.", Screen);
            Do("answer ok");
            Assert.Contains($"[0] [Dina Rahman] | {Day(-1):dd}", Screen);
            // Only E004's request is left, so no second row exists.
            Assert.DoesNotContain("[1]", Screen);

            Do("menu open", $"row lvMenu {SupOtRequest}", $"date dpDate {Day(-3):yyyy-MM-dd}");
            Assert.Contains($"[Alice Tan] | {Day(-3):dd} | 18:00 - 20:00 | Approved", Screen);
            Do($"date dpDate {Day(-2):yyyy-MM-dd}");
            Assert.Contains($"[Chandra Kumar] | {Day(-2):dd} | 18:00 - 21:00 | Rejected", Screen);
            // The date list has no fixed order in this test, so the row number is found by
            // counting the indented list lines up to the one for E003.
            int chandra = Screen.Split('\n').Where(l => l.StartsWith("    [")).ToList().FindIndex(l => l.Contains("[Chandra Kumar]"));
            Do($"row lvOtReq {chandra}");
            Assert.Contains("txtValuesupremark: [No budget left]", Screen);
            OtReqRecord rejected = Store.OtReqs.Single(r => r.EmpNo == "E003" && r.Date == Day(-2));
            // ApprovedBy is also filled on a rejection, with the supervisor who decided.
            Assert.Equal(("R", "No budget left", "E002"), (rejected.Status, rejected.SupRemark, rejected.ApprovedBy));
        }

        [Fact]
        public void ARefreshUnticksTheRowsAndApproveTakesOnlyTheOnesTickedAfter()
        {
            SignInBob();
            OpenMenu("TimeSheet", SupApproveOtRequest);
            LastDays(7);
            // The refresh clears the tick on row 0, so btnApprove sends only row 2, which is
            // E004's request.
            Do("tap imgCheck@0", "refresh lvOtReq", "tap imgCheck@2", "tap btnApprove");
            Assert.Contains("dialog: alert \"Alert\": Record approved.", Screen);
            Do("answer ok");
            Assert.Equal("A", Store.OtReqs.Single(r => r.EmpNo == "E004" && r.Date == Day(-1)).Status);
            // E001's request was ticked before the refresh and stays pending.
            Assert.Equal("P", Store.OtReqs.Single(r => r.EmpNo == "E001" && r.Date == Day(-3)).Status);
        }

        [Fact]
        public void HrDeletesARequestFromHerInboxAndTheDateListShowsItDeleted()
        {
            SignIn("E004", "dina123");
            OpenMenu("TimeSheet", HrApproveOtRequest);
            LastDays(7);
            // HR's inbox adds a DELETE swipe action to the supervisor's two.
            Assert.Contains($"[0] [Bob Lim] | {Day(-2):dd} | 18:00 - 21:00 | Pending | 3 | 0 {{DELETE, APPROVE, REJECT}}", Screen);

            Do("swipe lvOtReq 0 DELETE");
            Assert.Contains("dialog: alert \"Alert\": Record deleted.", Screen);
            Do("answer ok");
            Assert.Contains("(no rows)", Screen);

            Do("menu open", $"row lvMenu {HrOtRequest}", $"date dpDate {Day(-2):yyyy-MM-dd}");
            Assert.Contains($"[Bob Lim] | {Day(-2):dd} | 18:00 - 21:00 | Deleted", Screen);
            // A deleted request keeps its record, with status code "D".
            Assert.Equal("D", Store.OtReqs.Single(r => r.EmpNo == "E002").Status);
        }

        [Fact]
        public void ARequestWithoutAReasonGetsTheAppsPromptAndOneWithoutTimesIsRefused()
        {
            SignIn("E001", "alice123");
            OpenMenu("TimeSheet", EntryOtRequest);
            LastDays(3);
            // The count is taken first, to show that neither refused submit adds a record.
            int before = Store.OtReqs.Count;

            Do("row lvOtReq 3");
            Do("type txtValuetimein 18:00", "type txtValuetimeout 21:00", "tap Submit");
            Assert.Contains("dialog: alert \"Alert\": Remark is required.", Screen);

            // A type command with no text clears txtValuetimeout, which leaves the time out
            // missing.
            Do("answer ok", "type txtValueremark Stock take", "type txtValuetimeout", "tap Submit");
            Assert.Contains("dialog: alert \"Alert\": Time in and time out are required.", Screen);
            Do("answer ok");
            Assert.Contains("> RecordOtReq", Screen);
            // The form stays open after the refusal.
            Assert.Equal(before, Store.OtReqs.Count);
        }

        [Fact]
        public void InHoursDurationModeTheApproversHoursAndMinutesAreTheOnesKept()
        {
            // The token is set in the Store before sign-in. It makes the approval form show hours
            // and minutes fields in place of the time in and out fields.
            Store.OtReqTokens["HoursDuration"] = "1";
            SignIn("E004", "dina123");
            OpenMenu("TimeSheet", HrApproveOtRequest);
            LastDays(7);
            Do("row lvOtReq 0");
            Assert.Contains("\"txtHourreq hrs\": [3]", Screen);
            Assert.DoesNotContain("txtValuetimein", Screen);

            Do("type \"txtHourreq hrs\" 2", "type \"txtMinreq hrs\" 30", "type \"txtMinbreak hrs\" 15", "tap APPROVE");
            Assert.Contains("dialog: alert \"Alert\": Record approved.", Screen);
            OtReqRecord approved = Store.OtReqs.Single(r => r.EmpNo == "E002");
            Assert.Equal(("A", 2.5, 0.25), (approved.Status, approved.ReqHrs, approved.BreakHrs));
        }

        /// <summary>
        /// Day(n) is midnight n days from today, so it equals the stored record dates in the Store
        /// comparisons.
        /// </summary>
        private static DateTime Day(int days) => DateTime.Today.AddDays(days);

        /// <summary>The list's filter set from some days ago to today, as the user sets it.</summary>
        private void LastDays(int days)
        {
            // The range runs from Day(-days) to today inclusive; for example, LastDays(7) spans
            // eight dates.
            Do("tap btnFilter", $"date dpFromDate {Day(-days):yyyy-MM-dd}", $"date dpToDate {Day(0):yyyy-MM-dd}", "tap btnSearch");
        }
    }
}
