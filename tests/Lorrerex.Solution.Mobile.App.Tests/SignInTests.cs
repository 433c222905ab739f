/*
 * Sign-in tests that drive the app through AppTest: commands go in through Do or SignIn, and each
 * step is checked against Screen, the printed form of the current page and any open dialog. They
 * cover the first-start server prompt, refused and empty input, the supervisor's one-time code,
 * reuse of the saved token on restart, and the forced change of a temporary password.
 */
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    public class SignInTests : AppTest
    {
        [Fact]
        public void FirstStartAsksForTheServerThenSignsInToModules()
        {
            // A first start has no saved server, so Splash asks for the URL before SignIn appears.
            Assert.Contains("page: Splash", Screen);
            Do($"type txtServer {ApiUrl}", "tap btnSave");
            Assert.Contains("page: SignIn", Screen);

            SignIn("E001", "alice123");

            Assert.Contains("page: MainTab > Index \"Modules\"", Screen);
            Assert.Contains("*Modules", Screen);
        }

        [Fact]
        public void SignInShowsTheServersRefusalAndTheAppsOwnPrompt()
        {
            SignIn("E001", "wrong");
            Assert.Contains("dialog: alert \"Alert\": Invalid company, user id or password.", Screen);

            // An empty password is caught by the app itself, before any request is made.
            Do("answer ok", "type txtPassword ", "tap Login");
            Assert.Contains("dialog: alert \"Alert\": Please input Password.", Screen);
            Do("answer ok");
            Assert.Contains("page: SignIn", Screen);
        }

        [Fact]
        public void SupervisorSignsInWithTheOneTimeCode()
        {
            SignIn("E002", "bob123");
            Assert.Contains("page: TwoFA", Screen);

            // A code that can never match: 111111 if the real one is 000000, otherwise 000000.
            TypeCode("000000" == Otp("E002") ? "111111" : "000000");
            Do("tap btnLogin");
            Assert.Contains("dialog: alert \"Alert\": Wrong OTP", Screen);

            Do("answer ok");
            TypeCode(Otp("E002"));
            Do("tap btnLogin");
            Assert.Contains("page: MainTab > Index \"Modules\"", Screen);
        }

        [Fact]
        public void RestartWithTheSavedTokenOpensMainTabWithoutSigningIn()
        {
            SignIn("E001", "alice123");

            Restart();

            Assert.Contains("page: MainTab > Index \"Modules\"", Screen);
            Do("tab Logout");
            Assert.Contains("txtEmpNo: \"E001\"", Screen);
        }

        [Fact]
        public void ForgottenPasswordIsResetAndTheTemporaryOneMustBeChanged()
        {
            Do($"type txtServer {ApiUrl}", "tap btnSave", "tap Forgot Password?");
            Do("type txtCompany LRX", "type txtUserID E001", "type txtNric 900101-01-1111", "tap btnSubmit");
            Assert.Contains("A temporary password has been sent", Screen);
            Do("answer ok");
            Assert.Contains("page: SignIn", Screen);

            // The temporary password exists only in the Store, so it is read from there, and
            // signing in with it forces the ChangePassword modal.
            SignIn("E001", Store.Emp("E001").Password);
            Assert.Contains("page: [modal] ChangePassword", Screen);
            Do("type txtNewPassword secret9", "type txtConfirmPassword secret9", "tap btnSubmit");
            Assert.Contains("Password has been changed.", Screen);
            Do("answer ok");

            SignIn("E001", "secret9");
            Assert.Contains("page: MainTab > Index \"Modules\"", Screen);
        }
    }
}
