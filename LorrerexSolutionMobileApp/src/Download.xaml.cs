/*
 * Shows a document received as text when the page appears. When flagged as a URL, a value
 * containing an http or https scheme is opened directly; any other value is sent to the server as
 * a file name to get a download link. Either link is handed to the device to open, and the page is
 * then popped. Otherwise the value is wrapped as a base64 PDF data URI and placed in an image tag
 * shown by the browser web view.
 */
using Xamarin.Forms;
using System;
using System.Net;
using Xamarin.Forms.Xaml;

using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Download : BaseContentPage
    {
        string _data = default;
        bool _isUrl = false;
        public Download(string data, bool isUrl = false)
        {
            InitializeComponent();

            _data = data;
            _isUrl = isUrl;
        }

        protected async override void OnAppearing()
        {
            string src = string.Empty;
            if (_isUrl)
            {
                // This is a substring test, so a scheme anywhere in the text counts as a link.
                if (_data.Contains("http://") || _data.Contains("https://"))
                {
                    src = _data;
                }
                else
                {
                    // The server resolves the file name using the signed-in session's token and
                    // Current value.
                    DownloadRequest req = new DownloadRequest()
                    {
                        AuthToken = BaseApp.AuthToken,
                        Current = BaseApp.SignIn.Current,
                        File = _data,
                        isDownloadAttachment = true
                    };
                    var result = await GetUrl(req);
                    // An empty Url leaves src empty, so nothing opens, but the page is still
                    // popped.
                    if (!string.IsNullOrEmpty(result.Url))
                    {
                        src = result.Url;
                    }
                }
                if (!string.IsNullOrEmpty(src))
                {
                    Device.OpenUri(new Uri(src));
                }
                await Navigation.PopAsync();
            }
			else
			{
                // The value must already be base64 text, because it is appended to the data URI
                // unchanged.
                src = "data:application/pdf;base64," + _data;
            }

            // HtmlEncode escapes quotes in src so they cannot end the single-quoted src attribute.
            var browserSource = new HtmlWebViewSource
            {
                Html = "<html><head><meta name='viewport' content='width=device-width; height=device-height; initial-scale=1.0; maximum-scale=2.0; user-scalable=1;'/></head><body><img width='100%' src='" + WebUtility.HtmlEncode(src) + "'/></body></html>",
            };
            browser.Source = browserSource;
        }
    }
}
