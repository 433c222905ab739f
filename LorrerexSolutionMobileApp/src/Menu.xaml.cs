/*
 * Shows the signed-in user's details and a menu list grouped by role on a Xamarin.Forms page. On
 * each appearance the header labels are refreshed from BaseApp.SignIn. LoadMenus reads the current
 * module, calls GetRoleMenuList, which calls GetMenus to fetch the module's flat menu from the
 * "Menu/GetMenu" service, then groups it by role and binds the result to lvMenu.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Api.Request;
using System.Linq;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu : BaseContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Exposes the XAML list view so code outside the page can reach its items and events.
        /// </summary>
        public ListView MenuList => lvMenu;
        public Menu()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so changes to the sign-in state show when the user returns
            // to the page.
            InitControls();
        }

        protected void InitControls()
        {
            lblEmp.Text = string.Format("User: {0}", BaseApp.SignIn.EmpNo);
            lblCompany.Text = string.Format("Company: {0}", BaseApp.SignIn.Company);
            // Year and month are joined with no separator or padding, so year 2024 and month 3
            // show as "Period: 20243".
            lblPeriod.Text = string.Format("Period: {0}{1}", BaseApp.SignIn.Period.Year, BaseApp.SignIn.Period.Month);
        }

        public async Task<List<MenuRoleItem>> GetRoleMenuList(string module)
        {
            // Returns null for an empty module without calling the service.
            if (string.IsNullOrEmpty(module)) return null;
            var mResp = await this.GetMenus(module);
            List<MenuRoleItem> mRoleItems = new List<MenuRoleItem>();
            // Keeps the first item of each distinct role, in order of first appearance, and that
            // item supplies the group's RoleText.
            foreach (var i in mResp.Menu.GroupBy(r => r.Role).Select(g => g.First()).ToList())
            {
                // Rescans the full list for each role, so items keep their response order within a
                // group.
                var fm = mResp.Menu.Where(m => m.Role == i.Role);
                var mrItem = new MenuRoleItem(i.Role, i.RoleText);
                foreach (var mr in fm)
                {
                    mrItem.Add(new Lorrerex.Solution.Api.Items.MenuItem()
                    {
                        ItemName = mr.ItemName,
                        ItemUrl = mr.ItemUrl,
                        ImgUrl = mr.ImgUrl,
                        Role = mr.Role,
                        RoleText = mr.RoleText,
                        Tag = mr.Tag
                    });

                }
                mRoleItems.Add(mrItem);
            }

            return mRoleItems;


        }

        public async Task LoadMenus()
        {
            // With no module selected, the menu is hidden and the title reset instead of calling
            // the service.
            if (string.IsNullOrEmpty(BaseApp.SignIn.Current.Module))
            {
                slMenu.IsVisible = false;
                this.Title = "Menu";
                return;
            }

            try
            {


                var menus = await GetRoleMenuList(BaseApp.SignIn.Current.Module);
                var emp = "emp";
                slMenu.IsVisible = true;
                // Defaults the role to "emp" only after fetching, since GetMenus sends just the
                // module.
                if (String.IsNullOrEmpty(BaseApp.SignIn.Current.Role))
                    BaseApp.SignIn.Current.Role = emp;
                lvMenu.ItemsSource = menus;
            }
            catch (Exception ex)
            {
                // Any failure in fetching, parsing or grouping ends here, and the list keeps its
                // previous items.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }


        public async Task<MenuResponse> GetMenus(string module)
        {
            dynamic obj = JsonConvert.DeserializeObject(
                    await BaseService.GetContent("Menu", "GetMenu", new BaseRequest()
                    {
                        AuthToken = BaseApp.AuthToken.ToString(),
                        Current = new CurrentRequest()
                        {
                            Module = module
                        }
                    }));
            // The JSON is parsed into a dynamic token first, then converted to MenuResponse.
            return obj.ToObject<MenuResponse>();


        }
    }
}
