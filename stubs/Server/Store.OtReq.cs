// Stand-in for the backend's overtime request and duty roster tables (TimeSheet): the requests with their status, and each employee's shift per day.
using Lorrerex.Solution.TimeSheet.Api.Items;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    /// <summary>
    /// An overtime request. Status is the approval code: P pending, A approved, R rejected,
    /// W withdrawn, D deleted.
    /// </summary>
    public class OtReqRecord
    {
        public int Id { get; set; }
        public string EmpNo { get; set; }
        public DateTime Date { get; set; }
        public TimeSpan? TimeIn { get; set; }
        public TimeSpan? TimeOut { get; set; }
        public double ReqHrs { get; set; }
        public double BreakHrs { get; set; }
        public string Remark { get; set; }
        public string SupRemark { get; set; }
        public string Status { get; set; }
        public string CurrentApprover { get; set; }
        public string SubmittedBy { get; set; }
        public string ApprovedBy { get; set; }
    }

    /// <summary>
    /// One employee's day on the duty roster.
    /// </summary>
    public class DutyDay
    {
        public int Id { get; set; }
        public string EmpNo { get; set; }
        public DateTime Date { get; set; }
        public string WorkGroup { get; set; }
        public string Shift { get; set; }
    }

    public partial class Store
    {
        public List<OtReqRecord> OtReqs { get; } = new List<OtReqRecord>();
        public List<DutyDay> Roster { get; } = new List<DutyDay>();
        /// <summary>Tokens of the OT request and duty pages (HoursDuration, CalEditBackDate).</summary>
        public Dictionary<string, string> OtReqTokens { get; private set; }
        /// <summary>The break taken out of an overtime span longer than BreakAfterHrs.</summary>
        public double BreakHrs { get; private set; }
        public double BreakAfterHrs { get; private set; }

        /// <summary>
        /// otreq.json: the roster covers RosterDays (days from today) with each employee's usual
        /// work group and shift (EmpShifts), then its changes; the requests' days are days from today.
        /// </summary>
        partial void InitOtReq()
        {
            JObject seed = Seed("otreq.json");
            OtReqTokens = seed["Tokens"].ToObject<Dictionary<string, string>>();
            BreakHrs = (double)seed["Break"]["Hrs"];
            BreakAfterHrs = (double)seed["Break"]["AfterHrs"];
            int[] days = seed["RosterDays"].ToObject<int[]>();
            foreach (var usual in EmpShifts)
                for (int day = days[0]; day <= days[1]; day++)
                    Roster.Add(new DutyDay { Id = Roster.Count + 1, EmpNo = usual.Key, Date = DateTime.Today.AddDays(day), WorkGroup = usual.Value.WorkGroup, Shift = usual.Value.Shift });
            foreach (JToken change in seed["RosterChanges"])
            {
                DutyDay duty = Roster.First(d => d.EmpNo == (string)change["EmpNo"] && d.Date == DateTime.Today.AddDays((int)change["Day"]));
                duty.WorkGroup = (string)change["WorkGroup"];
                duty.Shift = (string)change["Shift"];
            }
            foreach (JToken req in seed["OtReqs"])
            {
                var record = new OtReqRecord
                {
                    Id = OtReqs.Count + 1,
                    EmpNo = (string)req["EmpNo"],
                    Date = DateTime.Today.AddDays((int)req["Day"]),
                    TimeIn = TimeSpan.Parse((string)req["TimeIn"]),
                    TimeOut = TimeSpan.Parse((string)req["TimeOut"]),
                    Remark = (string)req["Remark"],
                    SupRemark = (string)req["SupRemark"],
                    Status = (string)req["Status"],
                    SubmittedBy = (string)req["EmpNo"]
                };
                OtReqHours(record);
                record.CurrentApprover = record.Status == "P" ? OtApprover(record.EmpNo) : null;
                record.ApprovedBy = record.Status == "A" ? OtApprover(record.EmpNo) : null;
                OtReqs.Add(record);
            }
        }

        /// <summary>
        /// The hours of a request: time out − time in (a time out before the time in is on the next
        /// day), less the break when the span is longer than BreakAfterHrs.
        /// </summary>
        public void OtReqHours(OtReqRecord record)
        {
            TimeSpan span = record.TimeOut.Value - record.TimeIn.Value;
            if (span < TimeSpan.Zero) span += TimeSpan.FromDays(1);
            record.BreakHrs = span.TotalHours > BreakAfterHrs ? BreakHrs : 0;
            record.ReqHrs = Math.Round(span.TotalHours - record.BreakHrs, 2);
        }

        /// <summary>
        /// Who approves an employee's overtime: his supervisor, else the first HR of TimeSheet.
        /// </summary>
        public string OtApprover(string empNo)
        {
            return Emp(empNo).Supervisor ?? Employees.First(e => e.RolesIn("TimeSheet").Contains("hr")).EmpNo;
        }
    }
}
