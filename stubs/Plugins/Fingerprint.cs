// Stand-in for Plugin.Fingerprint: a sensor is present, and a check passes or fails as the host said (`finger ok|fail`).
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using Stubs;

namespace Plugin.Fingerprint.Abstractions
{
    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }
        public string ErrorMessage { get; set; }
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static FingerprintImplementation Current { get; } = new FingerprintImplementation();
    }

    public sealed class FingerprintImplementation
    {
        /// <summary>
        /// Always true in this stub, unlike the plugin, which reports whether the device has a
        /// usable, enrolled sensor.
        /// </summary>
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(true);

        public Task<FingerprintAuthenticationResult> AuthenticateAsync(string reason, CancellationToken cancellationToken = default) =>
            Task.FromResult(new FingerprintAuthenticationResult
            {
                Authenticated = DeviceState.FingerprintOk,
                ErrorMessage = DeviceState.FingerprintOk ? null : "Fingerprint not recognized."
            });
    }
}
