/*
 * Adds shared page behaviour on top of Shared.BaseContentPage and wraps the app's server calls. On
 * each appearance the page rebuilds its toolbar with the signed-in role, adds a loading overlay
 * bound to IsLoading into an AbsoluteLayout named "alContent", pads for iPhone X safe areas and
 * applies translations fetched from the server. The server helpers build requests from the App
 * instance's AuthToken and SignIn context (or from the static AppSetting), call a Service by
 * controller and action name, and turn the JSON reply into typed responses with Newtonsoft.Json.
 * The Init* helpers copy visibility, captions, values and enabled state from one PageResponse
 * control entry onto a Xamarin.Forms view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Lorrerex.Misc;
using Lorrerex.Solution.Api;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App.Behaviors;
using Lorrerex.Solution.Mobile.App.Helpers;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App
{
    /// <summary>
    /// Derived pages inherit the public flags below as plain auto-properties; nothing in this class
    /// reads OnFirstLoad, OnSelectEmp, IsInbox, PreviousPage, OnDetails, OnReject or EmpNo, so
    /// their meaning comes from the pages that set them. INotifyPropertyChanged lets the loading
    /// overlay's bindings follow IsLoading.
    /// </summary>
    public class BaseContentPage : Shared.BaseContentPage, INotifyPropertyChanged
    {
        public bool OnFirstLoad { get; set; }
        public bool OnSelectEmp { get; set; }
        public bool IsInbox { get; set; }
        public Type PreviousPage { get; set; }
        public bool OnDetails { get; set; }
        public bool OnReject { get; set; }
        public string EmpNo { get; set; }
        /// <summary>
        /// Backed by _ids, which starts as an empty list, so it only becomes null if a caller
        /// assigns null.
        /// </summary>
        public List<int> Ids
        {
            get => _ids;
            set => _ids = value;
        }

        bool _isLoading;

        /// <summary>
        /// The overlay built in InitActivityIndicator binds IsVisible and IsRunning to this
        /// property. Setting the same value again returns early without raising PropertyChanged. A
        /// real change raises it, which shows or hides the overlay.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (_isLoading == value)
                {
                    return;
                }

                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
                OnPropertyChanged(nameof(IsLoading));
            }
        }
        /// <summary>
        /// Expression-bodied, so every access creates a new Service and reads AppSetting.ServerUrl
        /// at that moment. A changed server URL therefore takes effect on the next call without
        /// rebuilding the page.
        /// </summary>
        protected Shared.Service BaseService => new Shared.Service(AppSetting.ServerUrl);
        /// <summary>
        /// Captured once when the page is constructed; the 'as' cast gives null if the running
        /// application is not an App.
        /// </summary>
        public App BaseApp = App.Current as App;
        private List<int> _ids = new List<int>();

        /// <summary>
        /// When the device reports no connectivity, a Splash page is pushed modally over this one.
        /// The push is not awaited. The type check stops a Splash instance from pushing another
        /// Splash.
        /// </summary>
        public BaseContentPage()
        {
            if (!CrossConnectivity.Current.IsConnected && GetType() != typeof(Splash))
            {
                Navigation.PushModalAsync(new Splash());
            }
        }
        /// <summary>
        /// The steps run in order: toolbar, loading overlay, safe-area padding, then translations.
        /// The return for SettingMenu, ChangePeriod, ChangePassword and AppSettingPage leaves the
        /// whole method, so those pages also skip InitActivityIndicator, SetIOSX and SetLanguage.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                if (NavigationPage.GetHasNavigationBar(this))
                {
                    // Cleared on every appearance so that returning to the page does not add a
                    // second role item.
                    ToolbarItems.Clear();

                    if (GetType() == typeof(SettingMenu) || GetType() == typeof(ChangePeriod) || GetType() == typeof(ChangePassword) || GetType() == typeof(AppSettingPage))
                    {
                        return;
                    }

                    // If SignIn, Current or Role is null, this throws. The empty catch below
                    // swallows that, so the toolbar stays empty and OnAppearing goes on with the
                    // overlay and language steps.
                    ToolbarItem tr0 = new ToolbarItem() { Text = BaseApp.SignIn.Current.Role.ToUpper(), Order = ToolbarItemOrder.Primary };
                    ToolbarItems?.Add(tr0);
                }
            }
            catch { }

            InitActivityIndicator();
            SetIOSX();
            await SetLanguage();
        }

        /// <summary>
        /// Pads only the first child of alContent whose exact type is StackLayout; subclasses don't
        /// match the type comparison. The loading overlay is a StackLayout added at the end of the
        /// children. For children [Grid, StackLayout A, overlay], A gets the padding. If the
        /// overlay is the only StackLayout, it gets the padding instead.
        /// </summary>
        protected void SetIOSX()
        {
            // Skips only when both insets are negative. With top -1 and bottom 34 it still goes on
            // and applies a bottom padding of 34.
            if (BaseApp.IPhoneXSafeTop < 0 && BaseApp.IPhoneXSafeBottom < 0) return;

            AbsoluteLayout alContent = this.FindByName<AbsoluteLayout>("alContent");

            try
            {
                if (alContent != null)
                {
                    if (alContent.Children.Count > 0)
                    {
                        foreach (Xamarin.Forms.View childView in alContent.Children)
                        {
                            if (childView.GetType() == typeof(StackLayout))
                            {
                                (childView as StackLayout).Padding = new Thickness(0, 0, 0, BaseApp.IPhoneXSafeBottom);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sets 10 on the left and right and takes top and bottom straight from the App's safe-area
        /// values, with no check for negative values.
        /// </summary>
        protected void SetIOSPadding(StackLayout sl)
        {
            Thickness padding = new Thickness(10, BaseApp.IPhoneXSafeTop, 10, BaseApp.IPhoneXSafeBottom);
            sl.Padding = padding;
        }

        /// <summary>
        /// Returns the server's version string, or "" when the server gives none. For example, with
        /// AppSetting.Version "1.2" and a server reply of "1.3", it shows the mismatch alert and
        /// returns "1.3". A null reply skips the comparison. Exceptions are shown as an alert and
        /// the method returns whatever was set before the failure.
        /// </summary>
        public async Task<string> CheckVersion()
        {
            string version = "";
            try
            {
                string ver = await GetVersion();
                if (ver != null)
                {
                    version = ver;
                }

                if (AppSetting.Version != ver && ver != null)
                {
                    await DisplayAlert("Alert", string.Format("Please update your app. Mobile app version {0} and Web API version {1} does not match.", AppSetting.Version, ver), "OK");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }

            return version;
        }

        /// <summary>
        /// PushEnabled becomes true only when the config value is exactly "1". A null reply or any
        /// other value sets it to false. If the call throws, the previous value is kept and an
        /// alert is shown.
        /// </summary>
        public async Task SetPushEnabled()
        {
            try
            {
                AppSetting.PushEnabled = await GetConfigKey("key=PushNotification") == "1";
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Packs the current token and sign-in context; GetOtpExpire uses it as its request body.
        /// </summary>
        public BaseRequest GetBaseRequest()
        {
            return new BaseRequest { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current };
        }

        /// <summary>
        /// Translations are looked up per page: Page is the runtime type name of the derived page,
        /// and Module falls back to "App" when empty. When the reply has LanguageControls, each one
        /// is applied by key. Otherwise the whole module vocabulary is fetched and passed to the
        /// base SetLanguageGlobal. Any error is shown as an alert.
        /// </summary>
        public async Task SetLanguage()
        {
            try
            {
                // Returns early only when both the token and the sign-in are null. If only SignIn
                // is null, the Current access below throws and ends in the alert.
                if (BaseApp.AuthToken == null && BaseApp.SignIn == null)
                {
                    return;
                }

                var page = GetType().Name;

                LanguageRequest request = new LanguageRequest
                {
                    AuthToken = BaseApp.AuthToken,
                    Current = BaseApp.SignIn.Current,
                    Module = string.IsNullOrEmpty(BaseApp.SignIn.Current.Module) ? "App" : BaseApp.SignIn.Current.Module,
                    Language = AppSetting.Language,
                    Page = page
                };

                LanguageResponse response = await GetLanguages(request);

                if (response.LanguageControls != null)
                {
                    foreach (var item in response.LanguageControls)
                    {
                        // Only "PageTitle", "Label" and "Button" entries are applied; other types
                        // are skipped. A key that matches no control is ignored.
                        switch (item.Type)
                        {
                            case "PageTitle":
                                Title = item.Text;
                                break;
                            case "Label":
                                // The lookup uses the page's name scope first, then the Content's,
                                // so controls registered in either scope are found.
                                Label lb = this.FindByName<Label>(item.Key);
                                if (lb == null)
                                {
                                    lb = base.Content.FindByName<Label>(item.Key);
                                }
                                if (lb != null)
                                {
                                    lb.Text = item.Text;
                                }
                                break;
                            case "Button":
                                Button bt = this.FindByName<Button>(item.Key);
                                if (bt == null)
                                {
                                    bt = base.Content.FindByName<Button>(item.Key);
                                }
                                if (bt != null)
                                {
                                    bt.Text = item.Text;
                                }
                                break;
                        }
                    }
                }
                else
                {
                    response = await GetVocabulary();
                    await base.SetLanguageGlobal(response, BaseApp.SignIn.Current.Module);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Builds a full-size overlay: an outer stackLoading, an inner stackLoadingFrame and an
        /// ActivityIndicator at twice its normal scale. All three use this page as BindingContext
        /// and follow IsLoading. Their styles come from the App's resources. Pages without an
        /// AbsoluteLayout named "alContent" get no overlay.
        /// </summary>
        private void InitActivityIndicator()
        {
            if (this.FindByName<AbsoluteLayout>("alContent") != null)
            {
                AbsoluteLayout alContent = this.FindByName<AbsoluteLayout>("alContent");
                // The overlay is looked up by its ClassId before it is added, so that repeated
                // appearances do not stack more overlays.
                if (!alContent.Children.Any(c => c.ClassId == "stackLoading"))
                {
                    var stackLoading = new StackLayout
                    {
                        BindingContext = this,
                        Style = BaseApp.Resources["stackLoading"] as Style,
                        ClassId = "stackLoading"
                    };
                    stackLoading.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

                    var containerLayout = new StackLayout
                    {
                        BindingContext = this,
                        Style = BaseApp.Resources["stackLoadingFrame"] as Style,
                        ClassId = "stackLoadingFrame"
                    };
                    containerLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

                    var aiLoading = new ActivityIndicator
                    {
                        BindingContext = this,
                        Style = BaseApp.Resources["aiLoading"] as Style,
                        ClassId = "aiLoading",
                        Scale = 2
                    };
                    aiLoading.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");

                    containerLayout.Children.Add(aiLoading);

                    stackLoading.Children.Add(containerLayout);

                    // The proportional rectangle 0,0,1,1 with AbsoluteLayoutFlags.All stretches
                    // the overlay over the whole layout. As the last child it is drawn above the
                    // page content.
                    alContent.Children.Add(stackLoading, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
                }
            }
        }

        /// <summary>
        /// Fills both pickers from the server and preselects the current year and month when they
        /// appear in the lists. A null reply from GetYearMonth gives the alert and leaves the
        /// pickers unchanged.
        /// </summary>
        protected async Task FillDdlYearMonth(Picker ddlYear, Picker ddlMonth)
        {
            try
            {
                YearMonthResponse yearMonth = await GetYearMonth();
                if (yearMonth == null)
                {
                    await DisplayAlert("Alert", "Can't populate year and month as server does not response. Please check server Url.", "OK");
                    return;
                }
                ddlYear.ItemsSource = yearMonth.Years;
                // The year is formatted as four digits. If Years holds ["2023", "2024"] and the
                // current year is the second, SelectedIndex becomes 1. A year not in the list
                // leaves nothing selected.
                var year = DateTime.Now.ToString("yyyy");
                if (ddlYear.Items.Contains(year))
                {
                    ddlYear.SelectedIndex = yearMonth.Years.IndexOf(year);
                }

                ddlMonth.ItemsSource = yearMonth.Months;
                // "MM" gives two digits, so the server's months must be "03"-style strings; a list
                // of "3" would never match and nothing would be selected.
                var month = DateTime.Now.ToString("MM");
                if (ddlMonth.Items.Contains(month))
                {
                    ddlMonth.SelectedIndex = yearMonth.Months.IndexOf(month);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// A null control entry leaves the picker unchanged. Otherwise stack visibility, caption,
        /// options, selected index and enabled state come from the server. Options and
        /// SelectedIndex are only applied when control.Picker is present.
        /// </summary>
        public void InitPicker(PageResponse response, string key, Picker picker, Label label = null, StackLayout stack = null)
        {
            ControlItem control = response.Controls[key];

            if (control == null)
            {
                return;
            }

            if (stack != null)
            {
                stack.IsVisible = control.Visible;
            }

            if (!string.IsNullOrEmpty(control.Label) && label != null)
            {
                label.Text = control.Label;
            }

            if (control.Picker != null)
            {
                picker.ItemsSource = control.Picker.Options;
                picker.SelectedIndex = control.Picker.SelectedIndex;
            }

            picker.IsEnabled = control.Enabled;
        }

        /// <summary>
        /// The date comes from control.Value when IsDateTime accepts it; otherwise the picker falls
        /// back to the current date and time.
        /// </summary>
        public void InitDatePicker(PageResponse response, string key, DatePicker picker, Label label = null, StackLayout stack = null)
        {
            ControlItem control = response.Controls[key];

            if (control == null)
            {
                return;
            }

            if (stack != null)
            {
                stack.IsVisible = control.Visible;
            }

            if (!string.IsNullOrEmpty(control.Label) && label != null)
            {
                label.Text = control.Label;
            }

            picker.Date = control.Value.IsDateTime() ? control.Value.ToDateTime() : DateTime.Now;

            picker.IsEnabled = control.Enabled;
        }

        /// <summary>
        /// A caption goes to the label when one is given, and to the entry's placeholder when not.
        /// A non-null Value is written as text through ToString.
        /// </summary>
        public void InitEntry(PageResponse response, string key, Entry entry, Label label = null, StackLayout stack = null)
        {
            ControlItem control = response.Controls[key];

            if (control == null)
            {
                return;
            }

            if (stack != null) stack.IsVisible = control.Visible;

            if (!string.IsNullOrEmpty(control.Label))
            {
                if (label == null)
                {
                    entry.Placeholder = control.Label;
                }
                else
                {
                    label.Text = control.Label;
                }
            }

            if (control.Value != null)
            {
                entry.Text = control.Value.ToString();
            }

            // A length overrides any caption placeholder. For example, Length "20" gives the
            // placeholder "Max. Length 20" and an EntryLineValidator with MaxLength 20. Each call
            // adds another validator behaviour to the entry.
            if (!string.IsNullOrEmpty(control.Length))
            {
                entry.Placeholder = string.Format("Max. Length {0}", control.Length);
                var maxLengthValidatio = new EntryLineValidator
                {
                    MaxLength = control.Length.ToInt()
                };
                entry.Behaviors.Add(maxLengthValidatio);
            }

            entry.IsEnabled = control.Enabled;
        }

        /// <summary>
        /// Only visibility and caption are applied here; a label has no enabled state to set.
        /// </summary>
        public void InitLabel(PageResponse response, string key, Label label, StackLayout stack = null)
        {
            ControlItem control = response.Controls[key];

            if (control == null)
            {
                return;
            }

            if (stack != null) stack.IsVisible = control.Visible;

            if (!string.IsNullOrEmpty(control.Label))
            {
                label.Text = control.Label;
            }
        }

        /// <summary>
        /// label1 receives the caption and label2 the value. A null control does nothing. The cast
        /// expects Value to be a string or null.
        /// </summary>
        public void InitLabel(PageResponse response, string key, Label label1, Label label2, StackLayout stack = null)
        {
            ControlItem control = response.Controls[key];

            if (control != null)
            {
                if (stack != null) stack.IsVisible = control.Visible;

                if (!string.IsNullOrEmpty(control.Label))
                {
                    label1.Text = control.Label;
                }

                if (!string.IsNullOrEmpty((string)control.Value))
                {
                    label2.Text = (string)control.Value;
                }
            }
        }

        /// <summary>
        /// Visibility, caption and enabled state are applied; an empty label keeps the button's
        /// current text.
        /// </summary>
        public void InitButton(PageResponse response, string key, Button button, StackLayout stack = null)
        {
            ControlItem control = response.Controls[key];

            if (control == null)
            {
                return;
            }

            if (stack != null) stack.IsVisible = control.Visible;

            if (!string.IsNullOrEmpty(control.Label))
            {
                button.Text = control.Label;
            }
            button.IsEnabled = control.Enabled;
        }

        /// <summary>
        /// The query string is sent as given, for example "key=PushNotification". A blank reply
        /// gives null. Otherwise the JSON is parsed to a dynamic token and converted to string on
        /// return.
        /// </summary>
        public async Task<string> GetConfigKey(string queryString)
        {
            string response = await BaseService.GetContent("SignIn", "GetConfigKey", queryString);
            if (string.IsNullOrWhiteSpace(response)) return null;

            dynamic result = JsonConvert.DeserializeObject(response);
            return result;
        }

        /// <summary>
        /// Reads the version through GetContentString. A blank reply gives null, which CheckVersion
        /// treats as unknown.
        /// </summary>
        public async Task<string> GetVersion()
        {
            string response = await BaseService.GetContentString("SignIn", "GetVersion");
            if (string.IsNullOrWhiteSpace(response)) return null;

            dynamic result = JsonConvert.DeserializeObject(response);
            return result;
        }

        /// <summary>
        /// There is no blank check here: a null or empty reply makes DeserializeObject return null,
        /// and the dynamic ToObject call then throws to the caller.
        /// </summary>
        public async Task<LanguageResponse> GetLanguage()
        {
            string json = await BaseService.GetContentString("Language", "Get");

            dynamic temp = JsonConvert.DeserializeObject(json);
            LanguageResponse data = temp.ToObject<LanguageResponse>();

            return data;
        }

        /// <summary>
        /// No Page is set, so the reply covers the whole module. The module is sent as stored,
        /// without the "App" fallback that SetLanguage uses.
        /// </summary>
        private async Task<LanguageResponse> GetVocabulary()
        {
            LanguageRequest request = new LanguageRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Language = AppSetting.Language,
                Module = BaseApp.SignIn.Current.Module
            };
            return await BaseService.GetLanguageVocabulary("GetVocabulary", request);
        }

        /// <summary>
        /// Called by SetLanguage. A reply without LanguageControls sends SetLanguage down the
        /// vocabulary path.
        /// </summary>
        public async Task<LanguageResponse> GetLanguages(LanguageRequest request)
        {
            string json = await BaseService.GetContent("Language", "GetLanguage", request);

            dynamic temp = JsonConvert.DeserializeObject(json);
            LanguageResponse response = temp.ToObject<LanguageResponse>();

            return response;
        }

        /// <summary>
        /// Returns null only when the reply string is null. FillDdlYearMonth relies on that null to
        /// show its server alert.
        /// </summary>
        public async Task<YearMonthResponse> GetYearMonth()
        {
            string response = await BaseService.GetContentString("SignIn", "GetYearMonth");

            if (response == null) return null;

            dynamic dyYearMonth = JsonConvert.DeserializeObject(response);
            YearMonthResponse yearMonthResponse = dyYearMonth.ToObject<YearMonthResponse>();
            return yearMonthResponse;
        }

        /// <summary>
        /// Sends an empty EmpParam and asks for no photo.
        /// </summary>
        public async Task<EmpResponse> GetEmpByRole()
        {
            EmpParam param = new EmpParam();
            EmpRequest request = new EmpRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpParam = param,
                RequirePhoto = false
            };

            string json = await BaseService.GetContent("Emp", "GetEmpByRole", request);

            dynamic temp = JsonConvert.DeserializeObject(json);
            EmpResponse response = temp.ToObject<EmpResponse>();

            return response;
        }

        /// <summary>
        /// Posts the caller's filter to the same "GetEmpByRole" action. RequirePhoto is left at the
        /// request's default.
        /// </summary>
        public async Task<EmpResponse> GetEmp(EmpParam param)
        {
            EmpRequest request = new EmpRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpParam = param
            };

            string json = await BaseService.GetContent("Emp", "GetEmpByRole", request);

            dynamic temp = JsonConvert.DeserializeObject(json);
            EmpResponse response = temp.ToObject<EmpResponse>();

            return response;
        }

        /// <summary>
        /// Looks up the signed-in employee through the "GetEmp" action and asks for the photo.
        /// </summary>
        public async Task<EmpResponse> GetEmpProfile()
        {
            EmpRequest request = new EmpRequest();
            request.AuthToken = BaseApp.AuthToken;
            request.Current = BaseApp.SignIn.Current;
            request.EmpParam = new EmpParam();
            request.EmpParam.Query.EmpNo = BaseApp.SignIn.EmpNo;
            request.RequirePhoto = true;

            string json = await BaseService.GetContent("Emp", "GetEmp", request);

            dynamic temp = JsonConvert.DeserializeObject(json);
            EmpResponse response = temp.ToObject<EmpResponse>();

            return response;
        }

        /// <summary>
        /// Wraps the parameters in a CodeRequest with the current token and context, then forwards
        /// to the request overload.
        /// </summary>
        public async Task<CodeResponse> GetCode(CodeParam param)
        {
            CodeRequest request = new CodeRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                CodeParam = param
            };

            return await GetCode(request);
        }

        public async Task<CodeResponse> GetCode(CodeRequest request)
        {
            string json = await BaseService.GetContent("Code", "GetCode", request);

            dynamic temp = JsonConvert.DeserializeObject(json);
            CodeResponse response = temp.ToObject<CodeResponse>();

            return response;
        }

        /// <summary>
        /// Sends the caller's DownloadRequest unchanged and returns the typed reply.
        /// </summary>
        public async Task<DownloadResponse> GetUrl(DownloadRequest request)
        {
            string json = await BaseService.GetContent("Download", "GetUrl", request);

            dynamic temp = JsonConvert.DeserializeObject(json);
            DownloadResponse response = temp.ToObject<DownloadResponse>();

            return response;
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so it never pops these pages;
        /// navigation must go through the pages' own controls.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        #region Push Notification

        /// <summary>
        /// Registers only when both PushEnabled and PushSupport are set; otherwise it returns an
        /// empty PushResponse without a server call. A missing token shows an alert first. Unlike
        /// most calls here, the token comes from AppSetting.AuthToken.
        /// </summary>
        public async Task<PushResponse> RegisterPushToken(string module)
        {
            if (AppSetting.PushEnabled && AppSetting.PushSupport)
            {
                if (string.IsNullOrEmpty(AppSetting.PushToken))
                {
                    await DisplayAlert("Alert", "Failed to get push notification Token from Firebase.", "OK");
                    return new PushResponse();
                }

                if (string.IsNullOrEmpty(AppSetting.PushToken))
                {
                    return new PushResponse();
                }

                PushRequest request = new PushRequest
                {
                    AuthToken = AppSetting.AuthToken,
                    EmpNo = BaseApp.SignIn.EmpNo,
                    PushToken = AppSetting.PushToken,
                    Device = AppSetting.DeviceId,
                    Module = string.IsNullOrEmpty(module) ? BaseApp.SignIn.Current.Module : module,
                    Subscribe = AppSetting.PushSubscribe == "1"
                };

                string json = await BaseService.GetContent("Push", "RegisterToken", request);

                dynamic temp = JsonConvert.DeserializeObject(json);
                PushResponse response = temp.ToObject<PushResponse>();

                return response;
            }
            else
            {
                return new PushResponse();
            }
        }

        /// <summary>
        /// With no stored push token it returns an empty response silently. Otherwise it sends the
        /// same identity as registration, with Subscribe forced to false.
        /// </summary>
        public async Task<PushResponse> DeregisterPushToken(string module)
        {
            if (string.IsNullOrEmpty(AppSetting.PushToken))
            {
                return new PushResponse();
            }

            PushRequest request = new PushRequest
            {
                AuthToken = AppSetting.AuthToken,
                EmpNo = BaseApp.SignIn.EmpNo,
                PushToken = AppSetting.PushToken,
                Device = AppSetting.DeviceId,
                Module = string.IsNullOrEmpty(module) ? BaseApp.SignIn.Current.Module : module,
                Subscribe = false
            };

            string json = await BaseService.GetContent("Push", "DeregisterToken", request);

            dynamic temp = JsonConvert.DeserializeObject(json);
            PushResponse response = temp.ToObject<PushResponse>();

            return response;
        }

        /// <summary>
        /// Module is sent as an empty string, and the caller's flag decides whether to subscribe or
        /// unsubscribe. With no token, no call is made.
        /// </summary>
        public async Task<PushResponse> SubscribePush(bool isSubscribe)
        {
            if (string.IsNullOrEmpty(AppSetting.PushToken))
            {
                return new PushResponse();
            }

            PushRequest request = new PushRequest();
            request.AuthToken = AppSetting.AuthToken;
            request.EmpNo = BaseApp.SignIn.EmpNo;
            request.PushToken = AppSetting.PushToken;
            request.Device = AppSetting.DeviceId;
            request.Module = "";
            request.Subscribe = isSubscribe;

            string json = await BaseService.GetContent("Push", "Subscribe", request);

            dynamic temp = JsonConvert.DeserializeObject(json);
            PushResponse response = temp.ToObject<PushResponse>();

            return response;
        }

        /// <summary>
        /// The parsed JSON is converted to string on return, so a numeric count reaches callers as
        /// text.
        /// </summary>
        public async Task<string> GetPushCount()
        {
            BaseRequest request = new BaseRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current
            };

            string json = await BaseService.GetContent("Push", "GetCount", request);

            dynamic count = JsonConvert.DeserializeObject(json);
            return count;
        }

        /// <summary>
        /// Sends the caller's request unchanged and returns the typed message list.
        /// </summary>
        public async Task<PushMessageResponse> GetPush(PushMessageRequest request)
        {
            string json = await BaseService.GetContent("Push", "Get", request);

            dynamic temp = JsonConvert.DeserializeObject(json);
            PushMessageResponse response = temp.ToObject<PushMessageResponse>();

            return response;
        }
        #endregion

        #region TwoFA

        /// <summary>
        /// A blank reply gives "" rather than null; otherwise the parsed value is returned as a
        /// string.
        /// </summary>
        public async Task<string> GetOtpExpire()
        {
            string response = await BaseService.GetContent("_2Fa", "GetOtpExpire", GetBaseRequest());

            if (string.IsNullOrWhiteSpace(response)) return "";

            dynamic result = JsonConvert.DeserializeObject(response);
            return result;
        }

        /// <summary>
        /// The parsed reply is converted to bool on return, so the server must answer with a JSON
        /// boolean; a blank reply fails that conversion.
        /// </summary>
        public async Task<bool> Is2FA()
        {
            _2FaRequest request = new _2FaRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Company = BaseApp.SignIn.Company,
                EmpNo = BaseApp.SignIn.EmpNo
            };

            string json = await BaseService.GetContent("_2Fa", "Is2FA", request);
            dynamic result = JsonConvert.DeserializeObject(json);
            return result;
        }

        /// <summary>
        /// Calls the "Get" action of "_2Fa" with the signed-in company and employee and returns the
        /// server's BaseResponse.
        /// </summary>
        public async Task<BaseResponse> SendTwoFA()
        {
            _2FaRequest request = new _2FaRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Company = BaseApp.SignIn.Company,
                EmpNo = BaseApp.SignIn.EmpNo
            };

            string json = await BaseService.GetContent("_2Fa", "Get", request);
            dynamic temp = JsonConvert.DeserializeObject(json);
            BaseResponse response = temp.ToObject<BaseResponse>();
            return response;
        }
        #endregion
    }
}
