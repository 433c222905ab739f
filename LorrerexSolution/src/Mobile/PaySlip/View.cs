/*
 * Lets the signed-in employee pick a payslip year and cycle, checks the payslip password with the
 * server and then opens the slip. Each time the page appears, the pickers are refilled from the
 * "GetYearMonthCycle" action and the password box is cleared. Choosing a year fetches the cycles
 * again for that year. Preview validates the password, turns the returned PDF and image bytes into
 * base64, and then goes to the two-factor page, a password change page or the Download page. Every
 * service call builds a request from BaseApp's auth token and sign-in context, posts it through
 * BaseService.GetContent and maps the parsed JSON to a typed response.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Api.Response;
using Newtonsoft.Json;
using Lorrerex.Solution.PaySlip.Api.Request;
using Lorrerex.Solution.PaySlip.Api.Params;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Lorrerex.Solution.PaySlip.Api.Response;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Mobile.App;

namespace Lorrerex.Solution.Mobile.PaySlip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : BaseContentPage
    {
        public View()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // InitControlAsync is async void and not awaited, so the password is cleared before
            // the pickers are filled.
            InitControlAsync();
            txtPassword.Text = "";
        }

        private async void btnPreview_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            try
            {
                PaySlipResponse  response = await DoValidatePassword();

                // The server's message is shown with each "<br/>" turned into a line break, so
                // "Wrong password<br/>Try again" shows on two lines.
                if (!response.PaySlip.IsPasswordCorrect)
                {
                    await DisplayAlert("Alert", response.PaySlip.msg.Replace("<br/>", Environment.NewLine), "OK");
                }
                else
                {
                    // Both are sent on as base64: Download decodes the PDF to save it and puts the
                    // image into its web view as a data URI.
                    string pdf = Convert.ToBase64String(response.PaySlip.PaySlip);
                    string pdfImage = Convert.ToBase64String(response.PaySlip.PaySlipImage);

                    if (await Is2FA())
                    {
                        // SendSms is not awaited, so the TwoFA page is pushed while the code
                        // request may still be running.
                        SendSms();
                        await Navigation.PushAsync(new PaySlip.TwoFA(pdf, pdfImage));
                    }
                    else
                    {
                        // A temporary login goes to ChangePassword instead of the slip. Otherwise
                        // the selected cycle is passed on and becomes part of the saved file name.
                        if (response.PaySlip.TempELogin)
                            await Navigation.PushAsync(new App.ChangePassword("", "1"));
                        else
                            await Navigation.PushAsync(new Download(pdf, pdfImage, ddlCycle.SelectedItem.ToString()));
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure ends here, including a missing year or cycle selection in
                // DoValidatePassword and a reply without PaySlip. IsLoading is cleared after both
                // paths.
                await DisplayAlert("Alert", ex.Message, "OK");
            }

            IsLoading = false;


        }

        private async void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            IsLoading = true;

            // This also runs when FillYear sets SelectedIndex to 0 and the index changes, so the
            // cycles are reloaded for the first year.
            await FillCycle();

            IsLoading = false;

        }

        private async Task<bool> FillYear()
        {
            try
            {
                PaySlipResponse response = await GetYear();

                // A non-empty message is shown, but the pickers are still filled. A reply with no
                // PaySlip throws, is reported by the catch, and the method returns false.
                if (!string.IsNullOrEmpty(response.Result.Message))
                {
                    await DisplayAlert("Alert", response.Result.Message, "OK");
                }

                var dataList = response.PaySlip.Years;

                ddlYear.ItemsSource = dataList.ToList();
                ddlYear.SelectedIndex = 0;


                var dataList2 = response.PaySlip.Periods;

                ddlCycle.ItemsSource = dataList2.ToList();
                ddlCycle.SelectedIndex = 0;

                IsLoading = false;

                return true;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }

            return false;

        }


        private async Task<bool> FillCycle()
        {

            try
            {
                PaySlipResponse response = await GetCycle();

                var dataList = response.PaySlip.Periods;


                ddlCycle.ItemsSource = dataList.ToList();
                ddlCycle.SelectedIndex = 0;


                IsLoading = false;

                return true;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }

            return false;

        }
        private async void InitControlAsync()
        {
            IsLoading = true;

            // On iOS the year picker commits its value only when the user finishes choosing, so
            // FillCycle runs once per choice rather than for every value scrolled past.
            ddlYear.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUpdateMode(UpdateMode.WhenFinished);

            await FillYear();

            // The permission is requested here because Download only checks it and refuses to save
            // without it.
            var status2 = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (status2 != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
            }


            IsLoading = false;
        }

        private async void SendSms()
        {
            try
            {
                BaseResponse response = await DoSendSms();

                if (!string.IsNullOrEmpty(response.Result.Message))
                {
                    await DisplayAlert("Alert", response.Result.Message, "OK");
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        private async Task<PaySlipResponse> GetYear()
        {
            // On first load no year is selected yet, so the request carries an empty Year.
            string year = ddlYear.SelectedItem == null ? "" : ddlYear.SelectedItem.ToString();

            PaySlipParam param = new PaySlipParam() { Query = { EmpNo = BaseApp.SignIn.Current.EmpNo, Year = year } };

            PaySlipRequest request = new PaySlipRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                PaySlipParam = param
            };

            dynamic item = JsonConvert.DeserializeObject(await this.BaseService.GetContent("PaySlip", "GetYearMonthCycle", request));
            PaySlipResponse response = item.ToObject<PaySlipResponse>();

            return response;
        }

        private async Task<PaySlipResponse> GetCycle()
        {
            // This request is built exactly like GetYear's, but only the Periods of the reply are
            // used.
            string year = ddlYear.SelectedItem == null ? "" : ddlYear.SelectedItem.ToString();

            PaySlipParam param = new PaySlipParam() { Query = { EmpNo = BaseApp.SignIn.Current.EmpNo , Year = year} };

            PaySlipRequest request = new PaySlipRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                PaySlipParam = param
            };

            dynamic item = JsonConvert.DeserializeObject(await this.BaseService.GetContent("PaySlip", "GetYearMonthCycle", request));
            PaySlipResponse response = item.ToObject<PaySlipResponse>();

            return response;

        }

        #region 2FA

        private async Task<_2FaResponse> Check2FA()
        {
            _2FaRequest request = new _2FaRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, Company = BaseApp.SignIn.Company, EmpNo = BaseApp.SignIn.EmpNo };
            // Module is set to "System" for the two-factor actions. DoSendSms and TwoFA.DoMatch do
            // the same.
            request.Current.Module = "System";

            dynamic item = JsonConvert.DeserializeObject(await this.BaseService.GetContent("_2Fa", "Is2FA", request));
            _2FaResponse response = item.ToObject<_2FaResponse>();

            return response;
        }

        #endregion


        private async Task<PaySlipResponse> DoValidatePassword()
        {
            // SelectedItem.ToString throws when no year or cycle is selected. btnPreview_Clicked
            // catches it and shows it as an alert.
            PaySlipParam param = new PaySlipParam() { Query = { EmpNo = BaseApp.SignIn.Current.EmpNo, Password = txtPassword.Text , 
                Year = ddlYear.SelectedItem.ToString(), Cycle = ddlCycle.SelectedItem.ToString()
            } };

            PaySlipRequest request = new PaySlipRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, PaySlipParam = param };

            dynamic item = JsonConvert.DeserializeObject(await this.BaseService.GetContent("PaySlip", "ValidatePassword", request));
            PaySlipResponse response = item.ToObject<PaySlipResponse>();

            return response;
        }

        private async Task<BaseResponse> DoSendSms()
        {
            _2FaRequest request = new _2FaRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, Company = BaseApp.SignIn.Company, EmpNo = BaseApp.SignIn.EmpNo };
            request.Current.Module = "System";

            // Only the reply's message is used by SendSms. The PIN the user then enters is checked
            // by the "Match" action on the TwoFA page.
            dynamic item = JsonConvert.DeserializeObject(await this.BaseService.GetContent("_2Fa", "Get", request));
            BaseResponse response = item.ToObject<BaseResponse>();

            return response;
        }

    }
}
