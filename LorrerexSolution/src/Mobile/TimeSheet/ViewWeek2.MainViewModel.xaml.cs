/*
 * Passes a list cell's new binding context on to onLVWeekHourSheetBindingContextChanged, skipping
 * null contexts, and defines a view model whose SelectedSegment starts at -1.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
namespace Lorrerex.Solution.Mobile.TimeSheet
{
	public partial class ViewWeek2 : global::Lorrerex.Solution.Mobile.TimeSheet.TimeSheetContentPage, global::System.ComponentModel.INotifyPropertyChanged
	{
        public void lvWeeklySheet_BindingContextChanged(object sender, EventArgs e)
        {
            // The direct cast throws if the handler is attached to anything other than a ViewCell.
            var selectedItem = (ViewCell)sender;

            if (selectedItem.BindingContext == null)
            {
                return;
            }

            this.onLVWeekHourSheetBindingContextChanged(selectedItem.BindingContext);
        }
	}
}
namespace Lorrerex.Solution.Mobile.TimeSheet.ViewModels
{
	public class MainViewModel
	{
		public MainViewModel ()
		{
			// Starts at -1 rather than the int default of 0.
			this.SelectedSegment = -1;
		}

		public int SelectedSegment { get; set; }
	}
}
