/*
 * Opens the camera barcode scanner with auto-rotation and on-screen prompts, and returns the
 * decoded text.
 */
using System;
using System.Threading.Tasks;
using ZXing.Mobile;

namespace Lorrerex.Solution.Mobile.App.Helpers
{
    public class QrCode
    {
        public static async Task<string> Scan()
        {
            MobileBarcodeScanningOptions opts = new MobileBarcodeScanningOptions { AutoRotate = true };

            MobileBarcodeScanner scanner = new MobileBarcodeScanner
            {
                TopText = "Scan the QR Code",
                BottomText = "Please Wait"
            };
            var result = await scanner.Scan(opts);
            // When the scanner yields no result, this returns an empty string rather than null.
            if (result == null)
            {
                return "";
            }
            return result.Text;
        }
    }
}
