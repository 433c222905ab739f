// Stand-in for the backend's TimeSheet tables: offices, shifts, work groups, page tokens, the clock journal and the timesheets computed from it.
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    /// <summary>
    /// A job the clock-in page offers, with its sub-categories (code → text).
    /// </summary>
    public class JobSeed : OptionItem
    {
        public Dictionary<string, string> SubCategories { get; set; } = new Dictionary<string, string>();
    }

    public partial class Store
    {
        /// <summary>The offices, each with its Wi-Fi name and coordinates.</summary>
        public List<LocationItem> Locations { get; private set; }
        /// <summary>Work groups: Value is the code (WG1, WG2), Text what the pickers show.</summary>
        public List<OptionItem> WorkGroups { get; private set; }
        /// <summary>The shifts of each work group (DAY 09:00–18:00, NIGHT 21:00–06:00).</summary>
        public List<ShiftItem> Shifts { get; private set; }
        /// <summary>Each employee's work group and usual shift.</summary>
        public Dictionary<string, ShiftItem> EmpShifts { get; private set; }
        public List<JobSeed> Jobs { get; private set; }
        /// <summary>The employees whose clock-in page asks for a job.</summary>
        public List<string> JobNoFor { get; private set; }
        public List<JournalItem> Journals { get; private set; } = new List<JournalItem>();
        public List<JournalImageItem> JournalImages { get; } = new List<JournalImageItem>();
        /// <summary>One row per employee and day: first in, last out and the hours, with its status.</summary>
        public List<TimeSheetItem> TimeSheets { get; } = new List<TimeSheetItem>();
        /// <summary>The attachment kept with a timesheet (its id → the uploaded file's name).</summary>
        public Dictionary<int, string> TimeSheetFiles { get; } = new Dictionary<int, string>();

        /// <summary>The TimeSheet page tokens: Default, and an employee's own values by his number.</summary>
        public Dictionary<string, Dictionary<string, string>> TimeSheetTokens { get; private set; }

        partial void InitTimeSheet()
        {
            JObject seed = Seed("timesheet.json");
            Locations = seed["Locations"].ToObject<List<LocationItem>>();
            WorkGroups = seed["WorkGroups"].ToObject<List<OptionItem>>();
            Shifts = seed["Shifts"].ToObject<List<ShiftItem>>();
            EmpShifts = seed["EmpShifts"].ToObject<Dictionary<string, ShiftItem>>();
            Jobs = seed["Jobs"].ToObject<List<JobSeed>>();
            JobNoFor = seed["JobNoFor"].ToObject<List<string>>();
            TimeSheetTokens = seed["PageTokens"].ToObject<Dictionary<string, Dictionary<string, string>>>();
            foreach (JToken scan in seed["Journal"])
            {
                LocationItem office = Locations.First(l => l.WifiId == (string)scan["WifiId"]);
                Clock(new JournalItem
                {
                    EmpNo = (string)scan["EmpNo"],
                    DateTime = DateTime.Today.AddDays((int)scan["Day"]) + TimeSpan.Parse((string)scan["Time"]),
                    InOut = (string)scan["InOut"],
                    Location = office.Location,
                    WifiId = office.WifiId
                });
            }
            foreach (JToken status in seed["Statuses"])
            {
                TimeSheetItem row = TimeSheets.First(t => t.EmpNo == (string)status["EmpNo"] && t.Date == DateTime.Today.AddDays((int)status["Day"]));
                row.Status = (string)status["Status"];
                row.SupRemark = (string)status["SupRemark"];
                row.ApprovedBy = (string)status["ApprovedBy"];
            }
        }

        /// <summary>
        /// The page tokens for an employee: the defaults with his own values over them.
        /// </summary>
        public Dictionary<string, string> PageTokens(string empNo)
        {
            var tokens = new Dictionary<string, string>(TimeSheetTokens["Default"]);
            if (empNo != null && TimeSheetTokens.TryGetValue(empNo, out var own))
                foreach (var pair in own) tokens[pair.Key] = pair.Value;
            return tokens;
        }

        /// <summary>
        /// Keeps a scan in the journal and computes that employee's timesheet for the day again.
        /// </summary>
        public JournalItem Clock(JournalItem scan)
        {
            scan.Id = Journals.Count + 1;
            scan.EmpName = Emp(scan.EmpNo).EmpName;
            scan.HasImage = scan.ImageId != null;
            Journals.Add(scan);

            DateTime date = scan.DateTime.Value.Date;
            TimeSheetItem row = TimeSheets.FirstOrDefault(t => t.EmpNo == scan.EmpNo && t.Date == date);
            if (row == null)
            {
                EmpShifts.TryGetValue(scan.EmpNo, out ShiftItem usual);
                row = new TimeSheetItem
                {
                    Id = TimeSheets.Count + 1,
                    EmpNo = scan.EmpNo,
                    EmpName = scan.EmpName,
                    Date = date,
                    WorkGroup = usual?.WorkGroup,
                    Shift = usual?.Shift,
                    ActualShift = usual?.Shift
                };
                TimeSheets.Add(row);
            }
            var day = Journals.Where(j => j.EmpNo == scan.EmpNo && j.DateTime.Value.Date == date).ToList();
            row.TimeIn = day.Where(j => j.InOut == "In").Select(j => (TimeSpan?)j.DateTime.Value.TimeOfDay).Min();
            row.TimeOut = day.Where(j => j.InOut == "Out").Select(j => (TimeSpan?)j.DateTime.Value.TimeOfDay).Max();
            row.Status = "Pending";
            ComputeHours(row);
            return scan;
        }

        public ShiftItem FindShift(string workGroup, string shift)
        {
            return Shifts.FirstOrDefault(s => s.Shift == shift && (workGroup == null || s.WorkGroup == workGroup))
                ?? Shifts.FirstOrDefault(s => s.Shift == shift);
        }

        /// <summary>
        /// The hours of a row from its time in and out against its actual shift: work = out − in,
        /// normal = the part inside the shift, late = in after the shift's start, undertime = out
        /// before its end, overtime = out after its end. A time out earlier than the time in is on
        /// the next day (a night shift).
        /// </summary>
        public void ComputeHours(TimeSheetItem row)
        {
            row.WeekDay = row.Date.Value.ToString("ddd");
            row.Title = row.Date.Value.ToString("MMMM yyyy");
            row.ShortTitle = row.Date.Value.ToString("MMM");
            row.WorkHours = row.NormalHours = row.LateHours = row.UndertimeHours = row.OtHrs1 = 0;
            row.TimeText = $"{Hhmm(row.TimeIn)} - {Hhmm(row.TimeOut)}";
            row.HourText = "";
            ShiftItem shift = FindShift(row.WorkGroup, row.ActualShift ?? row.Shift);
            if (row.TimeIn == null || row.TimeOut == null || shift == null) return;

            TimeSpan start = shift.TimeIn.Value, end = shift.TimeOut.Value;
            if (end <= start) end += TimeSpan.FromDays(1);
            TimeSpan timeIn = row.TimeIn.Value, timeOut = row.TimeOut.Value;
            if (timeOut < timeIn) timeOut += TimeSpan.FromDays(1);

            row.WorkHours = Hours(timeOut - timeIn);
            row.NormalHours = Hours(Min(timeOut, end) - Max(timeIn, start));
            row.LateHours = Hours(timeIn - start);
            row.UndertimeHours = Hours(end - timeOut);
            row.OtHrs1 = Hours(timeOut - end);
            var parts = new List<string> { $"NM({row.NormalHours:0.##})" };
            if (row.OtHrs1 > 0) parts.Add($"OT({row.OtHrs1:0.##})");
            if (row.LateHours > 0) parts.Add($"LT({row.LateHours:0.##})");
            if (row.UndertimeHours > 0) parts.Add($"UT({row.UndertimeHours:0.##})");
            row.HourText = string.Join(" ", parts);
        }

        private static string Hhmm(TimeSpan? time) => time == null ? "--:--" : time.Value.ToString(@"hh\:mm");

        private static double Hours(TimeSpan span) => span <= TimeSpan.Zero ? 0 : Math.Round(span.TotalHours, 2);

        private static TimeSpan Min(TimeSpan a, TimeSpan b) => a < b ? a : b;

        private static TimeSpan Max(TimeSpan a, TimeSpan b) => a > b ? a : b;
    }
}
