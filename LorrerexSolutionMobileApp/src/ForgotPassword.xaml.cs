/*
 * Lets a user request a password reset by entering company, user ID, NRIC/FIN and a password type,
 * then returns them to the sign-in page if the server reports success. The constructor fills the
 * type picker and selects its first entry, so the submit handler can read a selected item. Submit
 * checks the three text fields, raises IsLoading around the service call, shows any returned
 * message and navigates only on a successful result. Both service methods turn the JSON from
 * BaseService.GetContent into a typed response through Newtonsoft's dynamic object and ToObject.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ForgotPassword : BaseContentPage
	{
		public ForgotPassword ()
		{
			InitializeComponent ();
			// Bindings declared in the XAML resolve against this page's own properties.
			this.BindingContext = this;
            // Must run after InitializeComponent, because ddlType only exists once the XAML is
            // loaded.
            FillDdlType();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            // Replaces the main page outright rather than popping navigation, so this page is not
            // kept on a back stack.
            Application.Current.MainPage = new SignIn();
        }

        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            #region ' Validation '
            // Checks stop at the first empty field, so only one alert is shown per tap;
            // whitespace-only input passes.
            if (string.IsNullOrEmpty(txtCompany.Text))
            {
                await DisplayAlert("Alert", string.Format("Please input {0}.", "Company"), "OK");
                return;
            }
            if (string.IsNullOrEmpty(txtUserID.Text))
            {
                await DisplayAlert("Alert", string.Format("Please input {0}.", "user id"), "OK");
                return;
            }
            if (string.IsNullOrEmpty(txtNric.Text))
            {
                await DisplayAlert("Alert", string.Format("Please input {0}.", "NRIC/FIN"), "OK");
                return;
            }
            #endregion

            // Cleared again after the try/catch, so the indicator resets whether the call succeeds
            // or throws.
            IsLoading = true;
            try
            {
                var response = await DoRequestPassword();
                // The server message is shown before any navigation, so the user sees it on both
                // success and failure.
                if (!string.IsNullOrEmpty(response.Result.Message))
                {
                    await DisplayAlert("Alert", response.Result.Message, "OK");
                }
                if (response.Result.Success == true)
                {
                    Application.Current.MainPage = new SignIn();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            IsLoading = false;
        }

        private async void InitControls()
        {
            try
            {
                var response = await GetPageControls();
                // On a failed page response the message is shown and the controls keep their XAML
                // defaults.
                if (!response.Result.Success)
                {
                    await DisplayAlert("Alert", response.Result.Message, "OK");
                    return;
                }
                // The string keys pick which entries of the page response apply to each control.
                this.InitEntry(response, "EmpNo", this.txtUserID, null, null);
                this.InitEntry(response, "Nric", this.txtNric, null, null);
                this.InitLabel(response, "Title", this.lblTitle, null);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        #region ' Public Method '

        #region ' FillDdltype '
        /// <summary>
        /// FillDdlType
        /// </summary>
        public void FillDdlType()
        {
            // Value is what gets sent as the request Type, and Text is sent as TypeText.
            var items = new System.Collections.ObjectModel.ObservableCollection<Api.Items.OptionItem>();
            var optionPrimary = new Api.Items.OptionItem();
            optionPrimary.Value = "Primary";
            optionPrimary.Text = "Login Password";
            var optionSecondary = new Api.Items.OptionItem();
            optionSecondary.Value = "Secondary";
            optionSecondary.Text = "E-Password";

            items.Add(optionPrimary);
            items.Add(optionSecondary);

            this.ddlType.ItemsSource = items;
            // Selecting index 0 ("Primary") means SelectedItem is set when DoRequestPassword reads
            // it.
            ddlType.SelectedIndex = 0;
        }
        #endregion

        #region ' GetPageControls '
        /// <summary>
        /// GetPageControls
        /// </summary>
        /// <returns>Task<PageResponse></returns>
        public async Task<PageResponse> GetPageControls()
        {
            // An empty ForgotPasswordRequest is sent, since page settings need no user input.
            dynamic JsonResultPage = JsonConvert.DeserializeObject(await BaseService.GetContent("Page", "GetForgotPassword", new ForgotPasswordRequest()));
            PageResponse objResultPage = JsonResultPage.ToObject<PageResponse>();
            return objResultPage;
        }
        #endregion

        #region ' DoRequestPassword '
        /// <summary>
        /// DoRequestPassword
        /// </summary>
        /// <returns>Task<AlertResponse></returns>
        public async Task<AlertResponse> DoRequestPassword()
        {
            // AuthToken is null because the user is not signed in; EmpNo is trimmed while LoginId
            // is sent as typed, and Role is fixed to "emp".
            dynamic JsonResultAlert = JsonConvert.DeserializeObject(await BaseService.GetContent("Password", "ForgotPassword",
                                new ForgotPasswordRequest()
                                {
                                    AuthToken = null,
                                    Current = new CurrentRequest()
                                    {
                                        EmpNo = txtUserID.Text.Trim(),
                                        Role = "emp"
                                    },
                                    Company = this.txtCompany.Text,
                                    IcNo = this.txtNric.Text,
                                    LoginId = this.txtUserID.Text,
                                    Type = (this.ddlType.SelectedItem as Api.Items.OptionItem).Value,
                                    TypeText = (this.ddlType.SelectedItem as Api.Items.OptionItem).Text
                                }));
            // The dynamic JSON object is converted into a typed AlertResponse whose Result carries
            // Success and Message.
            AlertResponse objResultAlert = JsonResultAlert.ToObject<AlertResponse>();
            return objResultAlert;
        }
        #endregion
        #endregion
    }
}
