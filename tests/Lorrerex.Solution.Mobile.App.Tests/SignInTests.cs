using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    public class SignInTests : AppTest
    {
        [Fact]
        public void FirstStartAsksForTheServerThenSignsInToModules()
        {
            Assert.Contains("page: Splash", Screen);
            Do($"type txtServer {ApiUrl}", "tap btnSave");
            Assert.Contains("page: SignIn", Screen);

            SignIn("E001", "alice123");

            Assert.Contains("page: MainTab > Index \"Modules\"", Screen);
            Assert.Contains("*Modules", Screen);
        }
    }
}
