/*
 * A Xamarin.Forms page where a signed-in employee picks a year/cycle and a form type, enters a
 * password and opens the matching PDF from the EEA service. When the page appears, it loads the
 * year list and the display flags from the server, builds the form-type picker from those flags
 * and asks for storage permission. Preview checks the password with the server. On success it goes
 * to TwoFA (after requesting an SMS), to ChangePassword for a temporary login, or to Download,
 * passing the PDF and its image as base64. Each server call goes through BaseService.GetContent
 * with BaseApp's auth token and sign-in data.
 */
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.EEA.Api.Items;
using Lorrerex.Solution.EEA.Api.Params;
using Lorrerex.Solution.EEA.Api.Request;
using Lorrerex.Solution.EEA.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.EEA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : BaseContentPage
    {

        /// <summary>
        /// FillYear sets these flags from the response Token. When HidDDLreport is true, the type
        /// picker is hidden and DoValidatePassword sends "TPAYSLIP" as the type.
        /// </summary>
        public bool HidDDLreport { get; set; }
        public bool HidSlipJawapan { get; set; }
        public bool HidEaTaxExempt { get; set; }

        /// <summary>
        /// Unlike the Hid flags, true here adds an entry: the Pay History Report option.
        /// </summary>
        public bool PayHistory { get; set; }
        public View()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // InitControlAsync is async void and is not awaited, so OnAppearing carries on and
            // clears the password before the year list has loaded.
            InitControlAsync();

            // The password is cleared each time the page appears, including when returning from a
            // pushed page.
            txtPassword.Text = "";
        }

        private async void btnPreview_Clicked(object sender, EventArgs e)
        {
            // SelectedItem is null when the year list came back empty or failed to load.
            if (ddlYearMonthCycle.SelectedItem == null)
            {
                await DisplayAlert("Alert", "No record available for viewing", "OK");
            }
            else
            {
                IsLoading = true;

                try
                {
                    // The form-type check only applies while the type picker is visible.
                    if (!HidDDLreport)
                    {
                        if (string.IsNullOrEmpty(((ItemType)ddlType.SelectedItem)?.Key))
                        {
                            await DisplayAlert("Alert", "Please Select Form Type", "OK");
                        }
                    }

                    // Any exception from the request or from reading the response falls to the
                    // catch below, which shows the generic no-record alert.
                    var response = await DoValidatePassword();

                    bool IsPasswordCorrect = response.EEA.IsPasswordCorrect;

                    if (!IsPasswordCorrect)
                        await DisplayAlert("Alert", response.EEA.msg.Replace("<br/>", Environment.NewLine), "OK");
                    else
                    {
                        // Both the PDF bytes and the image bytes must be present, otherwise the
                        // user gets the no-record alert.
                        if (response?.EEA?.EEA != null && response.EEA.EEAImage != null)
                        {
                            var pdf = Convert.ToBase64String(response.EEA.EEA);
                            var pdfImage = Convert.ToBase64String(response.EEA.EEAImage);


                            if (await Is2FA())
                            {
                                // SendSms is async void and not awaited, so the TwoFA page is
                                // pushed while the SMS request is still running. SendSms shows its
                                // own errors.
                                SendSms();

                                await Navigation.PushAsync(new TwoFA(pdf, pdfImage));
                            }
                            else if (response.EEA.TempELogin)
                                await Navigation.PushAsync(new ChangePassword("", "1"));
                            else
                                await Navigation.PushAsync(new Download(pdf, pdfImage, ddlYearMonthCycle.SelectedItem.ToString()));
                        }
                        else
                            await DisplayAlert("Alert", "No record available for viewing", "OK");
                    }
                }
                catch (Exception)
                {
                    await DisplayAlert("Alert", "No record available for viewing", "OK");
                }

                // This is reached on every path because the catch swallows exceptions.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Returns true after filling the year picker and the flags. On any exception it shows the
        /// message and returns false. InitControlAsync does not use the result.
        /// </summary>
        async Task<bool> FillYear()
        {
            try
            {
                var response = await GetYear();

                if (!string.IsNullOrEmpty(response.Result.Message))
                    await DisplayAlert("Alert", response.Result.Message, "OK");

                List<string> years = response.EEA.Years;

                ddlYearMonthCycle.ItemsSource = years.ToList();
                ddlYearMonthCycle.SelectedIndex = 0;

                // A flag is true only when its Token value is exactly "1"; any other value means
                // false.
                HidDDLreport = response.Token["HidDDLreport"] == "1";
                HidEaTaxExempt = response.Token["HidEaTaxExempt"] == "1";
                PayHistory = response.Token["PayHistory"] == "1";
                HidSlipJawapan = response.Token["HidSlipJawapan"] == "1";
                IsLoading = false;
                return true;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            return false;
        }

        async void InitControlAsync()
        {
            IsLoading = true;

            // On iOS the picker commits a selection only when the user finishes scrolling, not on
            // every intermediate value.
            ddlYearMonthCycle.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUpdateMode(UpdateMode.WhenFinished);
            // FillDdlType reads the flags set here, so this call must be awaited before it.
            await FillYear();

            FillDdlType();

            // The permission is requested only when it is not already granted. The result of the
            // request is not checked.
            var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (permissionStatus != PermissionStatus.Granted)
            {
                await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
            }

            IsLoading = false;
        }
        /// <summary>
        /// "EA Form" always comes first, then the optional entries in fixed order. For example,
        /// HidSlipJawapan false, HidEaTaxExempt true and PayHistory true give [TPAYSLIP, TSLIPJWP,
        /// TPAYHIS], with TPAYSLIP selected.
        /// </summary>
        void FillDdlType()
        {
            if (HidDDLreport)
            {
                slDdlType.IsVisible = false;
            }
            else
            {
                EEAItem items = new EEAItem();
                items.itemTypes = new List<ItemType>();

                ItemType type = new ItemType();
                type.Key = "TPAYSLIP";
                type.Value = "EA Form";
                items.itemTypes.Add(type);
                if (!HidSlipJawapan)
                {
                    type = new ItemType();
                    type.Key = "TSLIPJWP";
                    type.Value = "Slip Jawapan";
                    items.itemTypes.Add(type);
                }
                if (!HidEaTaxExempt)
                {
                    type = new ItemType();
                    type.Key = "TSECT_G";
                    type.Value = "BIK Tax Exemption Appendix";
                    items.itemTypes.Add(type);
                }

                if (PayHistory)
                {
                    type = new ItemType();
                    type.Key = "TPAYHIS";
                    type.Value = "Pay History Report";
                    items.itemTypes.Add(type);
                }
                ddlType.ItemsSource = items.itemTypes.ToList();
                ddlType.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Fire-and-forget wrapper around DoSendSms that shows any non-empty server message or
        /// exception text.
        /// </summary>
        async void SendSms()
        {
            try
            {
                var response = await DoSendSms();
                if (!string.IsNullOrEmpty(response.Result.Message))
                    await DisplayAlert("Alert", response.Result.Message, "OK");
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Requests the year/cycle list and the display flags for the signed-in employee's number.
        /// </summary>
        async Task<EEAResponse> GetYear()
        {
            var prm = new EEAParam()
            {
                Query = { EmpNo = BaseApp.SignIn.Current.EmpNo }
            };

            var request = new EEARequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EEAParam = prm
            };

            string json = await BaseService.GetContent("EEA", "GetYearMonthCycle", request);
            // The JSON is parsed to a dynamic token first, then converted to the typed response.
            dynamic response = JsonConvert.DeserializeObject(json);
            return response.ToObject<EEAResponse>();
        }
        /// <summary>
        /// Asks the "_2Fa" service's "Is2FA" action about the signed-in company and employee.
        /// </summary>
        async Task<_2FaResponse> Check2FA()
        {
            var request = new Api.Request._2FaRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Company = BaseApp.SignIn.Company,
                EmpNo = BaseApp.SignIn.EmpNo
            };

            // The 2FA endpoints are called with Module set to "System" on the Current sign-in
            // object.
            request.Current.Module = "System";

            string json = await BaseService.GetContent("_2Fa", "Is2FA", request);
            dynamic response = JsonConvert.DeserializeObject(json);
            return response.ToObject<_2FaResponse>();
        }

        async Task<EEAResponse> DoValidatePassword()
        {
            #region [Base Source]

            // Year is the selected picker string. Type is "TPAYSLIP" when the picker is hidden,
            // otherwise the selected key. A null selection throws here, and btnPreview_Clicked
            // catches it.
            var prm = new EEAParam()
            {
                Query =
                {
                    EmpNo = BaseApp.SignIn.Current.EmpNo,
                    Password = txtPassword.Text,
                    Year = ddlYearMonthCycle.SelectedItem.ToString(),
                    Type = HidDDLreport ? "TPAYSLIP" : ((ItemType) ddlType.SelectedItem).Key
                }
            };

            var request = new EEARequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EEAParam = prm
            };


            string json = await BaseService.GetContent("EEA", "ValidatePassword", request);
            dynamic response = JsonConvert.DeserializeObject(json);
            return response.ToObject<EEAResponse>();

            #endregion
        }

        /// <summary>
        /// Builds the same request as Check2FA but calls the "Get" action; btnPreview_Clicked runs
        /// it just before opening the TwoFA page.
        /// </summary>
        async Task<BaseResponse> DoSendSms()
        {
            #region [Base Source]

            var request = new Api.Request._2FaRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Company = BaseApp.SignIn.Company,
                EmpNo = BaseApp.SignIn.EmpNo
            };

            request.Current.Module = "System";
            string json = await BaseService.GetContent("_2Fa", "Get", request);
            dynamic response = JsonConvert.DeserializeObject(json);
            return response.ToObject<BaseResponse>();

            #endregion
        }
    }
}
