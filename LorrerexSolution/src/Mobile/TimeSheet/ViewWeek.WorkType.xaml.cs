/*
 * Runs the weekly timesheet page. The constructor binds the list to the shared weekly timesheets
 * and hooks group selection. In the background it takes the timesheet metadata from the cache, or
 * fetches it, and builds one group button per metadata group. Choosing a group fills the work-type
 * picker with that group's activities, headed by a "No Change" entry, and opens the popup. Picking
 * an activity hands it to the button group asynchronously, then hides the popup.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomControls;
using Lorrerex.Solution.Mobile.TimeSheet.Controller;
using Lorrerex.Solution.Mobile.TimeSheet.Model;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewWeek : TimeSheetContentPage, INotifyPropertyChanged
    {
        public ViewWeek()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against the page itself.
            this.BindingContext = this;
            try
            {
                this.lvWeeklySheet.ItemTemplate = new DataTemplate(this.LoadWeeklySheetTemplate);
                this.lvWeeklySheet.ItemsSource = Program.TimeSheet.WeeklyTimesheets;
                this.btnGroup.Selected += segCtrl_ValueChanged;

                // The metadata work runs off the UI thread. The cached metadata is used when
                // present; otherwise it is awaited from the controller.
                Task.Factory.StartNew(async () => {
                    TimesheetMetaData metaData;
                    if (!TodayActivityController.TryGetMetaData(out metaData))
                    {
                        metaData = await TodayActivityController.GetMetaDataAsync();
                    }
                    // The button views and visibility are changed on the main thread, since they
                    // belong to the UI.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        foreach (ButtonGroupItem group in metaData.Groups)
                        {
                            // Each group gets a view built from the group template, and the newly
                            // added last child is bound to that group. Child i therefore matches
                            // Groups[i], which the index in segCtrl_ValueChanged relies on.
                            this.btnGroup.Children.Add(this.btnGroup.ButtonGroupItemTemplate.CreateContent() as View);
                            (this.btnGroup.Children[this.btnGroup.Children.Count - 1] as ButtonGroupItemView).BindingContext = group;
                        }
                            this.btnGroup.BindingContext = metaData;
                        // The group strip is shown only when at least one group button exists.
                        this.stackBtnGroup.IsVisible = this.btnGroup.Children.Count >= 1;
                    });
                });
            }
            catch(Exception ex)
            {
                BaseController.HandleException(ex, LoggingEventId.ERR_TIMESHEET_WEEK_CMP);
            }
        }

        #region Template
        #endregion Template

        #region Event
        /// <summary>
        /// Hooks only the first templated cell's binding-context change to the margin handler
        /// below.
        /// </summary>
        private void lvWeeklySheet_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                (this.lvWeeklySheet.TemplatedItems[0] as ViewCell).BindingContextChanged += this.lvDailySheet_BindingContextChanged;
            }
            catch(Exception ex)
            {
                BaseController.HandleException(ex, LoggingEventId.ERR_TIMESHEET_WEEK_CMP);
            }
        }
        /// <summary>
        /// Sets the cell view's margin to zero whenever the cell's binding context changes.
        /// </summary>
        private void lvDailySheet_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                (sender as ViewCell).View.Margin = new Thickness(0, 0, 0, 0);
            }
            catch(Exception ex)
            {
                BaseController.HandleException(ex, LoggingEventId.ERR_TIMESHEET_WEEK_CMP);
            }
        }
        private void segCtrl_ValueChanged(object sender, int index)
        {
            TimesheetMetaData metaData;
            // If no metadata is cached, choosing a group does nothing and the popup stays closed.
            if (TodayActivityController.TryGetMetaData(out metaData))
            {
                ButtonGroupItem group = metaData.Groups[index];
                // A "No Change" entry with Id int.MinValue is put at the front of the group's
                // activity list so that it appears first in the picker. Because it is inserted
                // into the cached list, it is added only when the list does not already start with it.
                if (group.Activities.Count == 0 || group.Activities[0].Id != int.MinValue)
                {
                    group.Activities.Insert(0, new ActivityData(){
                        Id = int.MinValue,
                        Name = "No Change",
                        Path = "No Change",
                        GroupId = group.GroupId,
                        UniqueGroupId = group.UniqueGroupId
                    });
                }
                // The old source and items are cleared before the new group's activities are
                // assigned, so the picker shows only this group's entries.
                this.ppWorkType.ItemsSource = null;
                this.ppWorkType.Items.Clear();
                this.ppWorkType.ItemsSource = group.Activities;
                this.listPopup.IsVisible = true;
            }
        }
        private void ppWorkType_SelectionChanged(object sender, EventArgs e)
        {
            // Nothing happens when no item is selected or the item is not an ActivityData.
            ActivityData activity = this.ppWorkType.SelectedItem as ActivityData;
            if (activity != null)
            {
                // The popup is hidden only after the button group has applied the activity, on the
                // main thread.
                Task.Factory.StartNew(async () => {
                    await this.btnGroup.ApplySelectedActivityAsync(activity);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.listPopup.IsVisible = false;        
                    });
                });
            }
        }
        #endregion Event
    }
}
