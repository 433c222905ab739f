/*
 * Carries the input for one clock scan. Every field except the two temperatures is a string, so
 * date, time, coordinates and ImageId have to be parsed by whoever reads them. The temperatures
 * are int? and stay null unless set.
 */
namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class ScanItem
    {
        public string EmpNo { get; set; }
        public string InOut { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string Location { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string JobNo { get; set; }
        public string SubCategory { get; set; }
        public string ActivityNo { get; set; }
        public string TaskNo { get; set; }
        public string Ip { get; set; }
        public string DeviceId { get; set; }
        public string WifiId { get; set; }
        public string ImageId { get; set; }
        public int? Temperature1 { get; set; }
        public int? Temperature2 { get; set; }
    }
}
