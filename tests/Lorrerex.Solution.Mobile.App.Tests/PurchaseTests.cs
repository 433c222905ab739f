/*
 * Tests of purchase requests. View Request filters, opens, edits, withdraws and resubmits seeded
 * requests. Submit Request adds item rows, edits one and submits, with the entitlement labels
 * following request type and job grade. Server refusals are shown as alerts. Reopen moves through
 * the other menu row so the same page can be opened again. Checks read the rendered labels and the
 * Purchases and PurchaseRows in Store.
 */
using System.Linq;
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    /// <summary>
    /// Purchase (menus View Request, Submit Request). E001's seeded requests this year: a Staff
    /// Purchase approved (190.00), Monthly Free Issue withdrawn (95.00) and draft (136.00, two
    /// rows), a Festive Free Issue approved; E001 is G3 (Staff Purchase 1500 a year, Monthly Free
    /// Issue 200 a month), E004 is G4 (2000, 250) with a Staff Purchase draft of 110.00.
    /// </summary>
    public class PurchaseTests : AppTest
    {
        /// <summary>
        /// Reopen's 1 - menuRow assumes exactly these two rows: Reopen(0) taps row 1 then row 0.
        /// </summary>
        private const int ViewRequest = 0, SubmitRequest = 1;

        /// <summary>
        /// The menu row again: the side menu keeps its row selected and a selected row raises
        /// nothing, and the pages take no back button, so the user goes through the other row.
        /// </summary>
        private void Reopen(int menuRow)
        {
            Do("menu open", $"row lvMenu {1 - menuRow}", "menu open", $"row lvMenu {menuRow}");
        }

        [Fact]
        public void ViewRequestsFiltersOpensEditsAndWithdrawsADraft()
        {
            SignIn("E001", "alice123");
            OpenMenu("Purchase", ViewRequest);
            Assert.Contains("# Staff Purchase", Screen);
            Assert.Contains("# Monthly Free Issue", Screen);
            Assert.Contains("# Festive Free Issue", Screen);
            Assert.Contains("| Withdrawn | 95.00", Screen);

            // The year, Monthly Free Issue and Draft filters leave a single row: the draft of
            // 136.00, offering Edit, Withdraw and Resubmit.
            Do("tap ibtnFilter", $"pick ddlPeriodYear {DateTime.Today.Year}", "pick ddlRequestType Monthly Free Issue", "pick ddlStatus Draft", "tap btnSearch");
            Assert.Contains("[0] ", Screen);
            Assert.DoesNotContain("[1] ", Screen);
            Assert.Contains("| Monthly Free Issue | ", Screen);
            Assert.Contains("| Draft | 136.00 {Edit, Withdraw, Resubmit}", Screen);

            // Opening the draft shows its two items read-only, without btnSubmit.
            Do("row lvPurchase 0");
            Assert.Contains("ListDetailPurchase \"List Details\"", Screen);
            Assert.Contains("Zero Alcohol Lager 330ml x24", Screen);
            Assert.Contains("Wheat Beer 330ml x6", Screen);
            Assert.DoesNotContain("btnSubmit", Screen);

            Reopen(ViewRequest);
            // After Reopen the list is unfiltered again, and row 2 is the draft. Edit opens it as
            // ReSubmit with Add Row and SUBMIT.
            Do("swipe lvPurchase 2 Edit");
            Assert.Contains("ListDetailPurchase \"ReSubmit\"", Screen);
            Assert.Contains("btnAddRow: (Add Row)", Screen);
            Assert.Contains("btnSubmit: (SUBMIT)", Screen);
            Assert.Contains("Wheat Beer 330ml x6", Screen);

            Reopen(ViewRequest);
            // Withdrawing the draft leaves no D purchase for E001 in Store.
            Do("swipe lvPurchase 2 Withdraw");
            Assert.Contains("dialog: alert \"Alert\": Record has been withdrawn.", Screen);
            Do("answer ok");
            Assert.DoesNotContain("Draft", Screen);
            Assert.Contains("| Withdrawn | 136.00", Screen);
            Assert.DoesNotContain(Store.Purchases, p => p.EmpNo == "E001" && p.Status == "D");
        }

        [Fact]
        public void SubmitRequestAddsTwoRowsEditsOneAndSubmits()
        {
            SignIn("E001", "alice123");
            OpenMenu("Purchase", SubmitRequest);
            Do("pick ddlRequestType Staff Purchase");
            Assert.Contains("lblCategory: \"Non-Executive\"", Screen);
            Assert.Contains("lblEntitle: \"1500.00\"", Screen);
            // The balance 1310.00 is the 1500.00 entitlement minus the 190.00 approved Staff
            // Purchase.
            Assert.Contains("lblBal: \"1310.00\"", Screen);

            Do("tap btnAddRow", "pick ddlMaterialId Stout Bottle 325ml x24");
            Assert.Contains("lblUnit: \"CTN\"", Screen);
            Do("type txtQuantity 2", "tap btnSave", "tap btnAddRow", "pick ddlMaterialId Wheat Beer 330ml x6", "type txtQuantity 1", "tap btnSave");
            // Subtotal is quantity times unit price: 2 × 110 = 220 and 1 × 32 = 32.
            Assert.Contains("Stout Bottle 325ml x24 | Quantity:  | 2 | Unit Price:  | 110 | Subtotal Price :  | 220", Screen);
            Assert.Contains("Wheat Beer 330ml x6 | Quantity:  | 1 | Unit Price:  | 32 | Subtotal Price :  | 32", Screen);

            Do("swipe lvListPurchase 0 Edit", "type txtQuantity 3", "tap btnSave");
            Assert.Contains("| Quantity:  | 3 | Unit Price:  | 110 | Subtotal Price :  | 330", Screen);
            // After editing row 0 to 3 (330), lblAD is 552.00, which is 190 approved plus 330 plus
            // 32.
            Assert.Contains("lblAD: \"552.00\"", Screen);

            Do("tap SUBMIT", "answer Confirm");
            Assert.Contains("dialog: alert \"Alert\": Save Successful", Screen);
            Do("answer ok");
            Assert.Contains("ViewPurchase \"View Request\"", Screen);
            // The new total 362.00 is 330 + 32. It is stored as approved (A) with its two item
            // rows under its Id, and listed with today's date in dd/MM/yyyy.
            Assert.Contains("| Staff Purchase | " + DateTime.Today.ToString("dd/MM/yyyy") + " | Approved | 362.00", Screen);
            var kept = Store.Purchases.Single(p => p.EmpNo == "E001" && p.TotalPrice == 362);
            Assert.Equal("A", kept.Status);
            Assert.Equal(2, Store.PurchaseRows.Count(r => r.TransId == kept.Id));
        }

        [Fact]
        public void AddingARowWithNoQuantityShowsThePrompt()
        {
            SignIn("E001", "alice123");
            OpenMenu("Purchase", SubmitRequest);
            Do("pick ddlRequestType Staff Purchase", "tap btnAddRow", "pick ddlMaterialId Stout Bottle 325ml x24", "tap btnSave");
            Assert.Contains("dialog: alert \"Alert\": Please Input Quantity", Screen);
            Do("answer ok");
            Assert.Contains("AddPurchase", Screen);
            // The purchase count stays at the seeded 6, so nothing was saved.
            Assert.Equal(6, Store.Purchases.Count);
        }

        [Fact]
        public void EntitlementBubblesFollowRequestTypeAndJobGrade()
        {
            SignIn("E004", "dina123");
            OpenMenu("Purchase", SubmitRequest);
            Do("pick ddlRequestType Staff Purchase");
            // For G4, Staff Purchase shows the category but no job grade or year-to-date. lblAD
            // holds the 110.00 draft, and the balance stays 2000.00, so a draft does not lower it.
            Assert.Contains("lblCategory: \"Executive\"", Screen);
            Assert.DoesNotContain("lblJobGrade", Screen);
            Assert.Contains("lblEntitle: \"2000.00\"", Screen);
            Assert.Contains("lblAD: \"110.00\"", Screen);
            Assert.Contains("lblBal: \"2000.00\"", Screen);
            Assert.DoesNotContain("lblYtd", Screen);

            Reopen(SubmitRequest);
            Do("pick ddlRequestType Monthly Free Issue");
            Assert.Contains("lblJobGrade: \"G4\"", Screen);
            Assert.DoesNotContain("lblCategory", Screen);
            Assert.Contains("lblEntitle: \"250.00\"", Screen);
            Assert.Contains("lblLast: \"250.00\"", Screen);
            // Monthly Free Issue shows the job grade instead of the category, and the year-to-date
            // is 250 times the current month, e.g. 750.00 in month 3.
            Assert.Contains($"lblYtd: \"{250 * DateTime.Today.Month}.00\"", Screen);
            Assert.Contains("lblAD: \"0.00\"", Screen);
        }

        [Fact]
        public void ResubmitNeedsTheTermsConfirmedAndLowersTheBalance()
        {
            SignIn("E001", "alice123");
            OpenMenu("Purchase", ViewRequest);
            Do("row lvPurchase 2");
            Assert.Contains("lblAD: \"136.00\"", Screen);
            // While the request is still a draft, the 136.00 does not count against the 200.00
            // monthly balance. Once it is resubmitted and approved, the balance falls to 64.00.
            Assert.Contains("lblBal: \"200.00\"", Screen);

            Reopen(ViewRequest);
            Do("swipe lvPurchase 2 Resubmit");
            // Resubmit first shows the TnC dialog. Cancel keeps the draft in the list and in
            // Store.
            Assert.Contains("dialog: alert \"TnC\"", Screen);
            Do("answer Cancel");
            Assert.Contains("| Draft | 136.00", Screen);
            Assert.Contains(Store.Purchases, p => p.EmpNo == "E001" && p.Status == "D");

            Do("swipe lvPurchase 2 Resubmit", "answer Confirm");
            Assert.Contains("dialog: alert \"Alert\": Record has been submitted.", Screen);
            Do("answer ok");
            Assert.Contains("| Approved | 136.00", Screen);

            Do("row lvPurchase 2");
            Assert.Contains("lblAD: \"136.00\"", Screen);
            Assert.Contains("lblBal: \"64.00\"", Screen);
        }

        [Fact]
        public void RulesRefusedByTheServerAreShown()
        {
            SignIn("E001", "alice123");
            OpenMenu("Purchase", SubmitRequest);
            Do("pick ddlRequestType Festive Free Issue");
            // E001 already has an approved Festive Free Issue this year, so picking it is refused
            // and no Add Row appears.
            Assert.Contains("dialog: alert \"Alert\": You can only claim festive free issue once a year.", Screen);
            Do("answer ok");
            Assert.DoesNotContain("btnAddRow", Screen);

            Do("pick ddlRequestType Monthly Free Issue", "tap btnAddRow", "pick ddlMaterialId Zero Alcohol Lager 330ml x24", "type txtQuantity 1", "tap btnSave");
            // One carton of the lager is refused for exceeding the Monthly Free Issue entitlement.
            // The page stays on AddPurchase and the count is unchanged.
            Assert.Contains("dialog: alert \"Alert\": Exceed Entitlement", Screen);
            Do("answer ok");
            Assert.Contains("AddPurchase", Screen);
            Assert.Equal(6, Store.Purchases.Count);
        }
    }
}
