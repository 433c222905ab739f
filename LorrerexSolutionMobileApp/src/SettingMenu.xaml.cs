/*
 * Builds a settings menu page. Once the XAML is loaded, a fixed list of two entries is bound to
 * the publicly exposed list view; each entry pairs a key, label, description, icon and page type.
 * Three button handlers each open their page as a modal, wrapped in a NavigationPage.
 */
namespace Lorrerex.Solution.Mobile.App
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System.Collections.Generic;
    using Lorrerex.Solution.Mobile.App.Model;
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingMenu : Lorrerex.Solution.Mobile.App.BaseContentPage
    {
        public ListView MenuListView { get { return lvSettingMenu; } }

        List<SettingMenuItem> Menus;

        public SettingMenu()
        {
            InitializeComponent();

            Menus = new List<SettingMenuItem>
            {
                new SettingMenuItem { Key = "ChangePeriod", Text = "Change Period", Detail = "Change period to view/process specific records without Sign Out.", TargetType = typeof(ChangePeriod), Image = "calendar.png" },
                new SettingMenuItem { Key = "AppSetting", Text = "App Settings", Detail = "Turn on Remember me, set up Passcode, Touch ID, log out and more.", TargetType = typeof(AppSettingPage), Image = "setting_app.png" }
            };

            // InitializeComponent must run first, because MenuListView returns the XAML-created
            // lvSettingMenu, which is null until then.
            MenuListView.ItemsSource = Menus;
        }

        /// <summary>
        /// Unlike the other two handlers, this one passes the animation flag explicitly.
        /// </summary>
        private void btnChangePwd_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushModalAsync(new NavigationPage(new ChangePassword { Title = "Change Password" }), true);
        }

        private void btnChangePeriod_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushModalAsync(new NavigationPage(new ChangePeriod { Title = "Change Period" }));
        }

        private void btnAppSetting_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushModalAsync(new NavigationPage(new AppSettingPage { Title = "App Settings" }));
        }
    }
}
