// Stand-in for the backend Web API: festival loans, applied for by employees and approved or rejected by HR.
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Hris.Api.Items;
using Lorrerex.Solution.Hris.Api.Request;
using Lorrerex.Solution.Hris.Api.Response;
using Lorrerex.Solution.Hris.Params.HR;

namespace Stubs.Server.Controllers
{
    /// <summary>
    /// Each action first calls Auth, and loans live in Store.Loans with status P, A or R, shown
    /// through StatusTexts. ValidateApply, InitApply and Submit each call CheckNotApplied, which
    /// only counts a loan of the employee that starts on the open festival's start date and is not
    /// rejected, so a rejected loan lets him apply again. Submit takes an amount above zero and up
    /// to the maximum, whose instalments add up exactly, e.g. 1000 = 166 × 6 + 4. Its id is FL and
    /// the loan count plus one, in four digits. Approve and Reject go through Act, which refuses if
    /// no ticked id matches or any matched loan is not pending, so either all change or none.
    /// </summary>
    public class FestivalLoanController : BaseController
    {
        private static readonly Dictionary<string, string> StatusTexts = new Dictionary<string, string>
        {
            { "P", "Pending" }, { "A", "Approved" }, { "R", "Rejected" }
        };

        /// <summary>
        /// The loans of the employee the query names, if the user's role covers him.
        /// </summary>
        public FestivalLoanResponse GetEmpLoans(FestivalLoanRequest request)
        {
            Session session = Auth(request);
            string empNo = request.LoanParam?.BaseQuery.EmpNo;
            if (!Store.EmpsFor(session.Emp, Role(session, request)).Any(e => e.EmpNo == empNo)) throw new Refusal("You may not view this employee's loans.");
            return List(Store.Loans.Where(l => l.EmpNo == empNo), request.LoanParam, false);
        }

        /// <summary>
        /// HR's inbox: the loans of everyone, pending ones to be ticked.
        /// </summary>
        public FestivalLoanResponse GetHRApprovalLoans(FestivalLoanRequest request)
        {
            Session session = Auth(request);
            string role = Role(session, request);
            if (role != "hr") throw new Refusal("Only HR may approve festival loans.");
            var emps = Store.EmpsFor(session.Emp, role).Select(e => e.EmpNo).ToList();
            return List(Store.Loans.Where(l => emps.Contains(l.EmpNo)), request.LoanParam, true);
        }

        /// <summary>
        /// Refuses an employee who has already applied for the open festival (pending or approved).
        /// </summary>
        public BaseResponse ValidateApply(BaseRequest request)
        {
            Session session = Auth(request);
            CheckNotApplied(session.Emp);
            return Ok();
        }

        public FestivalLoanInitApplyResponse InitApply(BaseRequest request)
        {
            Session session = Auth(request);
            CheckNotApplied(session.Emp);
            Festival festival = Store.Festival;
            return Ok(new FestivalLoanInitApplyResponse
            {
                EmpName = session.Emp.EmpName,
                MaxLoanAmount = festival.MaxLoanAmount.ToString("0.##"),
                FestivalLoanCode = festival.Code,
                FestivalLoanDescription = festival.Description,
                FestivalLoanReference = festival.Reference,
                FestivalLoanStartDate = festival.StartDate,
                FestivalLoanEndDate = festival.EndDate,
                TncMessage = festival.Tnc
            });
        }

        /// <summary>
        /// Keeps the application as pending, with its six instalments: the monthly amount, the balance
        /// added to the last.
        /// </summary>
        public BaseResponse Submit(FestivalLoanSubmitRequest request)
        {
            Session session = Auth(request);
            CheckNotApplied(session.Emp);
            decimal amount = (decimal)request.LoanAmount, monthly = (decimal)request.MonthlyAmount, balance = (decimal)request.Balance;
            if (amount <= 0 || amount > Store.Festival.MaxLoanAmount) throw new Refusal("Max loan allowed is " + Store.Festival.MaxLoanAmount.ToString("0.##"));
            if (monthly * Loan.Instalments + balance != amount) throw new Refusal("The instalments do not add up to the loan amount.");
            Store.Loans.Add(new Loan
            {
                RecordId = "FL" + (Store.Loans.Count + 1).ToString("0000"),
                EmpNo = session.Emp.EmpNo,
                AllowCode = request.AllowCode,
                Reference = request.Reference,
                StartDate = request.StartDate,
                EndDate = request.EndDate,
                LoanAmount = amount,
                MonthlyAmount = monthly,
                Balance = balance,
                Status = "P",
                Repayments = Loan.Schedule(monthly, balance)
            });
            return Ok();
        }

        public BaseResponse Approve(FestivalLoanActionRequest request) => Act(request, "A");

        public BaseResponse Reject(FestivalLoanActionRequest request) => Act(request, "R");

        /// <summary>
        /// HR sets the pending loans' status.
        /// </summary>
        private BaseResponse Act(FestivalLoanActionRequest request, string status)
        {
            Session session = Auth(request);
            if (Role(session, request) != "hr") throw new Refusal("Only HR may approve festival loans.");
            var ids = (request.ActionRequestItems ?? new List<FestivalLoanActionRequestItem>()).Select(i => i.RecId).ToList();
            List<Loan> loans = Store.Loans.Where(l => ids.Contains(l.RecordId)).ToList();
            if (loans.Count == 0) throw new Refusal("Please select a record.");
            if (loans.Any(l => l.Status != "P")) throw new Refusal("The record has already been processed.");
            foreach (Loan loan in loans) loan.Status = status;
            return Ok();
        }

        private void CheckNotApplied(Employee emp)
        {
            if (Store.Loans.Any(l => l.EmpNo == emp.EmpNo && l.StartDate == Store.Festival.StartDate && l.Status != "R"))
                throw new Refusal("You have already applied for the " + Store.Festival.Reference + " festival loan.");
        }

        /// <summary>
        /// The loans as rows, filtered by status text and start date range, grouped by the year they
        /// start in, each year's by employee.
        /// </summary>
        private FestivalLoanResponse List(IEnumerable<Loan> loans, LoanParam param, bool inbox)
        {
            string status = param?.BaseQuery.Status;
            DateTime? from = param?.Query?.StartDate, to = param?.Query?.EndDate;
            var rows = loans
                .Where(l => string.IsNullOrEmpty(status) || StatusTexts[l.Status] == status)
                .Where(l => (from == null || l.EndDate >= from) && (to == null || l.StartDate <= to))
                .OrderByDescending(l => l.StartDate.Year).ThenBy(l => l.EmpNo).ThenByDescending(l => l.StartDate)
                .Select(l => new FestivalLoanItem
                {
                    Title = l.StartDate.Year.ToString(),
                    ShortTitle = l.StartDate.ToString("yy"),
                    RecordId = l.RecordId,
                    EmpNo = l.EmpNo,
                    EmpName = Store.Emp(l.EmpNo)?.EmpName,
                    AllowCode = l.AllowCode,
                    Reference = l.Reference,
                    StartDate = l.StartDate,
                    EndDate = l.EndDate,
                    RepaymentTimes = Loan.Instalments,
                    LoanAmount = (double)l.LoanAmount,
                    InterestAmount = 0,
                    TotalAmount = (double)l.LoanAmount,
                    MonthlyAmount = (double)l.MonthlyAmount,
                    Balance = (double)l.Balance,
                    AdjustFirstLast = "LAST",
                    PayPeriod = Store.Festival.PayPeriod,
                    EStatus = l.Status,
                    StatusText = StatusTexts[l.Status],
                    CheckBoxVisible = inbox && l.Status == "P"
                });
            return Ok(new FestivalLoanResponse { festivalLoans = new(rows) });
        }
    }
}
