/*
 * Builds the timesheet week page. The constructor loads the XAML and, on platforms other than UWP,
 * empties the toolbar and takes the menu out of the menu bar. ThreadRefreshWeek fetches the
 * current week's sheet, rebuilds the stack layout with one content view per entry, and then raises
 * a change notification. SetWeekLocationThread writes the current location to the debug log and
 * does nothing else.
 */
namespace Lorrerex.Solution.Mobile.TimeSheet
{
    using System.ComponentModel;
    using System.Diagnostics;
    using Lorrerex.Solution.Mobile.Shared;
    using Lorrerex.Solution.Mobile.TimeSheet.Forms;
    using Lorrerex.Solution.Mobile.TimeSheet.Views;
    using Lorrerex.Solution.TimeSheet.Api.Response;
    using Lorrerex.Solution.TimeSheet.Api.Threads;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewWeek : TimeSheetContentPage, INotifyPropertyChanged
    {
        public ViewWeek()
        {
            InitializeComponent();

            if (Device.RuntimePlatform != Device.UWP)
            {
                Debug.Assert(ToolBar != null, nameof(ToolBar) + " != null");
                ToolBar.ToolbarItems.Clear();
                Debug.Assert(MenuBar != null, nameof(MenuBar) + " != null");
                this.MenuBar.Children.Remove(Menu);
            }
        }

        private async System.Threading.Tasks.Task SetWeekLocationThread()
        {
            MyDebug.WriteLine("SetWeekLocationThread:"
                            + "\n   Location: " + Methods.CurrentLocation);
        }

        private void ThreadRefreshWeek()
        {
            ApiWeeklySheetResponse = TimeSheetMethods.GetWeek(
                Methods.Today,
                TimeSheetMethods.GetThisWeeksDays());

            // When Entries is null, the previous rows stay on screen, but the notification below
            // is still raised.
            if (ApiWeeklySheetResponse.Entries != null)
            {
                SheetStackLayout.Children.Clear();
                foreach (TimeSheetEntry entry in ApiWeeklySheetResponse.Entries.Values)
                {
                    ContentView contentView = new ContentView();
                    // SetEntryViews fills the view passed by ref before it is added to the layout.
                    SetEntryViews(ref contentView, entry);
                    SheetStackLayout.Children.Add(contentView);
                }
            }

            // Raised after the layout is rebuilt, so bindings reread the new response.
            this.OnPropertyChanged(nameof(ApiWeeklySheetResponse));
        }
    }
}
