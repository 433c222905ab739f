// Stand-in for the backend's yearly statements (EA forms and the like): the years, form types and the company's switches.
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public partial class Store
    {
        /// <summary>
        /// How many past years (before this one) the forms go back, never before the year of hire.
        /// </summary>
        public int EEAYears { get; private set; }
        /// <summary>
        /// HidDDLreport, HidEaTaxExempt, PayHistory, HidSlipJawapan: "1" hides the type picker, hides
        /// the BIK appendix, offers the pay history report, hides the Slip Jawapan.
        /// </summary>
        public Dictionary<string, string> EEAToken { get; private set; }
        /// <summary>
        /// The form types by key, with their titles.
        /// </summary>
        public Dictionary<string, string> EEATypes { get; private set; }

        partial void InitEEA()
        {
            JObject seed = Seed("eea.json");
            EEAYears = (int)seed["Years"];
            EEAToken = seed["Token"].ToObject<Dictionary<string, string>>();
            EEATypes = seed["Types"].ToObject<Dictionary<string, string>>();
        }

        /// <summary>
        /// The years an employee has forms for, newest first.
        /// </summary>
        public List<string> EEAYearsOf(Employee emp)
        {
            int hired = emp.HiredDate?.Year ?? DateTime.Today.Year - EEAYears;
            return Enumerable.Range(1, EEAYears).Select(n => DateTime.Today.Year - n).Where(y => y >= hired).Select(y => y.ToString()).ToList();
        }
    }
}
