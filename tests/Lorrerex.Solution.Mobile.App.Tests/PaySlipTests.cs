/*
 * Tests of the payslip viewer. The user picks a year and pay cycle, keys in the payslip password
 * and previews, then downloads a PDF into the phone's download folder. A user with two-factor
 * sign-in enters a one-time code first, and a wrong password shows the server's message with
 * nothing saved.
 */
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    public class PaySlipTests : AppTest
    {
        [Fact]
        public void EmployeePreviewsAPayslipOfAnotherYearAndDownloadsIt()
        {
            // Thirteen months back always lands in an earlier year, so the year picker must change
            // before the cycle is picked. The cycle is the year followed by the two-digit month.
            DateTime month = DateTime.Today.AddMonths(-13);
            string cycle = month.ToString("yyyyMM");
            SignIn("E001", "alice123");
            OpenMenu("PaySlip", 0);
            Assert.Contains("lbWelcome: \"Payslip Viewer\"", Screen);

            Do($"pick ddlYear {month.Year}", $"pick ddlCycle {cycle}", "type txtPassword alice-e", "tap btnPreview");
            Assert.Contains("NavigationPage > Download", Screen);
            Do("tap btnDownload");
            Assert.Contains("A copy of the selected payslip is downloaded into your device.", Screen);

            string file = Assert.Single(Directory.GetFiles(Phone.DownloadFolder));
            // The file name is PaySlip_, today's day and month, then the cycle. For example, day
            // 05 of month 11 with cycle 202310 gives PaySlip_0511202310.pdf.
            Assert.Equal($"PaySlip_{DateTime.Now:ddMM}{cycle}.pdf", Path.GetFileName(file));
            string pdf = File.ReadAllText(file);
            Assert.StartsWith("%PDF-", pdf);
            Assert.Contains($"(Pay cycle: {cycle})", pdf);
            Assert.Contains("(Employee: E001 Alice Tan)", pdf);
        }

        [Fact]
        public void SupervisorWithTwoFactorSignInEntersTheCodeBeforeTheSlip()
        {
            SignInBob();
            OpenMenu("PaySlip", 0);

            Do("type txtPassword bob-e", "tap btnPreview");
            Assert.Contains("TwoFA \"Two FA\"", Screen);
            // The code from Otp for E002 is typed into the Two FA page, and btnLogin goes on to
            // the slip.
            Do($"type txtPin {Otp("E002")}", "tap btnLogin");
            Assert.Contains("NavigationPage > Download", Screen);
            Do("tap btnDownload");

            string pdf = File.ReadAllText(Assert.Single(Directory.GetFiles(Phone.DownloadFolder)));
            Assert.Contains("(Employee: E002 Bob Lim)", pdf);
        }

        [Fact]
        public void AWrongPasswordShowsTheServersMessageAndNoSlip()
        {
            SignIn("E001", "alice123");
            OpenMenu("PaySlip", 0);

            Do("type txtPassword bob-e", "tap btnPreview");

            // The dialog is read directly: two lines joined by Environment.NewLine. The page stays
            // on View Payslip and no file is downloaded.
            Assert.Equal("Password is incorrect." + Environment.NewLine + "Please key in your payslip password.", Phone.OpenDialogNow.Message);
            Do("answer ok");
            Assert.Contains("View \"View Payslip\"", Screen);
            Assert.Empty(Directory.GetFiles(Phone.DownloadFolder));
        }
    }
}
