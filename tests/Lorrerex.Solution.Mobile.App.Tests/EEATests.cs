/*
 * Checks E001's EEA forms page. A form type and year are picked and previewed behind a password,
 * then downloaded as a PDF into Phone.DownloadFolder. It also checks the prompt shown when no type
 * is picked.
 */
using Xamarin.Forms;
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    public class EEATests : AppTest
    {
        [Fact]
        public void EmployeePreviewsAFormOfTheChosenTypeAndYearAndDownloadsIt()
        {
            // A year the year picker offers; the same text must appear in the file name and in the
            // PDF.
            string year = (DateTime.Today.Year - 2).ToString();
            SignIn("E001", "alice123");
            OpenMenu("EEA", 0);
            Assert.Contains("ddlType: <EA Form> of EA Form | Slip Jawapan | BIK Tax Exemption Appendix | Pay History Report", Screen);

            Do("pick ddlType Slip Jawapan", $"pick ddlYearMonthCycle {year}", "type txtPassword alice-e", "tap btnPreview");
            Assert.Contains("NavigationPage > Download", Screen);
            Do("tap btnDownload");
            Assert.Contains("A copy of the selected payslip is downloaded into your device.", Screen);

            string file = Assert.Single(Directory.GetFiles(Phone.DownloadFolder));
            // The name is today's day and month as ddMM, followed by the picked year.
            Assert.Equal($"PaySlip_{DateTime.Now:ddMM}{year}.pdf", Path.GetFileName(file));
            string pdf = File.ReadAllText(file);
            Assert.StartsWith("%PDF-", pdf);
            Assert.Contains("(Slip Jawapan)", pdf);
            Assert.Contains($"(Year: {year})", pdf);
            Assert.Contains("(Employee: E001 Alice Tan)", pdf);
        }

        [Fact]
        public void PreviewWithNoFormTypePickedShowsTheAppsPrompt()
        {
            SignIn("E001", "alice123");
            OpenMenu("EEA", 0);
            var type = Phone.Find<Picker>("ddlType");
            // Clearing the default EA Form choice on the UI thread makes the preview run with no
            // type picked.
            Phone.OnUi(() => type.SelectedIndex = -1);

            Do("type txtPassword alice-e", "tap btnPreview");

            Assert.Contains("dialog: alert \"Alert\": Please Select Form Type [OK]", Screen);
        }
    }
}
