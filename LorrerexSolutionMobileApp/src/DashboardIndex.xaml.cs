/*
 * Builds a master-detail page that shows the master beside the detail in portrait while disabling
 * swipe, master input and presenting.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardIndex : MasterDetailPage
    {
        public DashboardIndex()
        {
            InitializeComponent();
            this.MasterBehavior = MasterBehavior.SplitOnPortrait;
            this.IsGestureEnabled = false;
            this.Master.IsEnabled = false;
            this.IsPresented = false;
        }

        /// <summary>
        /// Reapplies those settings each time the page appears, undoing changes made while it was
        /// hidden.
        /// </summary>
        protected override void OnAppearing()
        {
            this.IsGestureEnabled = false;
            this.Master.IsEnabled = false;
            this.IsPresented = false;
        }
    }
}
