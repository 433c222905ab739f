/*
 * Shows the current session's details and, once the user confirms, signs out and returns to the
 * sign-in page. Each time the page appears, its labels are filled from BaseApp.SignIn and
 * AppSetting, and the version text comes from GetVersion. Signing out first unsubscribes push when
 * enabled and supported, then clears the tokens and the sign-in and saves them.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App.Helpers;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Logout : BaseContentPage
    {
        public Logout ()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            IsLoading = true;
            // BindControls is async void, so it returns at its first await and the version text
            // can arrive after IsLoading is reset.
            BindControls();
            base.OnAppearing();
            IsLoading = false;
        }
        protected async void btnSignOut_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (await DisplayAlert("Logout", "Proceed to logout?", "Confirm", "Cancel"))
                {
                    await LogOut();
                    Application.Current.MainPage = new SignIn();
                }

            }
            catch (Exception ex)
            {
                // Any exception from the prompt or from LogOut is shown here, and the page stays
                // open.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        protected async void BindControls()
        {
            txtLogDateTime.Text = BaseApp.SignIn.LogDateTime.ToString();
            txtCompany.Text = BaseApp.SignIn.Company;
            txtPeriod.Text = BaseApp.SignIn.Period.Year + BaseApp.SignIn.Period.Month;
            txtEmpNo.Text = BaseApp.SignIn.EmpNo;
            txtServer.Text = AppSetting.ServerUrl;

            var serverversion = await GetVersion();
            txtVersion.Text = string.Format(
                "Mobile App [{0}], Web Api [{1}]",
                AppSetting.Version,
                serverversion);

        }
        protected async System.Threading.Tasks.Task<bool> LogOut()
        {
            if (AppSetting.PushEnabled && AppSetting.PushSupport)
            {
                PushResponse response = await SubscribePush(false);

                // A failed result with an empty message is silent, and logout still continues.
                if (!response.Result.Success && !string.IsNullOrEmpty(response.Result.Message))
                {
                    await DisplayAlert("Alert", response.Result.Message, "OK");
                }
            }

            AppSetting.AuthToken = "";
            BaseApp.SignIn = null;
            BaseApp.AuthToken = null;

            // The cleared values are saved before the caller swaps the main page.
            await BaseApp.SavePropertiesAsync();

            return true;
        }
    }
}
