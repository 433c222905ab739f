// Stand-in for ZXing.Net.Mobile's camera scanner (ZXing.Mobile): the scan reads the text the host was given.
using System.Threading.Tasks;
using Stubs;

namespace ZXing
{
    public class Result
    {
        public Result(string text) { Text = text; }

        public string Text { get; }
    }
}

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }
    }

    public class MobileBarcodeScanner
    {
        public string TopText { get; set; }

        public string BottomText { get; set; }

        /// <summary>The host's text (`scan TEXT`); null when none (the user cancelled).</summary>
        public Task<Result> Scan(MobileBarcodeScanningOptions options = null) =>
            Task.FromResult(DeviceState.ScanText == null ? null : new Result(DeviceState.ScanText));
    }
}
