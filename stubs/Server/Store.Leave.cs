// Stand-in for the backend's leave tables: leave codes, entitlements and leave applications with their days.
using Lorrerex.Solution.Leave.Api.Items;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    /// <summary>
    /// A leave type. Method "W" counts working days (Saturday and Sunday left out), "C" calendar
    /// days; Attach says the application needs a supporting document.
    /// </summary>
    public class LeaveCodeSeed
    {
        public string Code { get; set; }
        public string Text { get; set; }
        public string Method { get; set; }
        public bool Attach { get; set; }
    }

    /// <summary>
    /// An employee's days of one leave type this year: brought forward and entitled.
    /// </summary>
    public class LeaveEntitlement
    {
        public string EmpNo { get; set; }
        public string Code { get; set; }
        public double Bf { get; set; }
        public double Entitle { get; set; }
    }

    public class LeaveDay
    {
        public DateTime Date { get; set; }
        public double Unit { get; set; }
        public string AmPm { get; set; } = "";
    }

    /// <summary>
    /// A leave application. Status as the app's Leave Resource.ApprovalStatus: P pending, A
    /// approved, R rejected, W withdrawn, C cancelled.
    /// </summary>
    public class LeaveRecord
    {
        public int Id { get; set; }
        public string EmpNo { get; set; }
        public string Code { get; set; }
        public string Status { get; set; }
        public string Type { get; set; } = "";
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Reference { get; set; }
        public string Remark { get; set; }
        public string SupRemark { get; set; }
        public string CancelReason { get; set; }
        public string Approver { get; set; }
        public DateTime AppliedDate { get; set; }
        public string Attachment { get; set; }
        public List<LeaveDay> Days { get; set; } = new List<LeaveDay>();

        public double Units => Days.Sum(d => d.Unit);
    }

    public partial class Store
    {
        public List<LeaveCodeSeed> LeaveCodes { get; private set; }
        public List<LeaveEntitlement> LeaveEntitlements { get; private set; }
        public List<LeaveRecord> Leaves { get; private set; }

        /// <summary>
        /// Seed leave days are days of the current month, so the records stay in this year's
        /// lists and this month's calendar.
        /// </summary>
        partial void InitLeave()
        {
            JObject seed = Seed("leave.json");
            LeaveCodes = seed["Codes"].ToObject<List<LeaveCodeSeed>>();
            LeaveEntitlements = seed["Entitlements"].ToObject<List<LeaveEntitlement>>();
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Leaves = seed["Leaves"].Select(l =>
            {
                var record = l.ToObject<LeaveRecord>();
                record.Days = l["Days"].Select(d => new LeaveDay
                {
                    Date = month.AddDays((int)d["Day"] - 1),
                    Unit = (double?)d["Unit"] ?? 1,
                    AmPm = (string)d["AmPm"] ?? ""
                }).ToList();
                record.Start = record.Days.Min(d => d.Date);
                record.End = record.Days.Max(d => d.Date);
                record.AppliedDate = new[] { record.Start.AddDays(-7), DateTime.Today }.Min();
                return record;
            }).ToList();
        }

        public LeaveCodeSeed LeaveCode(string code) => LeaveCodes.FirstOrDefault(c => c.Code == code);

        /// <summary>
        /// An employee's figures of a leave type in a year: brought forward and entitled, their
        /// total, the approved days taken and the balance.
        /// </summary>
        public EntitleItem Entitle(Employee emp, LeaveCodeSeed code, int year)
        {
            LeaveEntitlement e = LeaveEntitlements.FirstOrDefault(x => x.EmpNo == emp.EmpNo && x.Code == code.Code) ?? new LeaveEntitlement();
            double taken = Leaves.Where(l => l.EmpNo == emp.EmpNo && l.Code == code.Code && l.Status == "A")
                .SelectMany(l => l.Days).Where(d => d.Date.Year == year).Sum(d => d.Unit);
            return new EntitleItem
            {
                LeaveDesc = code.Text,
                Desc = Lorrerex.Solution.Leave.Core.Resource.WorkMethodText(code.Method),
                Bf = e.Bf,
                Entitle = e.Entitle,
                Total = e.Bf + e.Entitle,
                Taken = taken,
                Balance = e.Bf + e.Entitle - taken
            };
        }

        /// <summary>
        /// Those whose leave an employee sees beside his own: his supervisor's team and his own.
        /// </summary>
        public IEnumerable<Employee> Team(Employee emp)
        {
            return Employees.Where(e => e == emp || e.Supervisor == emp.EmpNo || (emp.Supervisor != null && e.Supervisor == emp.Supervisor));
        }
    }
}
