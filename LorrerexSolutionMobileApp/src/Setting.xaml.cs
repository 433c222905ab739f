/*
 * Swaps the detail pane of a master-detail page when a settings menu item is chosen. It creates
 * the item's TargetType through its parameterless constructor, wraps it in a NavigationPage, and
 * hides the menu.
 */
using System;
using Lorrerex.Solution.Mobile.App.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Setting : MasterDetailPage
    {
        public Setting ()
		{
            InitializeComponent();
            settingMenu.MenuListView.ItemSelected += lvSettingMenu_ItemSelected;
        }

        private void lvSettingMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as SettingMenuItem;
            if (item == null)
            {
                return;
            }
            var page = (Page)Activator.CreateInstance(item.TargetType);
            page.Title = item.Text;
            Detail = new NavigationPage(page);
            IsPresented = false;
            // Clearing the selection lets the same item be chosen again. This fires ItemSelected
            // with null, which the null check above ignores.
            settingMenu.MenuListView.SelectedItem = null;
        }
    }
}
