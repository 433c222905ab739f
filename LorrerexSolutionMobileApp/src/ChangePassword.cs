/*
 * A password-change page in which the constructor flags decide which password types the dropdown
 * offers and whether the old-password row shows. The submit handler checks the three text fields,
 * then DoChange posts them with the signed-in session's values. A successful reply replaces the
 * app's main page with the sign-in page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Lorrerex.Solution.Mobile.App {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : BaseContentPage {
		public bool isChangeTempPass = false;
		public bool isChangeTempEPass = false;
        public ChangePassword () {
            InitializeComponent();
        }
		/// <summary>
		/// Only the exact string "1" sets a flag; any other value, including the empty default,
		/// leaves it false.
		/// </summary>
		public ChangePassword(string changeTempPass="", string changeTempEPass="") {
			this.InitializeComponent();
			isChangeTempPass = changeTempPass == "1" ? true : false;
			isChangeTempEPass = changeTempEPass == "1" ? true : false;
			this.FillDdlType();
		}
		/// <summary>
		/// With both flags set, the list holds Primary then Secondary, so index 0 selects the login
		/// password. With neither flag set, the list stays empty.
		/// </summary>
		public void FillDdlType() {
			ObservableCollection<Api.Items.OptionItem> list = new ObservableCollection<Api.Items.OptionItem>();
			if ( isChangeTempPass ) {
				list.Add(new Api.Items.OptionItem() {Value="Primary",Text="Login Password"});
				// The old password is hidden here because the submit check demands it only when
				// neither flag is set.
				trOldPassword.IsVisible = false;
			}
			if ( isChangeTempEPass ) {
				list.Add(new Api.Items.OptionItem() {Value="Secondary",Text="E-Password"});
				trOldPassword.IsVisible = false;
			}
			ddlType.ItemsSource = list;
			ddlType.SelectedIndex = 0;
		}
		async void btnSubmit_Clicked( object sender, EventArgs e ) {
			if ( !this.isChangeTempPass && !this.isChangeTempEPass && string.IsNullOrEmpty(txtOldPassword.Text) ) {
				await DisplayAlert( "Alert", string.Format("Please input {0}.","old password"), "OK" );
				return;
			}
			if ( string.IsNullOrEmpty(txtNewPassword.Text) ) {
				await DisplayAlert( "Alert", string.Format("Please input {0}.","new password"), "OK" );
				return;
			}
			if ( string.IsNullOrEmpty(txtConfirmPassword.Text) ) {
				await DisplayAlert( "Alert", string.Format("Please input {0}.","confirm password"), "OK" );
				return;
			}
			// The string comparison is ordinal, so a difference in letter case counts as a
			// mismatch.
			if ( txtNewPassword.Text != txtConfirmPassword.Text ) {
				await DisplayAlert( "Alert", "Password is not match.", "OK" );
				return;
			}
			// The catch does not rethrow, so IsLoading is reset after both normal completion and a
			// caught exception.
			IsLoading = true;
			try {
				AlertResponse response = await DoChange();
				if ( !string.IsNullOrEmpty( response.Result.Message ) ) {
					await DisplayAlert( "Alert", response.Result.Message, "OK" );
				}
				if ( response.Result.Success ) {
					Xamarin.Forms.Application.Current.MainPage = new SignIn();
				}
			}
			catch (Exception exc) {
				await DisplayAlert( "Alert", exc.Message, "OK" );
			}
			IsLoading = false;
		}
		public async Task<AlertResponse> DoChange() {
			ChangePasswordRequest req = new ChangePasswordRequest() {
				AuthToken = BaseApp.AuthToken,
				Current = BaseApp.SignIn.Current,
				EmpNo = BaseApp.SignIn.EmpNo,
				Old = txtOldPassword.Text,
				New = txtNewPassword.Text,
				Confirm = txtConfirmPassword.Text,
				ChangeTempPass = isChangeTempPass ? "1" : "",
				ChangeTempEPass = isChangeTempEPass ? "1" : "",
				PasswordType = ((Api.Items.OptionItem)ddlType.SelectedItem).Value
			};
			var json = await BaseService.GetContent( "Password", "ChangePassword", req );
			// The JSON text is parsed loosely first and then mapped onto AlertResponse.
			dynamic obj = JsonConvert.DeserializeObject( json );
			return obj.ToObject<AlertResponse>();
		}
    }
}
