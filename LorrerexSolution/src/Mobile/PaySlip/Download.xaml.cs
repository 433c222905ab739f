/*
 * Shows a payslip preview and saves the payslip as a PDF file on the device. The constructor keeps
 * the base64 payslip data and the cycle for later. When both data strings are non-empty, it
 * renders data2 as an inline image in the web view. The download button checks storage permission,
 * decodes the kept data and writes it through SaveBinary. SaveBinary builds the target path from
 * GetFilePath and GetPath and replaces any file already there. The back button goes to the root
 * page.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Lorrerex.Solution.Mobile.App.CustomRenderer;

namespace Lorrerex.Solution.Mobile.PaySlip
{
    public partial class Download : ContentPage
    {
        private string paySlipData;
        private string cycle1;
        public Download (string data, string data2, string cycle)
		{
            paySlipData = data;
            cycle1 = cycle;

            InitializeComponent();

            if (!string.IsNullOrEmpty(data2) && !string.IsNullOrEmpty(data))
            {
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                // data2 goes straight into a data URI, so it must already be base64 text.
                htmlSource.Html = @"<html><head></head><body><frame scrolling='yes'><img width='100%' src='data:application/img;base64," + data2 + "'/></frame></body></html>";
                browser.Source = htmlSource;
            }
        }

        public string SaveBinary(string filename, byte[] bytes)
        {
            var Path = GetFilePath(filename);
            if (File.Exists(Path))
            {
                File.Delete(Path);
            }
            File.WriteAllBytes(Path, bytes);
            return Path;
        }

        string GetFilePath(string filename)
        {
            return Path.Combine(GetPath(), filename);
        }

        string GetPath()
        {
            // Android uses a fixed shared Download folder. Other platforms use the MyDocuments
            // special folder.
            if (Device.RuntimePlatform == "Android")
            {
                return "/storage/emulated/0/Download/";
            }
            else
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopToRootAsync();
            // Returning true marks the press as handled, so the default pop does not also run. The
            // pop-to-root task is not awaited.
            return true;
        }

        // Protected, so that the XAML loader also finds it on EEA's Download, a subclass of this page.
        protected async void btnDownload_Clicked(object sender, EventArgs e)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (status != PermissionStatus.Granted)
            {
                await DisplayAlert("Alert", "Permission of Storage must be granted to download", "OK");
                return;
            }

            try
            {
                byte[] byts;
                // Invalid base64 throws here, and null data throws too. Both are caught below, as
                // are write failures.
                byts = Convert.FromBase64String(paySlipData);
                // Example: on 5 March with cycle "1" the name is "PaySlip_05031.pdf". A second
                // download of that cycle on the same day replaces the file.
                SaveBinary("PaySlip_" + DateTime.Now.ToString("ddMM") + cycle1 + ".pdf", byts);
            }
            catch (Exception)
            {
                // Returning here skips the success message.
                await DisplayAlert("Alert", "The payslip could not be downloaded.", "OK");
                return;
            }

            await DisplayAlert("Alert", "A copy of the selected payslip is downloaded into your device. You may delete it after reading for your security.", "OK");
        }
    }
}
