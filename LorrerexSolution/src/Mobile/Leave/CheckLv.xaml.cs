/*
 * Shows a caller-supplied collection of leave detail items in the lvLeave list and closes by
 * popping itself off the navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Leave.Api.Items;
using Lorrerex.Solution.Mobile.App;

namespace Lorrerex.Solution.Mobile.Leave
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckLv : BaseContentPage
	{
		public CheckLv ()
		{
			InitializeComponent ();
		}
        public CheckLv(ObservableCollection<LeaveDetailsItem> itm)
        {
            InitializeComponent();
            // Bound as given, so later changes to the observable collection appear in the list
            // without resetting ItemsSource.
            lvLeave.ItemsSource=itm;
        }
        void OnClose(object sender, EventArgs e)
        {
            // PopAsync is not awaited, so the handler returns before the page is removed.
            Navigation.PopAsync();
        }

        private void btnClose_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
