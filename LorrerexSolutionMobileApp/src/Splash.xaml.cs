/*
 * Decides where the app starts when it launches. It checks the network, the saved server URL and
 * the stored sign-in data, runs the version check and a one-time push setup, then verifies the
 * token with the server. Depending on the result it goes to SignIn, opens a passcode or Touch ID
 * modal, or opens MainTab. When there is no network or no server URL, it shows the slConnection
 * panel instead: the user enters a URL or scans one, and Save or ReConnect moves on from there.
 * OnFirstLoad is the only state shared between passes.
 */
using Plugin.Connectivity;
using System;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App.Helpers;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Splash : BaseContentPage
    {
        public Splash()
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML bind to page properties such as IsLoading.
            BindingContext = this;
            // The first pass through InitControls runs push setup and then clears this flag.
            OnFirstLoad = true;
        }

        protected async override void OnAppearing()
        {
            // When offline, the page shows the setup panel and skips both base.OnAppearing and
            // InitControls.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("Alert", "No network connection.", "OK");
                slConnection.IsVisible = true;
                return;
            }

            base.OnAppearing();
            try
            {
                // InitControls catches its own exceptions, so IsLoading is reset once it returns.
                IsLoading = true;
                await InitControls();
                IsLoading = false;
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Reruns the whole startup sequence, for example after the network comes back.
        /// </summary>
        private async void btnReConnect_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            await InitControls();
            IsLoading = false;
        }

        private void btnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The only check is for empty text; anything else is stored exactly as typed.
                if (string.IsNullOrEmpty(txtServer.Text))
                {
                    DisplayAlert("Alert", string.Format("Please input {0}.", "server path"), "OK");
                    return;
                }

                AppSetting.ServerUrl = txtServer.Text;
                // Saving goes straight to sign-in without running InitControls again.
                Application.Current.MainPage = new SignIn();
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        private async void btnQrCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                var result = await QrCode.Scan();
                // The scan must hold exactly two parts separated by '|', such as
                // "serverpath|code". One part, three parts or an empty result leaves the settings
                // unchanged.
                var lst = string.IsNullOrEmpty(result) ? null : result.Split('|');
                if (lst != null && lst.Any() && lst.Length == 2)
                {
                    string ServerUrl = lst[0], CompanyCode = lst[1];
                    AppSetting.ServerUrl = ServerUrl;
                    // Only the setting and the text box change here; the user still has to press
                    // Save to move on.
                    txtServer.Text = ServerUrl;
                }
            }
            catch (Exception ex)
            {

                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        private async Task InitControls()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await DisplayAlert("Alert", "No network connection.", "OK");
                    slConnection.IsVisible = true;
                    return;
                }

                // With no server URL no request can be made, so the page stops and shows the panel
                // for entry.
                if (string.IsNullOrEmpty(AppSetting.ServerUrl))
                {
                    slConnection.IsVisible = true;
                    return;
                }

                // A missing token, or a SaveSignIn setting that is not set, sends the user to
                // manual sign-in.
                if (string.IsNullOrEmpty(AppSetting.AuthToken))
                {
                    Application.Current.MainPage = new SignIn();
                    return;
                }

                if (string.IsNullOrEmpty(AppSetting.SaveSignIn))
                {
                    Application.Current.MainPage = new SignIn();
                    return;
                }

                slConnection.IsVisible = false;

                var message = string.Empty;
                message = await CheckVersion();

                // An empty message sets SignIn as the main page, but the steps below still run and
                // may replace it.
                if (string.IsNullOrEmpty(message))
                {
                    Application.Current.MainPage = new SignIn();
                }

                // Later passes, such as ReConnect retries, skip push setup.
                if (OnFirstLoad)
                {
                    await SetPushEnabled();
                    OnFirstLoad = false;
                }


                var flag = await TryAutoLogin();

                if (!flag)
                {
                    Application.Current.MainPage = new SignIn();
                    return;
                }

                // Once the "FirstUse" key exists, later passes skip the lock prompt and go
                // straight to MainTab.
                if (!Application.Current.Properties.ContainsKey("FirstUse"))
                {
                    Application.Current.Properties["FirstUse"] = false;

                    if (AppSetting.TouchIdAuth == "1" || AppSetting.PassCodeAuth == "1")
                    {
                        AppSetting.SkipAuth = string.Empty;
                        AppSetting.AuthResult = string.Empty;
                        var authType =  AuthenType.Passcode;
                        // Touch ID wins when both methods are on; the method returns and leaves
                        // later navigation to the modal page.
                        if (AppSetting.TouchIdAuth == "1")
                        {
                            authType = AuthenType.TouchID;
                        }
                        await Navigation.PushModalAsync(new PasscodePage(authType, false));
                        return;
                    }
                }
                BaseApp.SignIn.Current.Module = string.Empty;
                BaseApp.SignIn.Current.Role = string.Empty;
                Application.Current.MainPage = new MainTab();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Returns false when the server rejects the token. On success it saves the employee,
        /// company and period in BaseApp.SignIn, saves the properties, and replaces the stored
        /// token with the one returned.
        /// </summary>
        private async Task<bool> TryAutoLogin()
        {
            
            var response = await DoLogin();
            if (!response.Result.Success)
                return false;

            var signUp = new Shared.Items.SignIn
            {
                EmpNo = response.EmpNo,
                Company = response.Company,
                Period = response.Period,
                Current = new CurrentRequest { EmpNo = response.EmpNo, EmpName = response.EmpName },
                LogDateTime = DateTime.Now
            };
           
            BaseApp.SignIn = signUp;
            BaseApp.AuthToken = response.AuthToken;
            await BaseApp.SavePropertiesAsync();
            AppSetting.AuthToken = response.AuthToken;
            AppSetting.CompanyLastLogin = response.Company;
            IsLoading = false;
            return true;
        }

        /// <summary>
        /// Sends the stored token to SignIn/VerifyToken, parses the JSON into a dynamic object, and
        /// converts that to SignInResponse.
        /// </summary>
        public async Task<SignInResponse> DoLogin()
        {
            var jsonString = await BaseService.GetContent("SignIn", "VerifyToken",
                new SignInRequest { AuthToken = AppSetting.AuthToken });
            return ((dynamic)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonString)).ToObject<SignInResponse>();
        }
    }
}
