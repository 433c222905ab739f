/*
 * Tabbed page with a fixed bar colour. On each tab switch, it pops the new tab's navigation stack
 * back to its root, and it resets an Index tab to a fresh Modules detail page with the flyout
 * closed.
 */
using System;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.CustomRenderer
{
    public class TabMain:TabbedPage
    {
        public TabMain()
        {
            BarBackgroundColor = Color.FromHex("#1451a0");
            BarTextColor = Color.White;
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();


            if (CurrentPage.Navigation != null && CurrentPage.Navigation.NavigationStack.Count > 0)
            {
                CurrentPage.Navigation.PopToRootAsync();
            }

            // The runtime type must be exactly Index, and the cast that follows relies on Index
            // being a MasterDetailPage.
            if (this.CurrentPage.GetType() == typeof(Index))
            {
                MasterDetailPage b = CurrentPage as MasterDetailPage;
                b.IsPresented = false;
                b.Detail = new NavigationPage(new Modules() { Title = "Modules" });
            }
        }
    }
}
