// Stand-in for the backend's festival loans: the festival open for applications and the loans, with instalments and status.
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    /// <summary>
    /// The festival loan employees may apply for now.
    /// </summary>
    public class Festival
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public string Reference { get; set; }
        public decimal MaxLoanAmount { get; set; }
        public string PayPeriod { get; set; }
        public string Tnc { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate => StartDate.AddMonths(Loan.Instalments - 1);
    }

    public class Loan
    {
        /// <summary>
        /// A loan is repaid in six monthly instalments.
        /// </summary>
        public const int Instalments = 6;

        public string RecordId { get; set; }
        public string EmpNo { get; set; }
        public string AllowCode { get; set; }
        public string Reference { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public decimal LoanAmount { get; set; }
        public decimal MonthlyAmount { get; set; }
        /// <summary>
        /// What the equal instalments leave over, paid with the last one.
        /// </summary>
        public decimal Balance { get; set; }
        /// <summary>
        /// P pending, A approved, R rejected.
        /// </summary>
        public string Status { get; set; }
        public List<decimal> Repayments { get; set; }

        /// <summary>
        /// The six instalments: the monthly amount, the balance added to the last.
        /// </summary>
        public static List<decimal> Schedule(decimal monthly, decimal balance)
        {
            var schedule = Enumerable.Repeat(monthly, Instalments).ToList();
            schedule[Instalments - 1] += balance;
            return schedule;
        }
    }

    public partial class Store
    {
        public Festival Festival { get; private set; }
        public List<Loan> Loans { get; private set; }

        /// <summary>
        /// hris.json: the festival and the loans, their start given in months from this month's first
        /// day; a seeded loan's instalments are its amount over six, cut to the cent, the rest on the last.
        /// </summary>
        partial void InitHris()
        {
            JObject seed = Seed("hris.json");
            DateTime thisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Festival = seed["Festival"].ToObject<Festival>();
            Festival.StartDate = thisMonth.AddMonths((int)seed["Festival"]["StartMonthsFromNow"]);
            Loans = seed["Loans"].Select(l =>
            {
                Loan loan = l.ToObject<Loan>();
                loan.StartDate = thisMonth.AddMonths((int)l["StartMonthsFromNow"]);
                loan.EndDate = loan.StartDate.AddMonths(Loan.Instalments - 1);
                loan.MonthlyAmount = Math.Floor(loan.LoanAmount * 100 / Loan.Instalments) / 100;
                loan.Balance = loan.LoanAmount - loan.MonthlyAmount * Loan.Instalments;
                loan.Repayments = Loan.Schedule(loan.MonthlyAmount, loan.Balance);
                return loan;
            }).ToList();
        }
    }
}
