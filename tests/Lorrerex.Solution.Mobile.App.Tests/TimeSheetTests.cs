/*
 * Covers clocking in and out, the employee's own timesheet list and record form, and supervisor
 * approval, all through scripted Do commands. Results are checked against the Screen text and the
 * stub Store: Journals, TimeSheets, TimeSheetFiles and the token tables. Device state such as the
 * wifi SSID, the GPS position, photos and picked files is fed as commands before the screen that
 * reads it is opened or used. Several tests stop the server at the end to check the app's
 * "Connection refused" alert. Picture writes the image files that the photo and file commands
 * read, so it must run before them.
 */
using System.Net.Http;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Xamarin.Forms;
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    /// <summary>
    /// TimeSheet (menus Clock In/Out, TimeSheet; supervisor: Approve TimeSheet, TimeSheet by date).
    /// Offices: LRX-HQ (HQ, 1 Raffles Place) and LRX-JURONG. E001 Alice (DAY shift 09:00–18:00)
    /// asks for a temperature on In and has no camera; E004 Dina picks a job and takes a photo.
    /// Seeded timesheets of E001: today in 08:45 with no out, yesterday 08:58–18:00, two days ago
    /// 09:20–18:00 (pending), three days ago rejected, four days ago 08:55–19:30 approved; E003 and
    /// E004 have pending days too, all under E002 Bob.
    /// </summary>
    public class TimeSheetTests : AppTest
    {
        /// <summary>
        /// These are row numbers in the TimeSheet menu; OpenMenu and the "row lvMenu" command both
        /// use them.
        /// </summary>
        private const int ClockInOut = 0, TimeSheet = 1, ApproveTimeSheet = 5, TimeSheetByDate = 6;

        [Fact]
        public void ClockInOnTheOfficeWifiShowsTheScanInTodaysJournal()
        {
            SignIn("E001", "alice123");
            // The SSID and GPS position are set before the menu opens, so the clock screen reads
            // them when it loads.
            Do("ssid LRX-HQ", "gps 1.2841 103.8515");
            OpenMenu("TimeSheet", ClockInOut);
            Assert.Contains("lblLocation: \"Lorrerex HQ, 1 Raffles Place\"", Screen);
            Assert.Contains("ddlInOut: <In> of In | Out | Lunch Out | Lunch In", Screen);

            // E001's tokens require a temperature on In, which is entered through two pickers.
            Do("pick ddlEmpTemp1 36", "pick ddlEmpTemp2 8", "tap btnSubmit");
            Assert.Contains("dialog: alert \"Success\": Record submitted.", Screen);
            Do("answer ok");

            // The newest journal entry is the scan just submitted.
            JournalItem scan = Store.Journals.Last();
            Assert.Equal(("E001", "In", "LRX-HQ", "Lorrerex HQ, 1 Raffles Place"), (scan.EmpNo, scan.InOut, scan.WifiId, scan.Location));
            Assert.Contains("> ViewJournal2", Screen);
            Assert.Contains($"lblCurrentDate: \"{DateTime.Today:dd/MM/yyyy}\"", Screen);
            Assert.Contains("[0] Alice Tan | ", Screen);
            Assert.Contains($"In:{scan.DateTime:HH:mm}", Screen);
            // The journal shows both the new In and the seeded 08:45 In for today.
            Assert.Contains("In:08:45", Screen);

            // The test goes back to the clock screen and stops the server, so the next submit
            // fails at the connection.
            Do("up");
            StopServer();
            Do("tap btnSubmit");
            Assert.Contains("dialog: alert \"Alert\": Connection refused", Screen);
        }

        [Fact]
        public void ClockInWithTheCameraUploadsThePhotoAndTheJournalShowsIt()
        {
            SignIn("E004", "dina123");
            // With no SSID set, the location label falls back to the raw coordinates.
            Do("gps 1.3079 103.707");
            OpenMenu("TimeSheet", ClockInOut);
            Assert.Contains("lblLocation: \"1.3079, 103.707\"", Screen);
            Do("pick ddlJobNo J200 Plant Works");
            // Picking a job fills the sub-category picker.
            Assert.Contains("ddlSubCategory: <Please Select> of Please Select | Inspection | Maintenance", Screen);
            Do("pick ddlSubCategory Inspection", "tap btnSubmit");
            Assert.Contains("ScanCamera", Screen);
            Assert.Contains("lblJobNo: \"J200\"", Screen);
            // The camera screen shows the sub-category's code, not its name.
            Assert.Contains("lblSubCategory: \"INS\"", Screen);

            byte[] picture = Picture();
            File.WriteAllBytes(Path.Combine(DataFolder, "blurred.png"), picture.Concat(new byte[] { 0 }).ToArray());
            Do($"photo {Path.Combine(DataFolder, "blurred.png")}", "tap btnTakePhoto");
            Do($"photo {Path.Combine(DataFolder, "selfie.png")}", "tap btnTakePhoto", "tap btnSubmit");
            Assert.Contains("dialog: alert \"Success\": Record submitted.", Screen);
            Do("answer ok");
            JournalItem scan = Store.Journals.Last();
            Assert.Equal(("E004", "In", "J200"), (scan.EmpNo, scan.InOut, scan.JobNo));
            Assert.NotNull(scan.ImageId);
            Assert.Contains("[0] Dina Rahman | ", Screen);
            Assert.Contains($"In:{scan.DateTime:HH:mm}", Screen);

            Do("row lvJournal 0");
            Assert.Contains("> ViewJournal\n", Screen);
            Assert.Contains("lblEmpName: \"Dina Rahman\"", Screen);
            Assert.Contains($"] {scan.DateTime:HH:mm} | In", Screen);
            // A seeded 08:40 In for E004 appears in the same list.
            Assert.Contains("] 08:40 | In", Screen);

            // The journal lists entries newest first, so the scan's image button number equals the
            // count of E004 entries later than it.
            int newestFirst = Store.Journals.Count(j => j.EmpNo == "E004" && j.DateTime > scan.DateTime);
            Do($"tap next.png@{newestFirst}");
            Assert.Contains("ViewJournalImage", Screen);
            Image photo = Phone.Find<Image>("imgPhoto");
            // The image source is read on the UI thread, and its URL is then fetched to compare
            // the stored bytes with the picture.
            string url = Phone.OnUi(() => ((UriImageSource)photo.Source).Uri.ToString());
            Assert.Equal(picture, new HttpClient().GetByteArrayAsync(url).Result);
        }

        [Fact]
        public void TimeSheetListFiltersByDateStatusAndPendingAndSwitchesToDateMode()
        {
            SignIn("E001", "alice123");
            OpenMenu("TimeSheet", TimeSheet);
            Assert.Contains("View \"TimeSheet (Emp)\"", Screen);
            Assert.Contains($"# {DateTime.Today:MMMM yyyy}", Screen);
            Assert.Contains($"[0] Alice Tan | {DateTime.Today:dd} | {DateTime.Today:ddd} | 08:45 - --:-- | Pending", Screen);
            // The employee view has no tick-all box and no swipe actions.
            Assert.DoesNotContain("imgCheckAll", Screen);
            Assert.DoesNotContain("{APPROVE", Screen);

            LastWeek();
            // The last week holds the five seeded days, and three of them are pending.
            Assert.Contains("valCount: \"5\"", Screen);
            Assert.Contains("valPendingCount: \"3\"", Screen);
            // 8.67 is the 8 h 40 min from 09:20 to 18:00, and -0.33 matches the 20 minutes missed
            // after the 09:00 shift start.
            Assert.Contains("| 09:20 - 18:00 | Pending | 8.67 | -0.33", Screen);

            Do("tap filter2.png");
            Assert.Contains("dialog: actions \"Filter by Status\"", Screen);
            Do("answer Approved");
            Assert.Contains("[0] Alice Tan | ", Screen);
            Assert.Contains("| 08:55 - 19:30 | Approved | 9 | +1.5", Screen);
            Assert.DoesNotContain("[1] ", Screen);

            // task2.png keeps only pending rows, which brings the count back to the three pending
            // days.
            Do("tap task2.png");
            Assert.Contains("valCount: \"3\"", Screen);
            Assert.DoesNotContain("Approved", Screen);
            Assert.DoesNotContain("Rejected", Screen);

            Do("tap btnView2", "answer Confirm");
            Assert.Contains("View2 \"TimeSheet (Date)\"", Screen);
            Assert.Contains("[0] Alice Tan | ", Screen);
            Assert.Contains("| 08:45 - --:-- | Pending", Screen);
            // Picking yesterday shows that one day, with E001's row alone.
            Do($"date dpDate {DateTime.Today.AddDays(-1):yyyy-MM-dd}");
            Assert.Contains("| 08:58 - 18:00 | Pending | 9", Screen);
            Assert.DoesNotContain("[1] ", Screen);

            Do("tap btnView", "answer Confirm");
            Assert.Contains("View \"TimeSheet (Emp)\"", Screen);
            LastWeek();
            // Rows are newest first, so row 4 is the approved day from four days ago. It opens
            // read-only: no Save button and no editable fields.
            Do("row lvTimeSheet 4");
            Assert.Contains("> Record", Screen);
            Assert.DoesNotContain("Save: (Save)", Screen);
            Assert.DoesNotContain("txtValue", Screen);
        }

        [Fact]
        public void AdjustingTimesAndAttachingAFileInRecordChangesTheTimesheet()
        {
            SignIn("E001", "alice123");
            OpenMenu("TimeSheet", TimeSheet);
            Do("row lvTimeSheet 0");
            Assert.Contains("NavigationPage > Record", Screen);
            Assert.Contains("lblValuestatus: \"Pending\"", Screen);
            Assert.Contains("txtValuetimein: [08:45]", Screen);
            Assert.Contains("txtValuetimeout: []", Screen);

            // "1830" typed into the masked field becomes 18:30.
            Do("type txtValuetimeout 1830", "type txtValueempremark Forgot to clock out");
            Picture();
            // The attachment goes through a dialog chain: pick the file, open the upload panel,
            // start the upload, dismiss the prompt, and confirm.
            Do($"file {Path.Combine(DataFolder, "mc.png")}", "tap UPLOAD", "tap Upload Attachment", "answer ok", "tap Confirm");
            Assert.Contains("dialog: alert \"Success\": Attachment has been uploaded.", Screen);
            Do("answer ok", "tap Save");
            Assert.Contains("dialog: alert \"Alert\": Record saved.", Screen);
            Do("answer ok");

            Assert.Contains("View \"TimeSheet (Emp)\"", Screen);
            Assert.Contains("[0] Alice Tan | ", Screen);
            // 08:45 to 18:30 is shown as 9 normal hours and +0.5, and is stored as HourText "NM(9)
            // OT(0.5)".
            Assert.Contains("| 08:45 - 18:30 | Pending | 9 | +0.5", Screen);
            TimeSheetItem row = Store.TimeSheets.Single(t => t.EmpNo == "E001" && t.Date == DateTime.Today);
            Assert.Equal((new TimeSpan(18, 30, 0), "Forgot to clock out", "NM(9) OT(0.5)"), (row.TimeOut.Value, row.EmpRemark, row.HourText));
            // The saved attachment is keyed by the timesheet's Id, and its stored name ends with
            // the picked file's name.
            Assert.EndsWith("_mc.png", Store.TimeSheetFiles[row.Id.Value]);

            // Setting the FilePick token to "1" makes UPLOAD offer "Take Photo". The server is
            // stopped before the photo is sent.
            Store.TimeSheetTokens["Default"]["FilePick"] = "1";
            Do("row lvTimeSheet 1", "tap UPLOAD");
            StopServer();
            Do($"photo {Path.Combine(DataFolder, "mc.png")}", "tap \"Take Photo\"");
            Assert.Contains("dialog: alert \"Alert\": Connection refused", Screen);
        }

        [Fact]
        public void SupervisorTicksApprovesRejectsWithAReasonAndSwipes()
        {
            SignInBob();
            OpenMenu("TimeSheet", ApproveTimeSheet);
            Assert.Contains("View \"Approve TimeSheet\"", Screen);
            Assert.Contains("[0] Alice Tan | ", Screen);
            // The supervisor list shows no btnApprove until a row is ticked.
            Assert.Contains("| 08:45 - --:-- | Pending {APPROVE, REJECT}", Screen);
            Assert.Contains("[1] Chandra Kumar | ", Screen);
            Assert.DoesNotContain("btnApprove", Screen);

            // Row 2 is E004's day. The reject confirmation counts the records it rejected.
            Do("swipe lvTimeSheet 2 REJECT", "type txtReason Out time missing", "tap btnAction");
            Assert.Contains("dialog: alert \"Alert\": 1 record(s) rejected.", Screen);
            Do("answer ok", "swipe lvTimeSheet 1 APPROVE");
            Assert.Contains("dialog: alert \"Alert\": Record approved.", Screen);
            Do("answer ok");
            // Decided rows leave the approval list.
            Assert.DoesNotContain("Chandra Kumar | " + DateTime.Today.ToString("dd"), Screen);
            Assert.DoesNotContain("Dina Rahman | " + DateTime.Today.ToString("dd"), Screen);

            Do("tap imgCheck@0");
            Assert.Contains("btnApprove: (APPROVE)", Screen);
            Do("tap btnApprove");
            Assert.Contains("dialog: alert \"Alert\": Record approved.", Screen);
            Do("answer ok");
            Assert.DoesNotContain("Alice Tan | " + DateTime.Today.ToString("dd"), Screen);
            Assert.DoesNotContain("btnApprove", Screen);

            // Today's timesheets are keyed by EmpNo, which expects exactly one row per employee
            // for today.
            var today = Store.TimeSheets.Where(t => t.Date == DateTime.Today).ToDictionary(t => t.EmpNo);
            Assert.Equal("Approved", today["E001"].Status);
            Assert.Equal("Approved", today["E003"].Status);
            Assert.Equal(("Rejected", "Out time missing"), (today["E004"].Status, today["E004"].SupRemark));

            Do("menu open", $"row lvMenu {TimeSheetByDate}");
            Assert.Contains("View2 \"TimeSheet (Date)\"", Screen);
            // The date view offers the opposite action to a row's current status.
            Assert.Contains("| 08:45 - --:-- | Approved {Reject}", Screen);
            Assert.Contains("| 08:40 - --:-- | Rejected {Approve}", Screen);

            Do("tab Logout", "tap btnSignOut", "answer Confirm");
            SignIn("E001", "alice123");
            OpenMenu("TimeSheet", TimeSheet);
            Assert.Contains("| 08:45 - --:-- | Approved", Screen);
        }

        [Fact]
        public void ApprovingInTheDetailsUnticksTheListSoApproveTakesOnlyTheRowsTickedAfter()
        {
            SignInBob();
            OpenMenu("TimeSheet", ApproveTimeSheet);
            // Approving from row 1's details also clears the tick on row 0. Row 1 then holds E004,
            // so btnApprove sends only that row.
            Do("tap imgCheck@0", "row lvTimeSheet 1", "tap APPROVE");
            Assert.Contains("dialog: alert \"Alert\": Record approved.", Screen);
            Do("answer ok", "tap imgCheck@1", "tap btnApprove", "answer ok");

            var today = Store.TimeSheets.Where(t => t.Date == DateTime.Today).ToDictionary(t => t.EmpNo);
            // E001 stays pending because its tick was cleared.
            Assert.Equal(("Pending", "Approved", "Approved"), (today["E001"].Status, today["E003"].Status, today["E004"].Status));
        }

        [Fact]
        public void AWifiThatIsNotTheOfficesLetsNoScanThrough()
        {
            SignIn("E001", "alice123");
            // An SSID that is not an office's gives "No Location" and hides the submit button,
            // even with a GPS position set.
            Do("ssid CoffeeShop", "gps 1.2841 103.8515");
            OpenMenu("TimeSheet", ClockInOut);
            Assert.Contains("lblLocation: \"No Location\"", Screen);
            Assert.DoesNotContain("btnSubmit", Screen);

            // A bare "ssid" clears the wifi. The add button in the timesheet list then opens the
            // scan screen located by GPS.
            Do("ssid", "menu open", $"row lvMenu {TimeSheet}", "tap btnAdd");
            Assert.Contains("> Scan", Screen);
            Assert.Contains("lblLocation: \"1.2841, 103.8515\"", Screen);
            Assert.Contains("btnSubmit: (SUBMIT)", Screen);
        }

        [Fact]
        public void ClockInAsksForWhatItsTokensRequire()
        {
            // The count is taken first, so only the one accepted scan is added to it.
            int scans = Store.Journals.Count;
            SignIn("E001", "alice123");
            Do("gps 1.2841 103.8515");
            OpenMenu("TimeSheet", ClockInOut);
            Do("tap btnSubmit");
            Assert.Contains("dialog: alert \"Error\": Please input temperature.", Screen);
            // Lunch Out needs no temperature, and its stored InOut code is "L_Out".
            Do("answer ok", "pick ddlInOut Lunch Out");
            Assert.DoesNotContain("ddlEmpTemp1", Screen);
            Do("tap btnSubmit");
            Assert.Contains("dialog: alert \"Success\": Record submitted.", Screen);
            Assert.Equal(("E001", "L_Out"), (Store.Journals.Last().EmpNo, Store.Journals.Last().InOut));
            scans++;

            Do("answer ok", "tab Logout", "tap btnSignOut", "answer Confirm");
            SignIn("E004", "dina123");
            OpenMenu("TimeSheet", ClockInOut);
            Do("tap btnSubmit");
            Assert.Contains("dialog: alert \"Error\": Please select Job No.", Screen);
            // Out hides the job picker, and the refused submit adds nothing.
            Do("answer ok", "pick ddlInOut Out");
            Assert.DoesNotContain("ddlJobNo", Screen);
            Assert.Equal(scans, Store.Journals.Count);

            // Picking a job asks the server for sub-categories, so with the server stopped the
            // pick itself raises the alert.
            StopServer();
            Do("pick ddlInOut In", "pick ddlJobNo J200 Plant Works");
            Assert.Contains("dialog: alert \"Alert\": Connection refused", Screen);
        }

        [Fact]
        public void RecordMasksTheTimesAndRequiresTheRemark()
        {
            SignIn("E001", "alice123");
            OpenMenu("TimeSheet", TimeSheet);
            LastWeek();
            Do("row lvTimeSheet 2");
            Assert.Contains("Save: (Save)", Screen);
            // The mask turns "0915" into 09:15 and leaves the field blank for 25 or 1760.
            Do("type txtValuetimein 0915");
            Assert.Contains("txtValuetimein: [09:15]", Screen);
            Do("type txtValuetimeout 25");
            Assert.Contains("txtValuetimeout: []", Screen);
            Do("type txtValuetimeout 1760");
            Assert.Contains("txtValuetimeout: []", Screen);

            Do("tap Save");
            Assert.Contains("dialog: alert \"Alert\": Remark is required.", Screen);
            Do("answer ok");
            // The save was refused, so the stored time in is still the seeded 09:20.
            Assert.Equal(new TimeSpan(9, 20, 0), Store.TimeSheets.Single(t => t.EmpNo == "E001" && t.Date == DateTime.Today.AddDays(-2)).TimeIn);
        }

        [Fact]
        public void TheDateFilterRefusesAnInvertedOrOverlongRange()
        {
            SignIn("E001", "alice123");
            OpenMenu("TimeSheet", TimeSheet);
            // A from date after the to date is refused.
            Do("tap btnFilter", $"date dpFromDate {DateTime.Today:yyyy-MM-dd}", $"date dpToDate {DateTime.Today.AddDays(-1):yyyy-MM-dd}", "tap btnSearch");
            Assert.Contains("dialog: alert \"Alert\": Invalid Date range.", Screen);
            // A range of exactly one year is refused; one day shorter is accepted.
            Do("answer ok", $"date dpFromDate {DateTime.Today.AddYears(-1):yyyy-MM-dd}", $"date dpToDate {DateTime.Today:yyyy-MM-dd}", "tap btnSearch");
            Assert.Contains("dialog: alert \"Alert\": Date range must within a year.", Screen);
            Do("answer ok", $"date dpFromDate {DateTime.Today.AddYears(-1).AddDays(1):yyyy-MM-dd}", "tap btnSearch");
            Assert.DoesNotContain("dialog:", Screen);
            // Only the five seeded days fall in the accepted range.
            Assert.Contains("valCount: \"5\"", Screen);
        }

        /// <summary>The list's filter set to the last seven days, as the user sets it.</summary>
        private void LastWeek()
        {
            // The range runs from seven days ago to today inclusive.
            Do("tap btnFilter", $"date dpFromDate {DateTime.Today.AddDays(-7):yyyy-MM-dd}", $"date dpToDate {DateTime.Today:yyyy-MM-dd}", "tap btnSearch");
        }

        /// <summary>A small PNG in the data folder, as selfie.png and mc.png; its bytes.</summary>
        private byte[] Picture()
        {
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");
            // The same bytes are written under both names, and the caller keeps the returned array
            // for byte comparisons.
            File.WriteAllBytes(Path.Combine(DataFolder, "selfie.png"), png);
            File.WriteAllBytes(Path.Combine(DataFolder, "mc.png"), png);
            return png;
        }
    }
}
