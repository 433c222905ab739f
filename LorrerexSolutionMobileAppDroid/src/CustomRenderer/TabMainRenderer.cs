/*
 * Android tabbed-page renderer that resets the content of master-detail tabs when a tab is
 * selected or reselected. OnElementChanged stores the attached TabMain page, or the old one on
 * detach, in _page, and the TabLayout listener callbacks read its CurrentPage. For the Index tab
 * both callbacks close the menu and replace the detail with a new Modules page inside a
 * NavigationPage. For DashboardIndex, selecting closes the menu and sets a fresh DashboardIndex as
 * the detail, while reselecting only closes the menu.
 */
using Android.Content;
using Google.Android.Material.Tabs;
using System;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace Lorrerex.Solution.Mobile.App.Droid.CustomRenderer
{
    public class TabMainRenderer : TabbedPageRenderer, TabLayout.IOnTabSelectedListener
    {
        /// <summary>
        /// Null until an element is attached, which the null-conditional checks in the listener
        /// callbacks allow for.
        /// </summary>
        private TabMain _page;
        public TabMainRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                _page = (TabMain)e.NewElement;
            }
            else
            {
                _page = (TabMain)e.OldElement;
            }
        }

        async void TabLayout.IOnTabSelectedListener.OnTabSelected(TabLayout.Tab tab)
        {
            // Compares exact runtime types, so a subclass of Index or DashboardIndex would not
            // match either branch.
            if (_page?.CurrentPage?.GetType() == typeof(Index))
            {
                MasterDetailPage detailPages = (_page.CurrentPage as MasterDetailPage);
                detailPages.IsPresented = false;
                // A new Modules page is built on every selection, so any navigation stack inside
                // the previous detail is dropped.
                detailPages.Detail = new NavigationPage(new Modules() { Title = "Modules" });
            }
            else if (_page?.CurrentPage?.GetType() == typeof(DashboardIndex))
            {
                MasterDetailPage detailPages = (_page.CurrentPage as MasterDetailPage);
                detailPages.IsPresented = false;
                detailPages.Detail = new DashboardIndex() { Title = "Dashboard" };
            }
        }

        async void TabLayout.IOnTabSelectedListener.OnTabReselected(TabLayout.Tab tab)
        {
            if (_page?.CurrentPage?.GetType() == typeof(Index))
            {
                MasterDetailPage detailPages = (_page.CurrentPage as MasterDetailPage);
                detailPages.IsPresented = false;
                detailPages.Detail = new NavigationPage(new Modules() { Title = "Modules" });
            }
            else if (_page?.CurrentPage?.GetType() == typeof(DashboardIndex))
            {
                MasterDetailPage detailPages = (_page.CurrentPage as MasterDetailPage);
                detailPages.IsPresented = false;
            }
        }
        /// <summary>
        /// Declared public rather than explicitly, which still satisfies the interface member.
        /// Unselecting a tab does nothing.
        /// </summary>
        public void OnTabUnselected(TabLayout.Tab tab)
        {
            return;
        }
    }
}
