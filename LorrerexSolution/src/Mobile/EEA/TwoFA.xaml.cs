/*
 * Verifies a one-time PIN before opening a download page. The button handler calls DoMatch, which
 * sends the typed PIN with the signed-in user's token and details to the "_2Fa" service's "Match"
 * action. On success, the two values given to the constructor go to a new Download page; otherwise
 * an alert is shown.
 */
using System;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reflection;
using Newtonsoft.Json;


namespace Lorrerex.Solution.Mobile.EEA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoFA : BaseContentPage
    {
        public string Pdf { get; set; }
        public string PdfImage { get; set; }
        /// <summary>
        /// Both values are kept only to be passed on to the Download page once verification
        /// succeeds.
        /// </summary>
        public TwoFA(string pdf,string pdfimage)
        {
            InitializeComponent();
            Pdf = pdf;
            PdfImage = pdfimage;
        }

        private async void btnVerify_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            try
            {
                var response = await DoMatch();
                if (response.Result.Success)
                {
                    await Navigation.PushAsync(new Download(Pdf, PdfImage, ""));
                }
                else
                {
                    await DisplayAlert("Alert", "Wrong Password", "OK");
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert",ex.Message, "OK");
            }
            // This comes after the try/catch, so loading ends after a success, a wrong PIN or a
            // caught exception.
            IsLoading = false;

        }

        public async Task<BaseResponse> DoMatch()
        {
            _2FaRequest request = new _2FaRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Company = BaseApp.SignIn.Company,
                EmpNo = BaseApp.SignIn.EmpNo,
                OTP = txtPin.Text
            };
            request.Current.Module = "System";

            var json = await BaseService.GetContent("_2Fa", "Match", request);
            // The JSON is first parsed untyped, then converted into BaseResponse.
            dynamic obj = JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<BaseResponse>();

            return response;
        }

    }
}
