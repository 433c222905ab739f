/*
 * Drives the leave module. It covers viewing with filters, withdrawing and cancelling, and
 * applying with half days and attachments. It also covers approving and rejecting as the
 * supervisor, the calendar and the entitlement summary. All dates come from Day's day numbers in
 * the current month, because the seeded leave lives there. New applications go on the Monday found
 * in days 15 to 21. Results are checked on Screen and in Store.Leaves, where Leave finds a record
 * by its seeded Id.
 */
using Lorrerex.Solution.Leave.Api.Items;
using Stubs.Server;
using Xamarin.Forms;
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    /// <summary>
    /// Leave: E001 Alice applies, her supervisor E002 Bob (two-factor sign-in) approves. Seed in
    /// stubs/Server/Seed/leave.json, all in this month: Alice's withdrawn AL (day 1), approved AL
    /// (days 2-3), rejected MC (day 5) and pending AL #2 (day 9, day 10 half); Chandra's approved
    /// MC (days 8-14), cancelled AL (day 4) and pending AL #6 (day 22). Alice's AL: 2 B/F + 14.
    /// </summary>
    public class LeaveTests : AppTest
    {
        /// <summary>
        /// Leave menu positions passed to OpenMenu.
        /// </summary>
        private const int ViewLeave = 0, ApplyLeave = 1, Entitlement = 2, Calendar = 3, ApproveLeave = 4;

        [Fact]
        public void ViewFiltersWithdrawsCancelsAndOpensTheRecord()
        {
            SignIn("E001", "alice123");
            OpenMenu("Leave", ViewLeave);
            // All four seeded leaves of E001 count in the default view.
            Assert.Contains("valCount: \"4\"", Screen);

            // Annual Leave from day 2 to day 9 keeps only the approved and the pending AL. Each
            // row lists the actions its status allows.
            Do("tap ibtnFilter", "pick ddlLeave Annual Leave", Inv($"date dpFrom {Day(2):yyyy-MM-dd}"), Inv($"date dpTo {Day(9):yyyy-MM-dd}"), "tap btnSearch");
            Assert.Contains("Annual Leave | Approved | Family trip | 2 Day(s) {CANCEL}", Screen);
            Assert.Contains("Annual Leave | Pending | Wedding dinner | REF-02 | 1.5 Day(s) {RESUBMIT, WITHDRAW}", Screen);
            Assert.Contains("valCount: \"2\"", Screen);

            // The pending leave offers WITHDRAW. Once it is withdrawn, the Pending filter finds
            // nothing.
            Do("tap btnStatus", "answer Pending", "swipe lvLeave 0 WITHDRAW");
            Assert.Contains("alert \"Alert\": Record withdrawn.", Screen);
            Do("answer ok");
            Assert.Contains("No record found. (Pending)", Screen);

            // Cancelling an approved leave needs a reason, typed into txtReason before btnAction
            // sends it.
            Do("tap btnStatus", "answer Approved", "swipe lvLeave 0 CANCEL", "type txtReason Trip postponed", "tap btnAction");
            Assert.Contains("alert \"Alert\": 1 leave(s) cancelled.", Screen);
            Do("answer ok", "tap btnStatus", "answer All");
            Assert.Contains("Annual Leave | Cancelled | Family trip", Screen);
            Assert.Contains("Annual Leave | Withdrawn | Wedding dinner", Screen);
            // Ids follow the seed: 2 is the pending AL and 1 the approved one.
            Assert.Equal("W", Leave(2).Status);
            Assert.Equal("C", Leave(1).Status);

            // Row 0 under All is the cancelled trip, whose record lists one day each for days 2
            // and 3.
            Do("row lvLeave 0");
            Assert.Contains("Record \"Details\"", Screen);
            Assert.Contains(Inv($"{Day(2):dd/MM/yyyy ddd} | 1"), Screen);
            Assert.Contains(Inv($"{Day(3):dd/MM/yyyy ddd} | 1"), Screen);
        }

        [Fact]
        public void ApplyWithHalfADayAndAnAttachmentShowsPendingInView()
        {
            string file = Path.Combine(DataFolder, "ticket.pdf");
            File.WriteAllText(file, "flight ticket");
            // Monday and Tuesday of days 15 to 21 make two working days with no seeded leave of
            // E001.
            DateTime monday = Monday();
            SignIn("E001", "alice123");
            OpenMenu("Leave", ApplyLeave);

            Do("pick ddlLeave Annual Leave");
            Assert.Contains("lblBalance: \"14\"", Screen);
            Assert.Contains("valApprover: \"Bob Lim\"", Screen);
            Dates(monday, monday.AddDays(1));
            Assert.Contains("lblUnit: \"2\"", Screen);
            // Setting the first day's unit to 0.5 marks it AM. Going back up recounts the total
            // from 2 to 1.5.
            Do("tap btnDetails", "pick pUnit@0 0.5");
            Assert.Contains("<0.5> | <AM>", Screen);
            Do("up");
            Assert.Contains("lblUnit: \"1.5\"", Screen);

            // The written ticket is picked, then uploading and confirming each raise a dialog
            // answered ok. The shown name ends with _ticket.pdf after a prefix the server adds.
            Do("type txtReason Family visit", $"file {file}", "tap btnAttachment", "tap Upload Attachment", "answer ok", "tap Confirm", "answer ok");
            Assert.Contains("_ticket.pdf\"", Screen);
            Do("tap btnSubmit");
            Assert.Contains("btnOK: (OK)", Screen);
            Do("tap btnOK");
            Assert.Contains("View \"View Leave\"", Screen);
            Assert.Contains(Inv($"{monday:dd MMM} - {monday.AddDays(1):dd MMM} | Mon | Annual Leave | Pending | Family visit | 1.5 Day(s)"), Screen);

            // The new leave is taken as the last in Store. It holds E001, AL, pending, 1.5 units,
            // AM on its first day and the uploaded file.
            LeaveRecord kept = Store.Leaves.Last();
            Assert.Equal(("E001", "AL", "P", 1.5), (kept.EmpNo, kept.Code, kept.Status, kept.Units));
            Assert.Equal("AM", kept.Days[0].AmPm);
            Assert.EndsWith("_ticket.pdf", kept.Attachment);
        }

        [Fact]
        public void ApproveTickedRowsRejectFromTheRecordAndCheckOverlaps()
        {
            SignInBob();
            OpenMenu("Leave", ApproveLeave);
            // Both pending leaves for E002 show: E001's over days 9 and 10, and the other
            // employee's on day 22.
            Assert.Contains(Inv($"Alice Tan | {Day(9):dd MMM} - {Day(10):dd MMM}"), Screen);
            Assert.Contains(Inv($"Chandra Kumar | {Day(22):dd MMM}"), Screen);

            // CHECK on row 0 lists other employees' leave on the same days. Here that is the
            // approved MC of days 8 to 14, shown on days 9 and 10.
            Do("swipe lvLeave 0 CHECK");
            Assert.Contains(Inv($"Chandra Kumar | Medical Leave | 1 | {Day(9):dd/MM/yyyy ddd}"), Screen);
            Assert.Contains(Inv($"Chandra Kumar | Medical Leave | 1 | {Day(10):dd/MM/yyyy ddd}"), Screen);
            // A tick cut by a reload is dropped: only the leave ticked since is approved.
            Do("tap btnClose", "tap imgCheck@1", "refresh lvLeave", "tap imgCheck@0", "tap btnApprove");
            Assert.Contains("alert \"Alert\": Record approved.", Screen);
            // Leave 6 stayed pending, since the tick on row 1 was lost to the refresh.
            Assert.Equal("P", Leave(6).Status);
            Do("answer ok");
            // Once E001's leave is approved only the leave on day 22 remains.
            Assert.DoesNotContain("Alice Tan", Screen);

            // Rejecting from the record also takes a reason, which is stored as SupRemark.
            Do("row lvLeave 0", "tap btnReject", "type txtReason Year end closing", "tap btnAction");
            Assert.Contains("alert \"Alert\": 1 leave(s) rejected.", Screen);
            Do("answer ok");
            Assert.Contains("(no rows)", Screen);
            // The approval stores the approver's name with the leave.
            Assert.Equal(("A", "Bob Lim"), (Leave(2).Status, Leave(2).Approver));
            Assert.Equal(("R", "Year end closing"), (Leave(6).Status, Leave(6).SupRemark));

            Do("tab Logout", "tap btnSignOut", "answer Confirm");
            SignIn("E001", "alice123");
            OpenMenu("Leave", ViewLeave);
            Assert.Contains("Annual Leave | Approved | Wedding dinner", Screen);
        }

        [Fact]
        public void CalendarFiltersByPeriodTypeAndStatusAndColoursWeekends()
        {
            SignIn("E001", "alice123");
            OpenMenu("Leave", Calendar);
            // The default month shows day 8 with the MC, and E001's half day as 0.5 PM.
            Assert.Contains(Inv($"# {Day(8):dd/MM/yyyy} | {Day(8):ddd}"), Screen);
            Assert.Contains("Chandra Kumar | Medical Leave | 1", Screen);
            Assert.Contains("Alice Tan | Annual Leave | 0.5 PM", Screen);
            // Weekend headers are painted #f5ca64 and every other day #97d9f7, as read from the
            // list's group headers.
            var colours = HeaderColours();
            Assert.Equal(Color.FromHex("#f5ca64"), colours.Single(c => c.day == "Sat").colour);
            Assert.Equal(Color.FromHex("#f5ca64"), colours.Single(c => c.day == "Sun").colour);
            Assert.All(colours.Where(c => c.day != "Sat" && c.day != "Sun"), c => Assert.Equal(Color.FromHex("#97d9f7"), c.colour));

            // Cancelled Annual Leave leaves only the other employee's cancelled AL of day 4.
            Do("tap btnFilter", "pick ddlLeave Annual Leave", "pick ddlStatus Cancelled", "tap btnSearch");
            Assert.Contains(Inv($"# {Day(4):dd/MM/yyyy}"), Screen);
            Assert.Contains("Chandra Kumar | Annual Leave | 1", Screen);
            Assert.DoesNotContain("Alice Tan", Screen);

            // All seeded leave sits in this month, so the previous month's calendar is empty.
            DateTime last = Day(1).AddMonths(-1);
            Do(Inv($"pick ddlYear {last:yyyy}"), Inv($"pick ddlMonth {last:MM}"));
            Assert.Contains("(no rows)", Screen);
        }

        [Fact]
        public void EntitlementCountsTheDaysOfAnApprovedLeave()
        {
            SignIn("E001", "alice123");
            OpenMenu("Leave", Entitlement);
            // Values come before their labels. Annual: 16 total, made of 2 brought forward and 14
            // entitlement, with 2 taken and 14 left.
            Assert.Contains("Annual Leave | Day(s) | 16 | Total | 2 | BF | 14 | Ent | 2 | Tkn | 14 | Bal", Screen);
            Assert.Contains("Medical Leave | Calendar | 14 | Total | 0 | BF | 14 | Ent | 0 | Tkn | 14 | Bal", Screen);

            Do("tab Logout", "tap btnSignOut", "answer Confirm");
            SignInBob();
            OpenMenu("Leave", ApproveLeave);
            // Row 0 is E001's pending AL of 1.5 days. Approving it moves taken from 2 to 3.5 and
            // the balance from 14 to 12.5.
            Do("swipe lvLeave 0 APPROVE", "answer ok");
            Do("tab Logout", "tap btnSignOut", "answer Confirm");
            SignIn("E001", "alice123");
            OpenMenu("Leave", Entitlement);
            Assert.Contains("Annual Leave | Day(s) | 16 | Total | 2 | BF | 14 | Ent | 3.5 | Tkn | 12.5 | Bal", Screen);
        }

        [Fact]
        public void ApplyWithNoApproverPickedShowsTheAppsPromptAndThePickedApproverGetsTheLeave()
        {
            SignInBob();
            OpenMenu("Leave", ApplyLeave);
            // Submitting before a leave type is picked fails in the app; its alert leaves the page usable.
            Do("tap btnSubmit", "answer ok");
            Assert.DoesNotContain("(loading)", Screen);
            Do("pick ddlLeave Annual Leave");
            Dates(Monday(), Monday());
            Do("type txtReason Rest", "tap btnSubmit");
            // With type, date and reason set, the missing approver 1 is what is prompted, and
            // nothing is saved for E002.
            Assert.Contains("alert \"Alert\": Please select approver 1.", Screen);
            Assert.DoesNotContain(Store.Leaves, l => l.EmpNo == "E002");

            // Once E004 is picked as approver 1, the leave saves as pending with that approver.
            Do("answer ok", "pick pAppr1 Dina Rahman", "tap btnSubmit", "tap btnOK");
            Assert.Contains("Annual Leave | Pending | Rest | 1 Day(s)", Screen);
            Assert.Equal(("P", "Dina Rahman"), (Store.Leaves.Last().Status, Store.Leaves.Last().Approver));
        }

        [Fact]
        public void ApplyCountsWorkingOrCalendarDaysByTypeAndShowsTheServersRefusals()
        {
            // Two days before a Monday is a Saturday. Saturday to Monday counts one working day
            // for Annual Leave.
            DateTime saturday = Monday().AddDays(-2);
            SignIn("E001", "alice123");
            OpenMenu("Leave", ApplyLeave);
            Do("pick ddlLeave Annual Leave");
            Dates(saturday, saturday.AddDays(2));
            Assert.Contains("lblUnit: \"1\"", Screen);
            // Opening the start date's picker and keeping its day leaves the end date be.
            Do(Inv($"date dpStartDate {saturday:yyyy-MM-dd}"));
            Assert.Contains(Inv($"dpEndDate: date {saturday.AddDays(2):yyyy-MM-dd}"), Screen);
            Assert.Contains("lblUnit: \"1\"", Screen);

            // Saturday alone counts 0 working days, and the submit is refused.
            Dates(saturday, saturday);
            Do("tap btnSubmit");
            Assert.Contains("lblUnit: \"0\"", Screen);
            Assert.Contains("alert \"Alert\": 0 day(s) leave can not be submitted.", Screen);
            // Medical Leave counts calendar days, so the same Saturday counts 1. That submit is
            // then refused for a missing supporting document.
            Do("answer ok", "pick ddlLeave Medical Leave", "type txtReason Flu", "tap btnSubmit");
            Assert.Contains("lblUnit: \"1\"", Screen);
            Assert.Contains("alert \"Alert\": Please attach the supporting document for leave application.", Screen);
            // Seven seeded leaves remain, so neither refused submit saved anything.
            Assert.Equal(7, Store.Leaves.Count);
        }

        [Fact]
        public void DashboardOpensTheEmployeesPendingLeave()
        {
            SignIn("E001", "alice123");
            Do("tab Dashboard");
            // Only list rows start with a bracket, so the index among them is the dashboard row to
            // tap.
            int row = Screen.Split('\n').Where(l => l.TrimStart().StartsWith("[")).ToList()
                .FindIndex(l => l.Contains("1 leave(s) pending approval | emp"));
            // The screen text is passed as the failure message, to show what the dashboard held.
            Assert.True(row >= 0, Screen);
            Do($"row lvDashboard {row}");
            Assert.Contains("View \"View Leave\"", Screen);
            Assert.Contains("Annual Leave | Pending | Wedding dinner", Screen);
            // The dashboard opens View Leave showing only pending leave, so the approved one is
            // absent.
            Assert.DoesNotContain("Approved", Screen);
        }

        // ---- helpers ----

        private LeaveRecord Leave(int id) => Store.Leaves.Single(l => l.Id == id);

        /// <summary>
        /// Dates as the server writes them, whatever the machine's culture.
        /// </summary>
        private static string Inv(FormattableString text) => FormattableString.Invariant(text);

        /// <summary>
        /// A day of this month, as the seed counts them.
        /// </summary>
        private static DateTime Day(int day) => new DateTime(DateTime.Today.Year, DateTime.Today.Month, day);

        /// <summary>
        /// The Monday of days 15 to 21 of this month, clear of the seed's leave of Alice.
        /// </summary>
        private static DateTime Monday() => Enumerable.Range(15, 7).Select(Day).First(d => d.DayOfWeek == DayOfWeek.Monday);

        private void Dates(DateTime start, DateTime end)
        {
            Do(Inv($"date dpStartDate {start:yyyy-MM-dd}"), Inv($"date dpEndDate {end:yyyy-MM-dd}"));
        }

        /// <summary>
        /// The calendar's day headers: the week day and the colour the header is painted in.
        /// </summary>
        private List<(string day, Color colour)> HeaderColours()
        {
            // The list is found first, but its templated items and headers are read inside OnUi.
            var list = Phone.Find<ListView>("lvLeave");
            return Phone.OnUi(() =>
            {
                var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                return Enumerable.Range(0, items.Count).Select(g =>
                {
                    // Each group header is a ViewCell bound to a LeaveDetailsGroupItem. Its
                    // SubTitle is the weekday compared against Sat and Sun.
                    var header = (ViewCell)items.GetGroup(g).HeaderContent;
                    return (((LeaveDetailsGroupItem)header.BindingContext).SubTitle, header.View.BackgroundColor);
                }).ToList();
            });
        }
    }
}
