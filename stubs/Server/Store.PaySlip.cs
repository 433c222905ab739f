// Stand-in for the backend's payroll records: who has payslips for which pay cycles, and the PDF and picture made of a document.
using System.Text;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public partial class Store
    {
        /// <summary>
        /// The pay cycles (yyyyMM) each employee has a payslip for, newest first.
        /// </summary>
        public Dictionary<string, List<string>> PaySlipCycles { get; } = new Dictionary<string, List<string>>();

        /// <summary>
        /// payslip.json gives each employee the number of past pay cycles (months before this one)
        /// he was paid in.
        /// </summary>
        partial void InitPaySlip()
        {
            JObject seed = Seed("payslip.json");
            DateTime thisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            foreach (var cycles in seed["Cycles"].ToObject<Dictionary<string, int>>())
            {
                PaySlipCycles[cycles.Key] = Enumerable.Range(1, cycles.Value).Select(n => thisMonth.AddMonths(-n).ToString("yyyyMM")).ToList();
            }
        }

        /// <summary>
        /// A one-page PDF showing the lines.
        /// </summary>
        public static byte[] Pdf(params string[] lines)
        {
            var text = new StringBuilder("BT /F1 14 Tf 50 780 Td");
            foreach (string line in lines)
            {
                text.Append(" (").Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj 0 -20 Td");
            }
            text.Append(" ET");
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// The picture of a document the app shows before it is saved: a 1x1 PNG.
        /// </summary>
        public static byte[] DocumentImage { get; } = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/x8AAwMCAO+ip1sAAAAASUVORK5CYII=");
    }
}
