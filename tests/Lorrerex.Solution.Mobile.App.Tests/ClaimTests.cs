/*
 * Drives the claim module through the app as a user would. Each test signs in, opens a Claim menu
 * entry by its position and runs scripted steps through Do. It then checks both the Screen text
 * and the claims held in Store. Claims are looked up by transaction number: Row finds where a
 * claim is listed on screen, and Claim finds its record in Store. The amounts, counts and statuses
 * asserted assume the seeded claims are untouched when each test starts.
 */
using System.Text.RegularExpressions;
using Lorrerex.Solution.Claim.Api.Items;
using Stubs.Server;
using Xamarin.Forms;
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    /// <summary>
    /// Claim: E001 Alice claims, her supervisor E002 Bob (two-factor sign-in) approves. Seed in
    /// stubs/Server/Seed/claim.json: Alice's drafts CLM00003 and CLM00009, pending CLM00002,
    /// approved CLM00001 and CLM00005 (Optical, all used up), rejected CLM00004, last year's
    /// CLM00006; pending for Bob also CLM00007 (Chandra) and CLM00010 (Dina).
    /// </summary>
    public class ClaimTests : AppTest
    {
        /// <summary>
        /// Positions of the entries in the Claim menu. OpenMenu takes them, and they are reused as
        /// lvMenu row numbers when the side menu is reopened in EntitlementFollowsAnApprovedClaim.
        /// </summary>
        private const int ViewClaim = 0, SubmitClaim = 1, Entitlement = 2, ApproveClaim = 3;

        [Fact]
        public void ViewClaimsByStatusCodeAndYearAndOpenOneInRecord()
        {
            SignIn("E001", "alice123");
            OpenMenu("Claim", ViewClaim);
            Assert.Contains("# Medical", Screen);
            Assert.Contains("Travel | Draft | CLM00003 | 45.50 {DELETE, EDIT}", Screen);
            // Last year's claim is missing from the default list and appears only after the year
            // search below, so the list opens limited to the current year.
            Assert.DoesNotContain("CLM00006", Screen);

            // The status filter is answered like a prompt with the status to keep. After it only
            // approved claims show, and btnPending then switches to pending ones.
            Do("tap btnFilterStatus", "answer Approved");
            Assert.Contains("CLM00001", Screen);
            Assert.DoesNotContain("CLM00002", Screen);
            Do("tap btnPending");
            Assert.Contains("Medical | Pending | CLM00002", Screen);
            Assert.DoesNotContain("CLM00001", Screen);

            // One less than the current year, so the search reaches the seeded last-year claim in
            // whatever year the test runs.
            string lastYear = (DateTime.Today.Year - 1).ToString();
            // Status goes back to All before the code and year search, so the search alone decides
            // the list. Only CLM00006, last year's approved Medical claim, matches, which valCount
            // confirms as 1.
            Do("tap btnFilterStatus", "answer All", "tap btnFilter", "pick ddlClaimCode Medical", $"pick ddlPeriodYear {lastYear}", "tap btnSearch");
            Assert.Contains("Medical | Approved | CLM00006 | 200.00", Screen);
            Assert.Contains("valCount: \"1\"", Screen);

            // Row 0 is the only row left, CLM00006, so its record page is the one checked.
            Do("row lvClaim 0");
            Assert.Contains("Record \"Record\"", Screen);
            Assert.Contains("Sub Claim | Outpatient", Screen);
            Assert.Contains("Clinic | Klinik Harmoni", Screen);
            Assert.Contains("valStatus: \"Approved\"", Screen);
        }

        [Fact]
        public void DeleteOneDraftAndEditTheOther()
        {
            SignIn("E001", "alice123");
            OpenMenu("Claim", ViewClaim);

            // Row reads the row number from the screen text rather than assuming an order, so the
            // swipe hits the intended draft.
            Do($"swipe lvClaim {Row("CLM00003")} DELETE");
            Assert.Contains("alert \"Alert\": 1 claim(s) deleted.", Screen);
            Do("answer ok");
            Assert.DoesNotContain("CLM00003", Screen);
            // The deletion is checked in Store too, not only in the list.
            Assert.DoesNotContain(Store.Claims, c => c.TransNo == "CLM00003");

            // EDIT on the other draft opens the Submit page in Edit mode, filled from that claim's
            // code and its Destination field.
            Do($"swipe lvClaim {Row("CLM00009")} EDIT");
            Assert.Contains("Submit \"Edit\"", Screen);
            Assert.Contains("lblTransNo: \"CLM00009\"", Screen);
            Assert.Contains("ddlClaimCode: <Travel>", Screen);
            Assert.Contains("\"Destination *\": [Ipoh plant]", Screen);
        }

        [Fact]
        public void SubmitAClaimWithAnAttachment()
        {
            string receipt = Path.Combine(DataFolder, "receipt.pdf");
            SignIn("E001", "alice123");
            File.WriteAllText(receipt, "receipt");
            OpenMenu("Claim", SubmitClaim);
            // The number is read from the page on the UI thread before anything is saved. Every
            // later lookup, in Store and in the list, uses it.
            string transNo = Phone.OnUi(() => Phone.Find<Label>("lblTransNo").Text);

            Do("pick ddlClaimCode Medical");
            // These match the Entitlement test: Medical has 1,380.00 left and 80.00 pending for
            // E001.
            Assert.Contains("lblBalance: \"1,380.00\"", Screen);
            Assert.Contains("lblPending: \"80.00\"", Screen);
            Do("pick \"Sub Claim *\" Outpatient", $"date \"Medical Date *\" {DateTime.Today:yyyy-MM-dd}", "type \"Clinic *\" Klinik Sentosa",
                "time \"Visit Time *\" 14:30", "type \"Receipt Amount *\" 150");
            // Uploading and then confirming each raise a dialog answered ok. After that, the GST
            // field shows 8.49 for the receipt amount of 150.
            Do("tap UPLOAD", $"file {receipt}", "tap Upload Attachment", "answer ok", "tap Confirm", "answer ok");
            Assert.Contains("\"GST Amount\": \"8.49\"", Screen);
            Do("tap SAVE AS DRAFT");
            Assert.Contains("alert \"Alert\": Record has been saved.", Screen);
            // Tapping attach.png after saving opens the uploaded file. The opened line is captured
            // so the same link can be looked for after submitting.
            Do("answer ok", "tap attach.png");
            Assert.Contains("\"Visit Time *\": \"14:30\"", Screen);
            // Exactly one opened line must appear, pointing at the local file server with a
            // generated prefix before _receipt.pdf. Assert.Single fails if the tap opened nothing
            // or opened twice.
            string opened = Assert.Single(Regex.Matches(Screen, "opened: http://127.0.0.1:\\d+/files/\\w+_receipt.pdf")).Value;

            // The draft is found in Store by the number shown on the page. Its first detail must
            // hold the visit time, the GST amount and a receipt that exists as a stored file.
            ClaimRecord kept = Store.Claims.Single(c => c.TransNo == transNo);
            Assert.Equal("D", kept.Status);
            Assert.Equal(("14:30", "8.49"), (Store.Field(kept.Details[0], "VISIT_TIME").Value, Store.Field(kept.Details[0], "GST_AMOUNT").Value));
            Assert.True(File.Exists(Store.FilePath(Store.Field(kept.Details[0], "RECEIPT").Value)));

            // Submitting and tapping Completed lands on View Claim, where the claim is listed as
            // Pending with the receipt amount.
            Do("tap SUBMIT", "tap Completed");
            Assert.Contains("View \"View Claim\"", Screen);
            Assert.Contains($"Medical | Pending | {transNo} | 150.00", Screen);
            Assert.Equal("P", kept.Status);

            Do($"row lvClaim {Row(transNo)}", "tap attach.png@9");
            Assert.Contains(opened, Screen);
            // A screen taken by a plain page step no longer lists the opening. Phone.Errors must
            // stay empty across the whole flow.
            Assert.DoesNotContain("opened:", Do("page"));
            Assert.Empty(Phone.Errors);
        }

        [Fact]
        public void SupervisorApprovesAndRejectsFromTheInboxAndFromRecord()
        {
            SignInBob();
            Do("tab Dashboard");
            // Before any action, the dashboard counts three claims waiting for E002.
            Assert.Contains("3 claim(s) to approve | sup", Screen);
            Do("tab Modules");
            OpenMenu("Claim", ApproveClaim);
            Assert.Contains("Alice Tan | ", Screen);
            Assert.Contains("Chandra Kumar | ", Screen);
            Assert.Contains("Dina Rahman | ", Screen);

            // A tick cut by a reload is dropped: only the claim ticked since is approved.
            Do("tap imgCheck@2", "refresh lvClaim", "tap imgCheck@0", "tap btnApprove");
            Assert.Contains("alert \"Alert\": Record approved.", Screen);
            // CLM00010 stayed Pending, so the tick made before the refresh was not carried into
            // the approval.
            Assert.Equal("P", Claim("CLM00010").Status);
            // After the approval, row 0 is CLM00007. Rejecting it by swipe takes a reason in
            // txtReason, which btnAction sends.
            Do("answer ok", "swipe lvClaim 0 REJECT", "type txtReason Not a business trip", "tap btnAction");
            Assert.Contains("alert \"Alert\": 1 claim(s) rejected.", Screen);
            // The last row, CLM00002, is approved from its record page, which empties the inbox.
            Do("answer ok", "row lvClaim 0");
            Assert.Contains("valApprover: \"Bob Lim\"", Screen);
            Do("tap btnApprove", "answer ok");
            Assert.Contains("(no rows)", Screen);

            Assert.Equal("A", Claim("CLM00002").Status);
            Assert.Equal("R", Claim("CLM00007").Status);
            Assert.Equal("Not a business trip", Claim("CLM00007").ReasonRejection);
            Assert.Equal("A", Claim("CLM00010").Status);

            // After signing out and back in, E001 sees the supervisor's approval in her own list.
            Do("tab Logout", "tap btnSignOut", "answer Confirm");
            SignIn("E001", "alice123");
            OpenMenu("Claim", ViewClaim);
            Assert.Contains("Medical | Approved | CLM00002", Screen);
        }

        [Fact]
        public void EntitlementFollowsAnApprovedClaim()
        {
            SignIn("E001", "alice123");
            OpenMenu("Claim", Entitlement);
            // Each row gives entitlement, approved, balance and pending in that order. Medical:
            // 1,500.00 entitled, 120 approved, 1380 left, 80 pending. Optical is fully used.
            Assert.Contains("Medical | Ent | Apr | Bal | Pnd | 1,500.00 | 120 | 1380 | 80", Screen);
            Assert.Contains("Optical | Ent | Apr | Bal | Pnd | 300.00 | 300 | 0 | 0", Screen);

            Claim("CLM00002").Status = "A";   // Bob approves it (the approve test does that through the app)
            // Going to View Claim and then back to Entitlement through the side menu shows the
            // page again. Now 120 + 80 = 200 is approved, 1500 − 200 = 1300 is left, and 0 is
            // pending.
            Do("menu open", $"row lvMenu {ViewClaim}", "menu open", $"row lvMenu {Entitlement}");
            Assert.Contains("Medical | Ent | Apr | Bal | Pnd | 1,500.00 | 200 | 1300 | 0", Screen);
        }

        [Fact]
        public void SavingWithAMandatoryFieldEmptyShowsTheAppsPrompt()
        {
            SignIn("E001", "alice123");
            OpenMenu("Claim", SubmitClaim);
            // With only the claim code picked, the save stops at the first required field, Sub
            // Claim.
            Do("pick ddlClaimCode Medical", "tap SAVE AS DRAFT");
            Assert.Contains("alert \"Alert\": Sub Claim is required.", Screen);

            // Dental makes Teeth Treated required, so filling every other starred field still
            // stops there.
            Do("answer ok", "pick \"Sub Claim *\" Dental", $"date \"Medical Date *\" {DateTime.Today:yyyy-MM-dd}", "type \"Clinic *\" Smile Dental",
                "type \"Receipt Amount *\" 80", "tap SAVE AS DRAFT");
            Assert.Contains("alert \"Alert\": Teeth Treated is required.", Screen);
            // Store still holds the ten seeded claims, so neither refused save reached the server.
            Assert.Equal(10, Store.Claims.Count);
        }

        [Fact]
        public void SubCodeShowsItsFieldsAndHidesTheOthers()
        {
            SignIn("E001", "alice123");
            OpenMenu("Claim", SubmitClaim);
            // Outpatient stars and enables Visit Time and disables Teeth Treated. Dental swaps
            // them. Switching back shows Visit Time as 00:00 rather than the 09:00 typed before.
            Do("pick ddlClaimCode Medical", "pick \"Sub Claim *\" Outpatient", "time \"Visit Time *\" 09:00");
            Assert.Contains("\"Visit Time *\": time 09:00\n", Screen);
            Assert.Contains("\"Teeth Treated\": [] disabled", Screen);

            Do("pick \"Sub Claim *\" Dental");
            Assert.Contains("\"Teeth Treated *\": []\n", Screen);
            Assert.Contains("\"Visit Time\": time 00:00 disabled", Screen);

            Do("pick \"Sub Claim *\" Outpatient");
            Assert.Contains("\"Visit Time *\": time 00:00\n", Screen);
            Assert.Contains("\"Teeth Treated\": [] disabled", Screen);
        }

        [Fact]
        public void TheRateComesFromCurrencyAndDate()
        {
            SignIn("E001", "alice123");
            OpenMenu("Claim", SubmitClaim);
            Do("pick ddlClaimCode Medical");
            // Before a date and currency are picked the rate is 1.0000, and the field is read-only
            // in every state checked.
            Assert.Contains("\"Exchange Rate\": [1.0000] disabled", Screen);
            Do($"date \"Medical Date *\" {DateTime.Today:yyyy-MM-dd}", "pick \"Currency *\" USD - US Dollar");
            Assert.Contains("\"Exchange Rate\": [4.7000] disabled", Screen);
            Do("pick \"Currency *\" SGD - Singapore Dollar");
            Assert.Contains("\"Exchange Rate\": [3.4500] disabled", Screen);
            // Moving the date 60 days back changes the SGD rate, so the rate depends on the date
            // as well as the currency.
            Do($"date \"Medical Date *\" {DateTime.Today.AddDays(-60):yyyy-MM-dd}");
            Assert.Contains("\"Exchange Rate\": [3.3000] disabled", Screen);
        }

        [Fact]
        public void ACodeWithNoBalanceLeftIsRefused()
        {
            SignIn("E001", "alice123");
            OpenMenu("Claim", SubmitClaim);
            Do("pick ddlClaimCode Optical");
            Assert.Contains("alert \"Alert\": There is no balance left for Optical.", Screen);
            Do("answer ok");
            // Carriage returns are stripped so the trailing newline matches whatever line endings
            // the screen text uses.
            Assert.Contains("ddlClaimCode: <Optical> of Medical | Travel | Optical\n", Screen.Replace("\r", ""));
        }

        // ---- helpers ----

        private ClaimRecord Claim(string transNo) => Store.Claims.Single(c => c.TransNo == transNo);

        /// <summary>
        /// The number of the list row that shows the claim.
        /// </summary>
        private int Row(string transNo)
        {
            // Single throws if no row or several rows show the claim, so a missing or duplicated
            // number fails here.
            string line = Screen.Split('\n').Single(l => l.Contains($" | {transNo} | "));
            // Rows print as "[n] ...", and the number between the leading bracket and the first ]
            // is parsed. For example, "[3] Travel | Draft | CLM00009 | ..." gives 3.
            return int.Parse(line.Trim().Substring(1, line.Trim().IndexOf(']') - 1));
        }
    }
}
