/*
 * Code-behind for a Xamarin.Forms page whose constructor builds its layout from the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardIndexMaster : ContentPage
    {
        public ListView ListView;

        public DashboardIndexMaster()
        {
            // Builds the XAML-defined content; the page has no layout until this runs.
            InitializeComponent();
        }
    }
}
