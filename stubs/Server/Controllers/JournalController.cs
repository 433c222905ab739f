// Stand-in for the backend Web API: the clock journal (scans, their offices and photos).
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;

namespace Stubs.Server.Controllers
{
    public class JournalController : BaseController
    {
        /// <summary>
        /// The office whose Wi-Fi is the one named; an empty location when no office has it.
        /// </summary>
        public LocationResponse GetLocation(LocationRequest request)
        {
            Auth(request);
            string wifi = request.LocationParam?.Query.WifiId;
            LocationItem office = Store.Locations.FirstOrDefault(l => !string.IsNullOrEmpty(wifi) && l.WifiId == wifi);
            return Ok(new LocationResponse { Location = office ?? new LocationItem() });
        }

        /// <summary>
        /// Keeps a scan in the journal and computes the day's timesheet again. The scan needs a
        /// place, and an employee may only clock for the employees of his role.
        /// </summary>
        public ScanResponse Scan(ScanRequest request)
        {
            Session session = Auth(request);
            ScanItem scan = request.ScanItem ?? throw new Refusal("Nothing to submit.");
            if (!Store.EmpsFor(session.Emp, Role(session, request)).Any(e => e.EmpNo == scan.EmpNo))
                throw new Refusal("You may not clock in or out for this employee.");
            if (string.IsNullOrEmpty(scan.Latitude) || string.IsNullOrEmpty(scan.Longitude))
                throw new Refusal("Your location is unknown.");
            if (!DateTime.TryParse(scan.Date, out DateTime date) || !TimeSpan.TryParse(scan.Time, out TimeSpan time))
                throw new Refusal("Invalid date or time.");
            int? imageId = int.TryParse(scan.ImageId, out int id) ? id : null;
            Store.Clock(new JournalItem
            {
                EmpNo = scan.EmpNo,
                DateTime = date.Date + new TimeSpan(time.Hours, time.Minutes, time.Seconds),
                InOut = scan.InOut,
                JobNo = scan.JobNo,
                ActivityNo = scan.ActivityNo,
                TaskNo = scan.TaskNo,
                Location = scan.Location,
                WifiId = scan.WifiId,
                ImageId = imageId
            });
            return Ok(new ScanResponse());
        }

        /// <summary>
        /// Keeps the photo taken before a scan and answers its id.
        /// </summary>
        public ScanImageResponse InsertImage(IFormFile file, ScanImageRequest request)
        {
            Auth(request);
            if (file == null) throw new Refusal("Photo uploaded failed.");
            using var content = new MemoryStream();
            file.CopyTo(content);
            var image = new JournalImageItem { Id = Store.JournalImages.Count + 1, FileName = "files/" + Store.SaveFile(file.FileName, content.ToArray()) };
            Store.JournalImages.Add(image);
            return Ok(new ScanImageResponse { Id = image.Id });
        }

        /// <summary>
        /// The scans between the two times, of the employee asked for or of all the user may see.
        /// </summary>
        public JournalResponse Get(JournalRequest request)
        {
            Session session = Auth(request);
            var q = request.JournalParam?.Query ?? new Lorrerex.Solution.TimeSheet.Api.Params.JournalParam.Querys();
            var emps = Store.EmpsFor(session.Emp, Role(session, request)).Select(e => e.EmpNo).ToList();
            var journals = Store.Journals.Where(j => emps.Contains(j.EmpNo)
                    && (string.IsNullOrEmpty(q.EmpNo) || j.EmpNo == q.EmpNo)
                    && (q.GreaterEqualDateTime == null || j.DateTime >= q.GreaterEqualDateTime)
                    && (q.LesserEqualDateTime == null || j.DateTime <= q.LesserEqualDateTime))
                .OrderBy(j => j.DateTime);
            return Ok(new JournalResponse { Journals = new(journals) });
        }

        /// <summary>
        /// The photo of a scan the user may see.
        /// </summary>
        public JournalImageResponse GetImage(JournalImageRequest request)
        {
            Session session = Auth(request);
            int? id = request.JournalImageParam?.Query.Id;
            var emps = Store.EmpsFor(session.Emp, Role(session, request)).Select(e => e.EmpNo).ToList();
            JournalImageItem image = Store.JournalImages.FirstOrDefault(i => i.Id == id
                && Store.Journals.Any(j => j.ImageId == id && emps.Contains(j.EmpNo)));
            if (image == null) throw new Refusal("No photo found.");
            return Ok(new JournalImageResponse { Images = new() { image } });
        }
    }
}
