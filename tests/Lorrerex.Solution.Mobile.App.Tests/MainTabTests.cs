using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    public class MainTabTests : AppTest
    {
        [Fact]
        public void MenuListsTheModulesItemsByRoleAndOpensThePage()
        {
            SignIn("E004", "dina123");
            OpenMenu("Hris", 0);
            // Dina holds both the employee and the HR role in Hris, so the side menu groups its
            // rows under both headers.
            Do("menu open");
            Assert.Contains("# Employee", Screen);
            Assert.Contains("# HR", Screen);

            // Row 2 is the first row under the HR header.
            Do("row lvMenu 2");
            Assert.Contains("> NavigationPage > FestivalLoanView \"Approve Festival Loan\"", Screen);
        }

        [Fact]
        public void ProfileShowsTheEmployeeAndUploadsATakenPhoto()
        {
            SignIn("E001", "alice123");
            Do("tab Profile");
            Assert.Contains("lblEmpName: \"Alice Tan\"", Screen);
            Assert.Contains("valJobGrade: \"G3\"", Screen);

            string photo = Path.Combine(DataFolder, "me.png");
            // A small image file is written into the data folder for the photo command to hand to
            // the take-photo button.
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
            Do($"photo {photo}", "tap btnTakePhoto");
            Assert.Contains("Photo uploaded.", Screen);

            string kept = Store.Emp("E001").PhotoPath;
            Assert.StartsWith("files/", kept);
            Do("answer ok", "tab Logout", "tab Profile");
            // The image URL is the server root, which is ApiUrl without "/api", followed by the
            // relative path the store kept; leaving and returning to Profile reloads it.
            Assert.Contains($"imgEmp: image {ApiUrl.Replace("/api", "")}/{kept}", Screen);
        }

        [Fact]
        public void ChangedPeriodShowsInTheMenuAndTravelsWithTheRequests()
        {
            SignIn("E001", "alice123");
            Do("tab Settings", "menu open", "row lvSettingMenu 0");
            Do("pick ddlYears 2025", "pick ddlMonths 03", "tap btnSubmit");
            Assert.Contains("Period has been changed.", Screen);

            Do("answer ok", "tab Modules", "menu open");
            Assert.Contains("lblPeriod: \"Period: 202503\"", Screen);
            Assert.Contains(Store.Sessions.Values, s => s.Emp.EmpNo == "E001" && s.Period == "202503");

            // Clearing the sessions makes the server forget the token, so the next period change
            // is refused and the period shown stays at 202503.
            Store.Sessions.Clear();
            Do("menu close", "tab Settings", "menu open", "row lvSettingMenu 0", "pick ddlYears 2025", "pick ddlMonths 04", "tap btnSubmit");
            Assert.Contains("dialog: alert \"Alert\": Your session has expired. Please sign in again.", Screen);
            Do("answer ok", "tab Modules", "menu open");
            Assert.Contains("lblPeriod: \"Period: 202503\"", Screen);
        }

        [Fact]
        public void SwitchedLanguageTranslatesByPageThenByVocabulary()
        {
            SignIn("E001", "alice123");
            Do("tab Settings", "pick ddlLanguage Bahasa Melayu");

            Do("tab Profile");
            Assert.Contains("lblDepartment: \"Jabatan\"", Screen);
            // The Occupation label has no Malay text applied and keeps its English wording.
            Assert.Contains("lblOccupation: \"Occupation:\"", Screen);
            Do("tab Logout");
            Assert.Contains("lblLogout: \"Log Keluar\"", Screen);
        }

        [Fact]
        public void RememberSignInOffAsksToLogOut()
        {
            SignIn("E001", "alice123");
            Do("tab Settings", "tap optSaveSignIn");
            Assert.Contains("Proceed to logout?", Screen);

            Do("answer Confirm");
            Assert.Contains("page: SignIn", Screen);
            // Confirming the logout also empties the saved sign-in setting.
            Assert.Empty(Lorrerex.Solution.Mobile.App.Helpers.AppSetting.SaveSignIn);
        }

        [Fact]
        public void LogoutReturnsToSignInAndForgetsTheSession()
        {
            SignIn("E001", "alice123");
            Do("tab Logout", "tap btnSignOut", "answer Confirm");
            Assert.Contains("page: SignIn", Screen);

            // Starting again on the same data folder still lands on SignIn, so the forgotten
            // session does not survive on disk.
            Restart();
            Assert.Contains("page: SignIn", Screen);
        }

        [Fact]
        public void LinkOpensItsPageAndNotificationOpensTheDashboard()
        {
            SignIn("E001", "alice123");
            // The link names the Leave module and its ApplyLeave page, and the app opens that page
            // directly.
            Do("link m=Leave&l=ApplyLeave&r=emp&e=E001&c=LRX");
            Assert.Contains("> Apply \"Apply Leave\"", Screen);

            Do("notify");
            Assert.Contains("*Dashboard", Screen);
        }
    }
}
