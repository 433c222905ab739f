/*
 * Shows a settings page that loads stored preferences into switches, a minute entry and a language
 * picker, and writes each change back to Helpers.AppSetting, using "1" for on and an empty string
 * for off. SuppressToggled gates the sign-in, passcode and biometric handlers, so values assigned
 * from code do not run their save or navigation logic. Turning passcode or biometric unlock on
 * opens a modal PasscodePage and sets OnPassCodePage, and OnAppearing then reloads those two
 * switches from storage. Changing the language saves it locally, calls the server through
 * DoChangeLanguage, and replaces BaseApp.SignIn and the auth token.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.Shared.Items;
using Lorrerex.Solution.Mobile.App.Helpers;

using Lorrerex.Solution.Api.Items;
using Lorrerex.Misc;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppSettingPage : BaseContentPage
    {
        #region Init Variables

        /// <summary>
        /// While true, the sign-in, passcode and biometric toggle handlers return at once; it is
        /// raised around each IsToggled assignment made from code.
        /// </summary>
        public bool SuppressToggled { get; set; }
        /// <summary>
        /// Set just before a PasscodePage is pushed; OnAppearing uses it once to resync the
        /// switches when the modal closes, then clears it.
        /// </summary>
        public bool OnPassCodePage { get; set; } 

        #endregion

        #region Var Init
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The push row is shown only when push is both enabled and supported.
            slPush.IsVisible = Helpers.AppSetting.PushEnabled && Helpers.AppSetting.PushSupport;
            optPush.IsToggled = (Helpers.AppSetting.PushSubscribe == "1");

            // After the modal closes, the stored passcode and biometric flags may differ from the
            // switches, so the switches are reloaded from storage.
            if (OnPassCodePage)
            {
                // This fixes the toggled event being called after you save the code
                SuppressToggled = true;

                optBioAuth.IsToggled = (Helpers.AppSetting.TouchIdAuth == "1");
                optPasscode.IsToggled = (Helpers.AppSetting.PassCodeAuth == "1");

                SuppressToggled = false;

                OnPassCodePage = false;
            }
        }
        public AppSettingPage()
        {
            InitializeComponent();
            // InitControls awaits before it assigns any switch, so this suppression ends too early
            // to cover those assignments; InitControls raises the flag again itself.
            SuppressToggled = true;

            InitControls();
            SuppressToggled = false;
        }
        #endregion

        private async void optSaveSignIn_Toggled(object sender, ToggledEventArgs e)
        {
            if (SuppressToggled) return;

            // Confirming clears the token, saves it, and replaces the main page with SignIn;
            // cancelling keeps the session, and in both cases the switch state is stored below.
            if (await DisplayAlert("Alert", "Proceed to logout?", "Confirm", "Cancel"))
            {
                Helpers.AppSetting.AuthToken = "";
                await BaseApp.SavePropertiesAsync();

                Application.Current.MainPage = new SignIn();
            }

            Helpers.AppSetting.SaveSignIn = optSaveSignIn.IsToggled ? "1" : "";
        }

        private void optPasscode_Toggled(object sender, ToggledEventArgs e)
        {

            if (SuppressToggled) return;

            Helpers.AppSetting.SkipAuth = "";
            Helpers.AppSetting.AuthResult = "";

            Helpers.AppSetting.PassCodeAuth = optPasscode.IsToggled ? "1" : "";


            // Biometric unlock depends on the passcode. If biometric was on, turning it off here
            // runs optBioAuth_Toggled, which also clears TouchIdAuth and PassCodeAuth.
            if (!optPasscode.IsToggled)
            {
                optBioAuth.IsToggled = false;
                Helpers.AppSetting.TouchIdAuth = "";
            }

            // Update Visibility Of Change Passcode
            ibtnChangePasscode.IsVisible = optPasscode.IsToggled && !string.IsNullOrWhiteSpace(Helpers.AppSetting.Passcode);

            if (optPasscode.IsToggled)
            {
                OnPassCodePage = true;
                // The modal push is not awaited, so this handler returns while PasscodePage is
                // still open.
                Navigation.PushModalAsync(new PasscodePage(PasscodeMode.Set, false));
            }

        }

        private void ibtnChangePasscode_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new PasscodePage(PasscodeMode.Change, false));
        }

        private void optPasscodeFail_Toggled(object sender, ToggledEventArgs e)
        {
            // There is no SuppressToggled check, so loading the switch in InitControls writes the
            // same stored value back.
            Helpers.AppSetting.PasscodeAttempt = optPasscodeAttempt.IsToggled ? "1" : "";
        }

        private void optBioAuth_Toggled(object sender, ToggledEventArgs e)
        {
            if (SuppressToggled) return;

            // The biometric state is copied onto the passcode switch under suppression, so
            // optPasscode_Toggled does not open a second PasscodePage.
            SuppressToggled = true;
            optPasscode.IsToggled = optBioAuth.IsToggled;
            SuppressToggled = false;

            if (!optBioAuth.IsToggled)
            {
                Helpers.AppSetting.TouchIdAuth = "";
                Helpers.AppSetting.PassCodeAuth = "";
            }

            if (optPasscode.IsToggled)
            {
                OnPassCodePage = true;
                // The biometric state is passed to PasscodePage along with Set mode.
                Navigation.PushModalAsync(new PasscodePage(PasscodeMode.Set, optBioAuth.IsToggled));
            }
        }

        private void txtMinuteToCheck_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Empty text stores 0. Text such as "15" stores 15, while "1a" leaves the previous
            // value and shows an alert.
            if (string.IsNullOrEmpty(txtMinuteToCheck.Text))
            {
                Helpers.AppSetting.WakeUpMinute = 0;
                return;
            }

            if (Misc.Extensions.IsInt(txtMinuteToCheck.Text))
            {
                Helpers.AppSetting.WakeUpMinute = Misc.Extensions.ToInt(txtMinuteToCheck.Text);
            }
            else
            {
                _ = DisplayAlert("Alert", $"Please input {"number only"}.", "OK");
            }
        }

        private async void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            IsLoading = true;
            // The new key goes into both the stored setting and the current sign-in before the
            // server call, so the request carries the new language.
            var selected = (ddlLanguage.SelectedItem as LanguageItem).Key;
            Helpers.AppSetting.Language = selected;
            BaseApp.SignIn.Current.Language = selected;

            await BaseApp.SavePropertiesAsync();
            try
            {
                var response = await DoChangeLanguage();
                var current = BaseApp.SignIn.Current;
                // The rebuilt SignIn copies every field shown from the old one, and the token from
                // the response replaces the token in BaseApp and in AppSetting.
                BaseApp.SignIn = new Shared.Items.SignIn
                {
                    EmpNo = BaseApp.SignIn.EmpNo,
                    Company = BaseApp.SignIn.Company,
                    Period = BaseApp.SignIn.Period,
                    LogDateTime = BaseApp.SignIn.LogDateTime,
                    Current = current
                };
                BaseApp.AuthToken = response.AuthToken;

                await BaseApp.SavePropertiesAsync();

                Helpers.AppSetting.AuthToken = response.AuthToken;
            }
            catch(Exception ex)
            {
                // On failure, the language saved locally above remains in place.
                await DisplayAlert("Alert", ex.Message, "OK");

            }
            IsLoading = false;
        }
        private async void InitControls()
        {
            if(Device.RuntimePlatform == Device.Android)
            {
                lblUseFingerPrint.Text = "Use fingerprint to unlock TIMES app";
            }
            else
            {
                lblUseFingerPrint.Text = "Use fingerprint/face Id to unlock TIMES app";
            }


            // When biometrics are unavailable, the switch is disabled, but its stored value is
            // still shown.
            if(! await new FingerPrint().IsBiometricAvailable())
            {
                optBioAuth.IsEnabled = false;
            }

            SuppressToggled = true;
            optSaveSignIn.IsToggled = (Helpers.AppSetting.SaveSignIn == "1");
            // These assignments happen while SuppressToggled is held true, so no handler
            // reacts to them.
            optPasscode.IsToggled = (Helpers.AppSetting.PassCodeAuth == "1");
            optPasscodeAttempt.IsToggled = (Helpers.AppSetting.PasscodeAttempt == "1");

            optBioAuth.IsToggled = (Helpers.AppSetting.TouchIdAuth == "1");

            txtMinuteToCheck.Text = Helpers.AppSetting.WakeUpMinute.ToString();

            ibtnChangePasscode.IsVisible = optPasscode.IsToggled;
            SuppressToggled = false;

            try
            {
                var response = await base.GetLanguage();
                ddlLanguage.ItemsSource = response.Languages;
                // Assigning SelectedIndex below raises ddlLanguage_SelectedIndexChanged, which
                // saves the language and calls the server.
                var index = response.Languages.FindIndex(l=>l.Key == Helpers.AppSetting.Language);
                if(index < response.Languages.Count)
                {
                    ddlLanguage.SelectedIndex = index;
                }
            }
            catch(Exception we)
            {

                await DisplayAlert("Alert", we.Message, "OK");
            }

        }
        public async Task<BaseResponse> DoChangeLanguage()
        {
            // Sends the current token and sign-in context to the SignIn/ChangeLanguage endpoint,
            // then converts the returned JSON string to a BaseResponse through a dynamic token.
            var strResult = await BaseService.GetContent("SignIn", "ChangeLanguage",
                        new BaseRequest
                        {
                            AuthToken = BaseApp.AuthToken,
                            Current = BaseApp.SignIn.Current
                        });

            dynamic result = Newtonsoft.Json.JsonConvert.DeserializeObject(strResult);
            return result.ToObject<BaseResponse>();
        }
        private async void optPush_Toggled(object sender, ToggledEventArgs e)
        {
            Helpers.AppSetting.PushSubscribe = optPush.IsToggled ? "1" : "";
            // When the switch is turned on, the push token is registered first, and then the
            // subscription is set to match the switch state.
            if (optPush.IsToggled)
            {

                var response = await RegisterPushToken("");
                var success = response.Result.Success;
            }


            var response1 = await SubscribePush(optPush.IsToggled);
            var success1 = response1.Result.Success;
        }
    }



}
