/*
 * Shows a supplied collection of leave detail items in a list view; either close handler pops the
 * page off the navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using Lorrerex.Solution.Leave.Api.Items;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Leave
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Check : BaseContentPage
	{
		public Check(ObservableCollection<LeaveDetailsItem> itm)
		{
			InitializeComponent();
			// The collection is bound directly, so items added or removed later appear in the
			// list.
			lvLeave.ItemsSource = itm;
		}

		void OnClose(object sender, System.EventArgs e)
		{
			Navigation.PopAsync();
		}

		void btnClose_Clicked(object sender, System.EventArgs e)
		{
			Navigation.PopAsync();
		}
	}
}
