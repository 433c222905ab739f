/*
 * Sign-in page that gathers a server URL, company, employee number, password and a year and month,
 * then exchanges them for an auth token through the SignIn/GetToken service. The constructors
 * store a preset company and employee number, and each OnAppearing copies them into the form
 * through InitControls. A successful login stores the session in BaseApp and AppSetting and then
 * replaces or covers this page with the change-password, TwoFA or MainTab page. The server URL
 * comes either from a hidden panel opened by the connection button or from a QR code that also
 * carries the company.
 */
using System;
using System.Linq;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.App.Helpers;
using Lorrerex.Solution.Mobile.Shared.Items;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lorrerex.Solution.Shared.Items;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignIn : BaseContentPage
    {
        /// <summary>
        /// Company shown in the form; empty arguments fall back to AppSetting.CompanyLastLogin.
        /// </summary>
        private string _company = string.Empty;
        /// <summary>
        /// Stays empty unless a non-empty employee number is passed in.
        /// </summary>
        private string _empNo = string.Empty;

        public SignIn()
        {
            Init("", "");
        }

        public SignIn(string company, string empNo)
        {
            Init(company, empNo);
        }

        protected void Init(string company = "", string empNo = "")
        {
            InitializeComponent();

            // Makes the first OnAppearing call SetPushEnabled; later appearances skip it.
            OnFirstLoad = true;
            // XAML bindings resolve against this page's own properties.
            BindingContext = this;

            _company = !string.IsNullOrEmpty(company) ? company : AppSetting.CompanyLastLogin;
            if (!string.IsNullOrEmpty(empNo))
            {
                _empNo = empNo;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Runs on every appearance, so the stored company, employee number and server URL are
        /// written back into the controls each time the page is shown.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            IsLoading = true;

            InitControls();
            CheckVersion();
            if (OnFirstLoad)
            {
                await SetPushEnabled();
                OnFirstLoad = false;
            }

            IsLoading = false;
        }

        private void ibtnConnection_Clicked(object sender, EventArgs e)
        {
            // Swaps the connection button for the server-URL panel; btnSave_Clicked swaps them
            // back after saving.
            slServerUrl.IsVisible = true;
            ibtnConnection.IsVisible = false;
        }

        private async void btnLogin_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            await TryLogin();
            IsLoading = false;
        }

        private async void btnForgotPassword_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new ForgotPassword());
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // IsLoading is cleared here because the early return skips the reset at the end.
            if (string.IsNullOrEmpty(txtServer.Text))
            {
                IsLoading = false;
                await DisplayAlert("Alert", $"Please input {"connection path."}.", "OK");
                return;
            }

            // The trimmed URL is saved before FillDdlYearMonth is awaited.
            AppSetting.ServerUrl = txtServer.Text.Trim();

            await FillDdlYearMonth(ddlYear, ddlMonth);

            slServerUrl.IsVisible = false;
            ibtnConnection.IsVisible = true;

            IsLoading = false;
        }

        private async void btnQrCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                string barcode = await QrCode.Scan();

                // The QR text must split on '|' into exactly two parts, server URL first and
                // company second; for "srv|ACME" the server is "srv" and the company "ACME". Any
                // other count leaves the fields and settings unchanged.
                string[] array = string.IsNullOrEmpty(barcode) ? null : barcode.Split('|');

                if (array != null && array.Any() && array.Length == 2)
                {
                    string serverUrl = array[0];
                    string company = array[1];

                    txtCompany.Text = company;
                    txtServer.Text = serverUrl;

                    AppSetting.CompanyLastLogin = company;
                    AppSetting.ServerUrl = serverUrl;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        protected void InitControls()
        {
            // Without a stored server URL none of the controls are filled.
            if (!string.IsNullOrEmpty(AppSetting.ServerUrl))
            {
                txtServer.Text = AppSetting.ServerUrl;
                if (!string.IsNullOrEmpty(_company))
                {
                    txtCompany.Text = _company;
                }
                if (!string.IsNullOrEmpty(_empNo))
                {
                    txtEmpNo.Text = _empNo;
                }

                // Not awaited, so InitControls returns before the year and month lists are filled.
                FillDdlYearMonth(ddlYear, ddlMonth);
            }
        }

        protected async Task TryLogin()
        {
            // Fields are checked in order; the first blank one or missing selection shows an alert
            // and stops. The caller resets IsLoading.
            if (string.IsNullOrWhiteSpace(txtServer.Text))
            {
                await DisplayAlert("Alert", $"Please input {"Server Path"}.", "OK");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtCompany.Text))
            {
                await DisplayAlert("Alert", $"Please input {"Company"}.", "OK");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtEmpNo.Text))
            {
                await DisplayAlert("Alert", $"Please input {"User Id"}.", "OK");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtPassword.Text))
            {
                await DisplayAlert("Alert", $"Please input {"Password"}.", "OK");
                return;
            }
            if (ddlYear.SelectedItem == null)
            {
                await DisplayAlert("Alert", $"Please select {"Year"}.", "OK");
                return;
            }
            if (ddlMonth.SelectedItem == null)
            {
                await DisplayAlert("Alert", $"Please select {"Month"}.", "OK");
                return;
            }

            try
            {
                // Exceptions from here to the navigation below are caught at the end and shown as
                // alerts.
                BaseResponse response = await DoLogin();
                if (!response.Result.Success)
                {
                    // Line breaks in the server message arrive as "<br/>" and are shown as
                    // newlines.
                    await DisplayAlert("Alert", response.Result.Message.Replace("<br/>", Environment.NewLine), "OK");
                    return;
                }

                //SignIn
                BaseApp.SignIn = new Lorrerex.Solution.Mobile.Shared.Items.SignIn()
                {
                    EmpNo = txtEmpNo.Text.Trim(),
                    Company = txtCompany.Text.Trim(),
                    Period = new PeriodItem(ddlYear.SelectedItem.ToString() + ddlMonth.SelectedItem.ToString()),
                    LogDateTime = DateTime.Now,
                    Current = new CurrentRequest()
                    {
                        EmpNo = txtEmpNo.Text.Trim(),
                        Role = "emp"
                    }
                };

                //AuthToken
                BaseApp.AuthToken = response.AuthToken;
                // BaseApp is saved only after SignIn and AuthToken are set on it. The period
                // string is the year item's text followed directly by the month item's text.
                await BaseApp.SavePropertiesAsync();

                //AuthToken
                AppSetting.AuthToken = response.AuthToken;

                //Last Company
                AppSetting.CompanyLastLogin = txtCompany.Text;

                //Register Push Token
                if (AppSetting.PushSupport && AppSetting.PushEnabled)
                {
                    // Push registration happens only when the device supports push and the user
                    // has it enabled.
                    AppSetting.PushSubscribe = "1";
                    await RegisterPushToken("");
                }

                //First time login redirect to change password
                if (response.Result.Remark == "1")
                {
                    // A Remark of "1" marks a first login. ChangePassword opens modally over this
                    // page, and the 2FA check is skipped.
                    await Navigation.PushModalAsync(new ChangePassword("1", ""));
                }
                else
                {
                    //2FA
                    bool is2FA = await Is2FA();
                    // The 2FA flag is stored before branching so that later pages can read it.
                    AppSetting.Is2FA = is2FA;
                    if (is2FA)
                    {
                        BaseResponse tokenResponse = await SendTwoFA();

                        // Any message from SendTwoFA is shown, but the TwoFA page still follows.
                        if (!string.IsNullOrEmpty(tokenResponse.Result.Message))
                        {
                            await DisplayAlert("Alert", tokenResponse.Result.Message, "OK");
                        }

                        // Setting MainPage drops this page from the navigation stack.
                        Application.Current.MainPage = new TwoFA();
                    }
                    else
                    {
                        //Redirect to homepage
                        Application.Current.MainPage = new MainTab();
                    }
                }
            }
            catch (Exception ex)
            {
                // Values assigned before the failure, such as BaseApp.SignIn or the token, stay
                // set.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        protected async Task<BaseResponse> DoLogin()
        {
            // Company, employee number and password are sent trimmed. With no target type,
            // DeserializeObject returns a JSON token, so ToObject maps it onto BaseResponse.
            dynamic response = JsonConvert.DeserializeObject(await BaseService.GetContent("SignIn", "GetToken", new SignInRequest
            {
                Company = txtCompany.Text.Trim(),
                EmpNo = txtEmpNo.Text.Trim(),
                Password = txtPassword.Text.Trim(),
                Language = AppSetting.Language,
                Period = new PeriodItem(ddlYear.SelectedItem.ToString() + ddlMonth.SelectedItem.ToString())
            }));

            return response.ToObject<BaseResponse>();
        }
    }
}
