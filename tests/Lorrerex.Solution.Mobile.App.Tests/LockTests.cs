/*
 * Scripted tests of the app lock. Each test turns on the passcode or fingerprint switch in
 * Settings and keys the code twice. It then sleeps and resumes the app and checks whether the
 * passcode page appears, how wrong codes are counted and what happens after too many. Enter turns
 * a digit string into keypad taps, so every code goes through the same buttons a user presses.
 * AppSetting is read and written directly to check the attempt counter and the stored token, and
 * to move the sleep time back.
 */
using Lorrerex.Solution.Mobile.App.Helpers;
using Xunit;

namespace Lorrerex.Solution.Mobile.App.Tests
{
    public class LockTests : AppTest
    {
        /// <summary>
        /// xUnit builds a new instance for each Fact, so this sign-in runs before every test and
        /// each one starts signed in as E001.
        /// </summary>
        public LockTests()
        {
            SignIn("E001", "alice123");
        }

        [Fact]
        public void PasscodeSetInSettingsIsAskedOnWaking()
        {
            Do("tab Settings", "tap optPasscode");
            Assert.Contains("PasscodePage", Screen);
            // Setting the code takes it twice. A second entry that differs (5678) shows the
            // wrong-passcode message, and keying 1234 again then switches the option on.
            Enter("1234");
            Enter("5678");
            Assert.Contains("lblMessage: \"Wrong passcode.\"", Screen);
            Enter("1234");
            Assert.Contains("optPasscode: switch on", Screen);

            Do("sleep", "resume");
            Assert.Contains("page: PasscodePage", Screen);
            Enter("1111");
            Assert.Contains("lblMessage: \"Wrong passcode.\"", Screen);
            // One wrong code on waking leaves the attempt count at 1, and the right code then
            // resets it to 0.
            Assert.Equal(1, AppSetting.PasscodeAttemptCount);

            Enter("1234");
            Assert.Contains("MainTab", Screen);
            Assert.Equal(0, AppSetting.PasscodeAttemptCount);
        }

        [Fact]
        public void FingerprintThatPassesOpensMainTab()
        {
            Do("tab Settings", "tap optBioAuth");
            Enter("2468");
            Enter("2468");

            // The fingerprint result is chosen before sleeping, and the wait after resume lets the
            // fingerprint check finish before the screen is read.
            Do("finger ok", "sleep", "resume", "wait 1500");
            Assert.Contains("MainTab > Index", Screen);
        }

        [Fact]
        public void FingerprintThatFailsLeavesThePasscode()
        {
            Do("tab Settings", "tap optBioAuth");
            Enter("2468");
            Enter("2468");

            // A failed fingerprint falls back to the passcode page, where the code set earlier
            // still opens the app.
            Do("finger fail", "sleep", "resume", "wait 1500");
            Assert.Contains("page: PasscodePage", Screen);
            Enter("2468");
            Assert.Contains("MainTab", Screen);
        }

        [Fact]
        public void LockIsDueOnlyAfterTheLockMinutes()
        {
            Do("tab Settings", "tap optPasscode");
            Enter("1234");
            Enter("1234");
            // Five lock minutes are typed before sleeping. SleepTime is then overwritten in the
            // same "yyyy-MM-dd HH:mm:ss" form, so resume sees a sleep of 4 minutes (no lock) and
            // later one of 6 minutes (lock).
            Do("type txtMinuteToCheck 5", "sleep");

            AppSetting.SleepTime = DateTime.Now.AddMinutes(-4).ToString("yyyy-MM-dd HH:mm:ss");
            Do("resume");
            Assert.DoesNotContain("page: PasscodePage", Screen);

            Do("sleep");
            AppSetting.SleepTime = DateTime.Now.AddMinutes(-6).ToString("yyyy-MM-dd HH:mm:ss");
            Do("resume");
            Assert.Contains("page: PasscodePage", Screen);
        }

        [Fact]
        public void FifthWrongPasscodeSignsOutEachTimeAndTheLockIsOnAgainAfterSigningIn()
        {
            Do("tab Settings", "tap optBioAuth");
            Enter("1234");
            Enter("1234");
            Do("finger fail", "sleep", "resume", "wait 1500");

            // Five wrong codes sign the user out: the sign-in page shows and AuthToken is the
            // empty string.
            for (int i = 0; i < 5; i++) Enter("9999");
            Assert.Contains("page: SignIn", Screen);
            Assert.Equal("", AppSetting.AuthToken);

            // After signing in again the switch is still on and the limit applies afresh, so five
            // more wrong codes sign out a second time.
            SignIn("E001", "alice123");
            Do("sleep", "resume", "wait 1500");
            Assert.Contains("page: PasscodePage", Screen);
            for (int i = 0; i < 5; i++) Enter("9999");
            Assert.Contains("page: SignIn", Screen);
        }

        [Fact]
        public void WithTheSignOutSwitchOffWrongPasscodesKeepTheLock()
        {
            Do("tab Settings", "tap optPasscode");
            Enter("1234");
            Enter("1234");
            // Tapping optPasscodeAttempt turns off the sign-out. Five wrong codes then only repeat
            // the message, and the right code still opens the app.
            Do("tap optPasscodeAttempt", "sleep", "resume");

            for (int i = 0; i < 5; i++) Enter("9999");
            Assert.Contains("page: PasscodePage", Screen);
            Assert.Contains("lblMessage: \"Wrong passcode.\"", Screen);
            Enter("1234");
            Assert.Contains("MainTab", Screen);
        }

        [Fact]
        public void CancellingTheCameraKeepsTheLockAndARefusedUploadIsRefusedAgain()
        {
            // A file with an exe extension is attached to an Annual Leave request. The refusal
            // message appears on the first Confirm and again on the second.
            string file = Path.Combine(DataFolder, "tool.exe");
            File.WriteAllText(file, "not allowed");
            Do("tab Settings", "tap optPasscode");
            Enter("1234");
            Enter("1234");
            Do("tab Modules");
            OpenMenu("Leave", 1);

            Do("pick ddlLeave Annual Leave", "tap btnAttachment", $"file {file}", "tap Upload Attachment", "answer ok", "tap Confirm");
            Assert.Contains("File type exe is not allowed.", Screen);
            Do("answer ok", "tap Confirm");
            Assert.Contains("File type exe is not allowed.", Screen);

            // Taking a photo sleeps and resumes the app, and the lock still applies afterwards,
            // both from the leave page and from the profile's photo button.
            Do("answer ok", "photo", "tap Take Photo", "sleep", "resume");
            Assert.Contains("page: PasscodePage", Screen);
            Enter("1234");
            Assert.Contains("MainTab", Screen);
            Do("tab Profile", "photo", "tap btnTakePhoto", "sleep", "resume");
            Assert.Contains("page: PasscodePage", Screen);
        }

        /// <summary>
        /// Each character's offset from '0' picks the button, so "1234" taps btnOne, btnTwo,
        /// btnThree and btnFour. A character outside '0' to '9' gives an index outside the array
        /// and throws IndexOutOfRangeException.
        /// </summary>
        private void Enter(string code)
        {
            string[] names = { "btnZero", "btnOne", "btnTwo", "btnThree", "btnFour", "btnFive", "btnSix", "btnSeven", "btnEight", "btnNine" };
            foreach (char digit in code) Do("tap " + names[digit - '0']);
        }
    }
}
