/*
 * Drives the six-box one-time-code screen shown after sign-in. When the page first appears it asks
 * for the code lifetime, then starts a one-second countdown whose deadline is saved in
 * AppSetting.OtpEndTime. Typing moves focus along the boxes. Verify joins the boxes and sends them
 * through DoMatch, which opens MainTab on success and shows the server message otherwise.
 * Requesting a new code clears the boxes and the saved deadline, then restarts the countdown.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;

using Lorrerex.Misc;
using Lorrerex.Solution.Mobile.App.Helpers;
using Lorrerex.Solution.Mobile.App.CustomRenderer;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoFA : BaseContentPage
    {
        /// <summary>
        /// Countdown length in minutes; it stays at 2 when GetOtpExpire returns empty.
        /// </summary>
        int _otpDuration = 2;
        int _otpDurationSecond = (2) * 60;
        public TwoFA()
        {
            OnFirstLoad = true;
            InitializeComponent();
            // Set while this page is active; it is cleared again on back-press or a successful
            // match.
            AppSetting.SkipAuth = "1";
            AppSetting.OtpSuccess = false;
        }

        protected override async void OnAppearing()
        {
            IsLoading = true;
            try
            {
                // The guard keeps a return to this page from fetching the lifetime again or
                // starting a second timer.
                if (OnFirstLoad)
                {
                    var exp = await GetOtpExpire();
                    if (!string.IsNullOrEmpty(exp))
                        _otpDuration = exp.ToInt();


                    SetTimer();

                    OnFirstLoad = false;
                }
            }
            catch (Exception ex) { var m = ex.Message; }
            IsLoading = false;
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            AppSetting.SkipAuth = "";
            // Returning false leaves the back press unhandled, so the default navigation still
            // runs.
            return false;
        }

        protected async void btnVerify_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            try
            {
                var otp = txt1.Text + txt2.Text + txt3.Text + txt4.Text + txt5.Text + txt6.Text;
                // The joined text must be exactly six characters, so an empty box or a box holding
                // two characters is rejected before any request.
                if (otp.Length != 6)
                {
                    IsLoading = false;
                    await DisplayAlert("Alert", "Invalid OTP.", "OK");
                }
                else
                {
                    var result = await DoMatch(otp);
                    if(result.Result.Success == true)
                    {  
                        AppSetting.SkipAuth = "";
                        AppSetting.OtpSuccess = true;
                        AppSetting.OtpEndTime = "";
                        // Replacing MainPage drops this page, and with it the navigation stack.
                        Application.Current.MainPage = new MainTab();
                    }
                    else
                    {
                        var msg = "Wrong OTP";
                        if (!string.IsNullOrEmpty(result.Result.Message))
                            msg = result.Result.Message;
                        IsLoading = false;
                        await DisplayAlert("Alert", msg, "OK");
                    }
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }

            IsLoading = false;
        }

        protected async void btnNewOtp_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            // Clearing each box fires its TextChanged handler, which moves focus backwards, so
            // focus is set explicitly afterwards.
            txt1.Text = "";
            txt2.Text = "";
            txt3.Text = "";
            txt4.Text = "";
            txt5.Text = "";
            txt6.Text = "";
            txt1.Focus();
            btnLogin.Focus();

            await SendTwoFA();

            btnNewOtp.IsVisible = false;

            IsLoading = false;

            // Clearing the saved deadline makes SetTimer start a full new duration instead of
            // resuming the old one.
            AppSetting.OtpEndTime = "";

            SetTimer();
        }

        protected void btnBack_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new SignIn();
        }

        protected void txt1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(!string.IsNullOrEmpty(txt1.Text))
                txt2.Focus();
        }

        protected void txt2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txt2.Text))
                txt3.Focus();
            else
                txt1.Focus();
        }

        protected void txt3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txt3.Text))
                txt4.Focus();
            else
                txt2.Focus();
        }

        protected void txt4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txt4.Text))
                txt5.Focus();
            else
                txt3.Focus();
        }

        protected void txt5_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txt5.Text))
                txt6.Focus();
            else
                txt4.Focus();
        }

        protected void txt6_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txt6.Text))
            {
                txt6.Unfocus();
                btnLogin.Focus();
            }
            else
                txt5.Focus();
        }

        /// <summary>
        /// Deadlines are TimeSpans counted from midnight of a reference day. For example, at
        /// 23:59:00 with 2 minutes, end becomes 1.00:01:00. After midnight, each tick adds the one
        /// elapsed day to the time of day, so at 00:00:30 x is 1.00:00:30 and stays below end.
        /// </summary>
        protected async void SetTimer()
        {
            var val = _otpDuration * 60;
            lblTimer.Text = val.ToString();
            TimeSpan n = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            TimeSpan end = n.Add(TimeSpan.FromSeconds(val));
            // A deadline that is already saved is reused, so the countdown resumes rather than
            // restarting.
            if (!string.IsNullOrEmpty(AppSetting.OtpEndTime))
                end = TimeSpan.Parse(AppSetting.OtpEndTime);

            // Day that the time-of-day spans count from; an end past midnight is measured from the
            // day it was set on.
            DateTime day = DateTime.Today;
            if (end - n > TimeSpan.FromDays(1))
                day = day.AddDays(-1);

            AppSetting.OtpEndTime = end.ToString();

            // Each tick returns true to keep the timer running and false to stop it. The label
            // shows the remaining seconds, which can reach zero or below on the final tick.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                TimeSpan x = (DateTime.Today - day) + new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                lblTimer.Text = (end - x).TotalSeconds.ToString();
                if (x < end)
                {
                    return true;
                }

                // The new-code button appears only after expiry and is hidden again once a new
                // code is requested.
                btnNewOtp.IsVisible = true;
                AppSetting.OtpEndTime = "";

                return false;
            });

        }

        public async Task<BaseResponse> DoMatch(string otp)
        {
            var request = new _2FaRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Company = BaseApp.SignIn.Company,
                EmpNo = BaseApp.SignIn.EmpNo,
                OTP = otp
            };
            var result = await BaseService.GetContent("_2Fa", "Match", request);
            // The response string is parsed into a generic JSON object first, then mapped onto
            // BaseResponse.
            dynamic _res = JsonConvert.DeserializeObject(result);
            return _res.ToObject<BaseResponse>();
        }
    }
}
