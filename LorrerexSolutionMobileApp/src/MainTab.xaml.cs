/*
 * Hosts the app's main tab page and, each time it appears, clears a completed auth flag, fetches
 * the vocabulary from the server and then decides where to send the user. Redirect either jumps to
 * the second tab, when the page was built for the dashboard, or turns the stored query string into
 * keys through the server. It then checks those keys against the signed-in employee and company
 * and opens the matching menu's detail page. Switching tabs pops the chosen tab's stack and resets
 * the Index or DashboardIndex master-detail state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App.Helpers;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Newtonsoft.Json;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Mobile.Shared;
using System.Collections.Generic;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainTab : TabMain
    {
        /// <summary>
        /// Read once by Redirect, which clears it, so later appearances of the page fall through to
        /// query-string handling.
        /// </summary>
        private bool _showDashboard;
        public MainTab()
        {
            Init();
            // Swipe paging is turned off only in this constructor; the dashboard constructor
            // leaves the platform default.
            On<Android>().SetIsSwipePagingEnabled(false);
        }

        public MainTab(bool showDashboard)  
        {
            _showDashboard = showDashboard;
            Init();
        }

        protected void Init(string link = "")
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // A completed auth result of "1" clears both it and SkipAuth before any server call is
            // made.
            if (AppSetting.AuthResult == "1")
            {
                AppSetting.SkipAuth = "";
                AppSetting.AuthResult = "";
            }
            // The method is async void, so exceptions must be caught here and shown as an alert;
            // Redirect runs only if SetLanguage finished without throwing.
            try
            {   
                await SetLanguage();
                await Redirect();
            }
            catch (Exception e)
            {
                await DisplayAlert("Alert", e.Message, "OK");
            }
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            // Returns the newly selected tab to its root page; the pop is not awaited, so the code
            // below runs while it is still in progress.
            if (CurrentPage.Navigation != null && CurrentPage.Navigation.NavigationStack.Count > 0)
            {
                CurrentPage.Navigation.PopToRootAsync();
            }


            if (CurrentPage.GetType() == typeof(Index))
            {
                // For the Index tab, this closes the menu panel, sets the skip flag and replaces
                // the detail with a fresh Modules page.
                var indexPage = CurrentPage as MasterDetailPage;
                indexPage.IsPresented = false;
                indexPages.SkipLoadDetailPage = true;
                indexPage.Detail = new NavigationPage(new Modules { Title = "Modules" });
            }
            else if (CurrentPage.GetType() == typeof(DashboardIndex))
            {
                var indexPage = CurrentPage as MasterDetailPage;
                indexPage.IsPresented = false;
            }
        }

        private async Task Redirect()
        {
            if (_showDashboard)
            {
                // Children[1] is the second tab; the flag is cleared so the jump happens only on
                // the first appearance.
                CurrentPage = Children[1];
                _showDashboard = false;
                Console.WriteLine("Main Tab + ShowDashboard: here ~ [back from push notification]");
            }
            else
            {
                if (string.IsNullOrEmpty(indexPages.BaseApp.QueryString)) { return; }
                var queryString = indexPages.BaseApp.QueryString;
                var dictionary = new Dictionary<string,string>();
                if (!string.IsNullOrEmpty(queryString))
                {
                    // The server splits the query string into named keys; a failed call yields a
                    // default response from GetRequestKeys.
                    dictionary = (await GetRequestKeys(queryString)).RequestKeys;
                }

                if (!dictionary.Any()) { return; }

                var module = "";
                var page = "";
                var role = "";
                var employeeNo = "";
                var companyCode = "";

                // Any key that is absent leaves its value as an empty string.
                if (dictionary.ContainsKey("m")) { module = dictionary["m"]; }
                if (dictionary.ContainsKey("l")) { page = dictionary["l"]; }
                if (dictionary.ContainsKey("r")) { role = dictionary["r"]; }
                if (dictionary.ContainsKey("e")) { employeeNo = dictionary["e"]; }
                if (dictionary.ContainsKey("c")) { companyCode = dictionary["c"]; }

                var signIn = indexPages.BaseApp.SignIn;
                var redirect = indexPages.BaseApp.Redirect;

                // Both values are compared case-insensitively with the current culture, so
                // "e=ab12" matches EmpNo "AB12". On a mismatch, the user goes to a SignIn page
                // prefilled from the link only when Redirect is "1"; the query string is kept
                // either way.
                if (!signIn.EmpNo.Equals(employeeNo, StringComparison.CurrentCultureIgnoreCase) ||
                    !signIn.Company.Equals(companyCode, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (redirect == "1")
                    {
                        indexPages.BaseApp.Redirect = "";
                        AppSetting.AuthToken = "";
                        Xamarin.Forms.Application.Current.MainPage = new SignIn(companyCode, employeeNo);
                    }
                    return;
                }

                // All three of module, page and role are needed to pick a menu; if any is missing,
                // nothing further happens.
                if (!string.IsNullOrEmpty(module) &&
                    !string.IsNullOrEmpty(page) &&
                    !string.IsNullOrEmpty(role))
                {
                    signIn.Current.Module = module;
                    indexPages.SkipLoadDetailPage = true;
                    var moduleRoleItems = await indexPages.MenuPage.GetRoleMenuList(module);

                    Api.Items.MenuItem selectedMenu = null;
                    var foundMatch = false;
                    // This takes the first group whose Role equals role exactly, then the first
                    // menu whose Tag contains page as a substring, so page "Leave" matches tag
                    // "LeaveApply". If nothing matches, selectedMenu stays null and is still
                    // passed on.
                    foreach (var item in moduleRoleItems)
                    {
                        if (item.Role != role) { continue; }
                        foreach (var menu in item)
                        {
                            if (!menu.Tag.Contains(page)) { continue; }

                            selectedMenu = menu;
                            foundMatch = true;
                            break;
                        }

                        if (foundMatch) { break; }
                    }

                    // The query string is cleared before menus load so that later appearances do
                    // not redirect again.
                    indexPages.BaseApp.QueryString = "";
                    await indexPages.MenuPage.LoadMenus();
                    indexPages.LoadDetailPage(selectedMenu);
                }
            }
        }

        private async Task SetLanguage()
        {
            var response = await GetVocabulary();
            var languages = response.Languages;
        }

        public async Task<QueryStringResponse> GetRequestKeys(string queryString)
        {
            var service = new Service(AppSetting.ServerUrl);
            var request = new QueryStringRequest {QueryString = queryString };
            var content = await service.GetContent("QueryString", "GetRequestKeys", request);

            // The JSON is parsed dynamically, then converted; a null or unsuccessful result
            // becomes an empty QueryStringResponse instead of null.
            dynamic jsonResult = JsonConvert.DeserializeObject(content);
            QueryStringResponse response = jsonResult.ToObject<QueryStringResponse>();
            
            if (response != null && response.Result.Success)
                return response;

            return new QueryStringResponse();
        }

        private async Task<LanguageResponse> GetVocabulary()
        {
            var service = new Service(AppSetting.ServerUrl);
            // The vocabulary request sends the current auth token, the signed-in module context
            // and the language chosen in the app settings.
            var request = new LanguageRequest
            {
                AuthToken = indexPages.BaseApp.AuthToken,
                Current = indexPages.BaseApp.SignIn.Current,
                Language = AppSetting.Language
            };
            return await service.GetLanguageVocabulary("GetVocabulary", request);
        }
    }
}
