using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    public class HrisTests : AppTest
    {
        /// <summary>
        /// The year one month after today, taken as the group header the seeded loans are listed
        /// under; it equals the current year except in December.
        /// </summary>
        private static string NextYear => DateTime.Today.AddMonths(1).Year.ToString();

        [Fact]
        public void EmployeeSeesHisLoansGroupedWithTheirStatusAndOpensOne()
        {
            SignIn("E001", "alice123");
            OpenMenu("Hris", 0);

            Assert.Contains("FestivalLoanView \"View Festival Loan\"", Screen);
            Assert.Contains("lblEmpName: \"Alice Tan\"", Screen);
            // The trailing "\n" pins the end of the row, so the row carries no action list such as
            // "{Reject, Approve}".
            Assert.Contains($"# {NextYear}\n    [0] EmpNo :  | E001 | Alice Tan | Pending | FL01 | Total Amount:  | 1000\n", Screen);
            Assert.Contains("[1] EmpNo :  | E001 | Alice Tan | Approved | FL01 | Total Amount:  | 1200\n", Screen);
            // E003 also has a pending loan, but in the employee view Alice sees only her own.
            Assert.DoesNotContain("E003", Screen);

            Do("row lvFestivalLoan 1");
            Assert.Contains("FestivalLoanRecord \"Details\"", Screen);
            Assert.Contains("lblReference: \"Chinese New Year\"", Screen);
            Assert.Contains("lblMonthly: \"200\"", Screen);
            // An employee opening his own record gets no approve button.
            Assert.DoesNotContain("btnApprove", Screen);
        }

        [Fact]
        public void EmployeeAppliesForTheMaximumAndTheLoanShowsAsPending()
        {
            SignIn("E004", "dina123");
            OpenMenu("Hris", 1);
            Assert.Contains("lblLoanDesc: \"Festival Advance\"", Screen);
            // The form opens already filled with the maximum of 1500, and the plan divides it into
            // six instalments of 250.
            Assert.Contains("txtLoanInput: [1500]", Screen);
            Assert.Contains("lblMonthly: \"250\"", Screen);

            Do("tap Next");
            Assert.Contains("lblTnC: \"I agree", Screen);
            Do("tap Submit");
            Assert.Contains("dialog: alert \"Alert\": Your Application has been accepted for approval. [OK]", Screen);
            Do("answer ok");

            Assert.Contains("FestivalLoanView \"View Festival Loan\"", Screen);
            Assert.Contains("[0] EmpNo :  | E004 | Dina Rahman | Pending | FL01 | Total Amount:  | 1500", Screen);
            var loan = Assert.Single(Store.Loans, l => l.EmpNo == "E004");
            Assert.Equal("P", loan.Status);
            // 1500 / 6 is exactly 250, so every instalment is equal and the last carries no
            // remainder.
            Assert.Equal(new[] { 250m, 250m, 250m, 250m, 250m, 250m }, loan.Repayments);
        }

        [Fact]
        public void TheAmountIsCappedAtTheMaximumAndSixInstalmentsCarryTheRemainderOnTheLast()
        {
            SignIn("E004", "dina123");
            OpenMenu("Hris", 1);

            Do("type txtLoanInput 2000");
            Assert.Contains("dialog: alert \"Alert\": Max loan allowed is 1500 [OK]", Screen);
            Do("answer ok");
            Assert.Contains("txtLoanInput: [1500]", Screen);
            Assert.Contains("lblTotalAmount: \"1,500.00\"", Screen);

            // 1000 / 6 rounds up to 166.67: a cent less, and 0.04 over on the last instalment.
            Do("type txtLoanInput 1000");
            Assert.Contains("lblMonthly: \"166.66\"", Screen);
            Assert.Contains("lblBalance: \"0.04\"", Screen);
            // A key that makes no number leaves the plan as it was.
            Do("type txtLoanInput 1000a");
            // Phone.Errors stays empty, so the unparsable text raises no exception in the app.
            Assert.Empty(Phone.Errors);
            Assert.Contains("lblMonthly: \"166.66\"", Screen);
            Assert.Contains("lblBalance: \"0.04\"", Screen);
            // 100.03 / 6 rounds down to 16.67: 0.01 over on the last.
            Do("type txtLoanInput 100.03");
            Assert.Contains("lblMonthly: \"16.67\"", Screen);
            Assert.Contains("lblBalance: \"0.01\"", Screen);

            Do("tap Next", "tap Submit", "answer ok");
            var loan = Assert.Single(Store.Loans, l => l.EmpNo == "E004");
            // Five instalments of 16.67 make 83.35, and the last takes 16.68 so that the six
            // together come to 100.03.
            Assert.Equal(new[] { 16.67m, 16.67m, 16.67m, 16.67m, 16.67m, 16.68m }, loan.Repayments);
        }

        [Fact]
        public void AnEmployeeWhoHasAppliedIsToldSoAndSentToHisLoans()
        {
            SignIn("E001", "alice123");
            OpenMenu("Hris", 1);

            // Alice already has a pending loan in the seed, so the form is refused and she is sent
            // to her list instead.
            Assert.Contains("dialog: alert \"Alert\": You have already applied for the Hari Raya Aidilfitri festival loan. [OK]", Screen);
            Do("answer ok");
            Assert.Contains("FestivalLoanView \"View Festival Loan\"", Screen);
        }

        [Fact]
        public void HrApprovesATickedLoanAndRejectsOneFromItsRecordAndTheEmployeeSeesTheNewStatus()
        {
            SignIn("E004", "dina123");
            OpenMenu("Hris", 2);
            Assert.Contains("FestivalLoanView \"Approve Festival Loan\"", Screen);
            Assert.Contains("[0] EmpNo :  | E001 | Alice Tan | Pending | FL01 | Total Amount:  | 1000 {Reject, Approve}", Screen);
            Assert.Contains("[1] EmpNo :  | E003 | Chandra Kumar | Pending | FL01 | Total Amount:  | 800 {Reject, Approve}", Screen);

            // Row 0 is Alice's pending loan, FL0002, which is approved by ticking it; Chandra's
            // loan, FL0003, is then rejected from its detail page.
            Do("tap imgCheck@0", "tap btnApprove");
            Assert.Contains("dialog: alert \"Alert\": Record approved. [OK]", Screen);
            Do("answer ok", "row lvFestivalLoan 1");
            Assert.Contains("lblEmpName: \"Chandra Kumar\"", Screen);
            Do("tap btnReject");
            Assert.Contains("dialog: alert \"Alert\": Record rejected. [OK]", Screen);
            Do("answer ok");

            // Processed rows end without the "{Reject, Approve}" suffix, because swipe actions are
            // offered only on pending loans.
            Assert.Contains("[0] EmpNo :  | E001 | Alice Tan | Approved | FL01 | Total Amount:  | 1000\n", Screen);
            Assert.Contains("[1] EmpNo :  | E003 | Chandra Kumar | Rejected | FL01 | Total Amount:  | 800\n", Screen);
            Assert.Equal("R", Store.Loans.Single(l => l.RecordId == "FL0003").Status);

            // The test signs out and back in as Alice to confirm that the server, not just the
            // approver's screen, holds the new status.
            Do("tab Logout", "tap btnSignOut", "answer Confirm");
            SignIn("E001", "alice123");
            OpenMenu("Hris", 0);
            Assert.Contains("[0] EmpNo :  | E001 | Alice Tan | Approved | FL01 | Total Amount:  | 1000\n", Screen);
        }

        [Fact]
        public void ASecondTickedActionActsOnTheRowsTickedThenOnly()
        {
            SignIn("E004", "dina123");
            OpenMenu("Hris", 2);
            Do("tap imgCheck@0", "tap btnApprove", "answer ok");
            // After the approval no row is ticked, so the ticked-row buttons are hidden.
            Assert.DoesNotContain("btnReject", Screen);

            Do("tap imgCheck@1", "tap btnReject");
            Assert.Contains("dialog: alert \"Alert\": Record rejected. [OK]", Screen);
            Do("answer ok");
            Assert.Contains("[1] EmpNo :  | E003 | Chandra Kumar | Rejected | FL01 | Total Amount:  | 800\n", Screen);
            // FL0002 stays approved, which shows the reject acted only on the row ticked for it.
            Assert.Equal(("A", "R"), (Store.Loans.Single(l => l.RecordId == "FL0002").Status, Store.Loans.Single(l => l.RecordId == "FL0003").Status));
        }

        [Fact]
        public void ASwipeActsOnTheSwipedLoanOnly()
        {
            SignIn("E004", "dina123");
            OpenMenu("Hris", 2);

            Do("swipe lvFestivalLoan 1 Reject");
            Assert.Contains("dialog: alert \"Alert\": Record rejected. [OK]", Screen);
            Do("answer ok");

            Assert.Contains("[1] EmpNo :  | E003 | Chandra Kumar | Rejected | FL01 | Total Amount:  | 800\n", Screen);
            Assert.Equal("R", Store.Loans.Single(l => l.RecordId == "FL0003").Status);
            // The unswiped FL0002 is still pending.
            Assert.Equal("P", Store.Loans.Single(l => l.RecordId == "FL0002").Status);
        }

        [Fact]
        public void AnActionOnALoanAnotherOfficerHasProcessedShowsTheServersRefusal()
        {
            SignIn("E004", "dina123");
            OpenMenu("Hris", 2);
            Do("tap imgCheck@0");
            // Approving FL0002 straight in the store, after it was ticked on the phone, has the
            // same effect as another officer acting first.
            Store.Loans.Single(l => l.RecordId == "FL0002").Status = "A";
            Do("tap btnReject");
            Assert.Contains("dialog: alert \"Alert\": The record has already been processed. [OK]", Screen);

            Do("answer ok");
            // The same check for a swipe: FL0003 is rejected in the store while the phone still
            // lists it as pending.
            Store.Loans.Single(l => l.RecordId == "FL0003").Status = "R";
            Do("swipe lvFestivalLoan 1 Reject");
            Assert.Contains("dialog: alert \"Alert\": The record has already been processed. [OK]", Screen);
        }
    }
}
