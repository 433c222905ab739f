/*
 * Wraps the cross-platform fingerprint plugin. One method only checks whether biometrics are
 * available; the other checks again, then prompts the user and returns a success flag with a
 * message.
 */
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Lorrerex.Solution.Mobile.App.Helpers
{
    public class FingerPrint
    {
        public async Task<Boolean> IsBiometricAvailable()
        {
            return await Plugin.Fingerprint.CrossFingerprint.Current.IsAvailableAsync(true);
        }

        public async Task<Tuple<Boolean, string>> Authenticate()
        {
            bool isContinue = await Plugin.Fingerprint.CrossFingerprint.Current.IsAvailableAsync(true);
            string resultMessage = "";

            // When biometrics are unavailable, no prompt is shown and the result is (false, "").
            if (isContinue)
            {
                var result = await Plugin.Fingerprint.CrossFingerprint.Current.AuthenticateAsync("Authentication");
                if (result.Authenticated)
                {
                    resultMessage = "Authenticated success.";
                }
                else
                {
                    // A prompt that does not authenticate flips the flag to false.
                    isContinue = false;
                    resultMessage = "Authenticated Failed.";
                }
            }
            return new Tuple<Boolean, string>(isContinue, resultMessage);
        }
    }
}
