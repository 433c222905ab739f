/*
 * A Xamarin.Forms page whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardIndexDetail : ContentPage
	{
		public DashboardIndexDetail()
		{
			// Loads the XAML-defined controls; the constructor does no other setup.
			InitializeComponent();
		}
	}
}
