/*
 * Checks a one-time PIN before a payslip PDF can be opened. The PIN and signed-in session details
 * go to the "_2Fa"/"Match" service. On success, the page pushes a Download page with the PDF
 * strings given to the constructor. Pdf and PdfImage are only passed through.
 */
using System;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;


namespace Lorrerex.Solution.Mobile.PaySlip
{ 
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TwoFA : BaseContentPage
	{
        public string Pdf { get; set; }
        public string PdfImage { get; set; }

        public TwoFA (string pdf, string pdfImage)
		{
			InitializeComponent ();
            Pdf = pdf;
            PdfImage = pdfImage;

        }

        async void btnVerify_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            try
            {
                // Any exception from the request, parsing or navigation lands in the catch below
                // and is shown as an alert.
                bool IsMatch = (await DoMatch()).Result.Success;
                if(IsMatch)
                {
                    await Navigation.PushAsync(new Download(Pdf, PdfImage, ""));
                } else
                {
                    // A false Success from the service is always reported to the user as a wrong
                    // password.
                    await DisplayAlert("Alert", "Wrong Password", "OK");
                }
            } catch(Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            // Runs after both outcomes, because the catch swallows every exception.
            IsLoading = false;
        }

        

        public async Task<BaseResponse> DoMatch()
        {
            var request = new _2FaRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Company = BaseApp.SignIn.Company,
                EmpNo = BaseApp.SignIn.EmpNo,
                OTP = txtPin.Text
            };
            request.Current.Module = "System";
            // The body is parsed into a JSON token first and then mapped to BaseResponse; errors
            // propagate to btnVerify_Clicked.
            dynamic content = JsonConvert.DeserializeObject(await BaseService.GetContent("_2Fa", "Match", request));
            return content.ToObject<BaseResponse>();
        }
    }
}
