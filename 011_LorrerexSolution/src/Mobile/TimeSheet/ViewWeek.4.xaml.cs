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
            this.BindingContext = this;
            try
            {
                this.lvWeeklySheet.ItemTemplate = new DataTemplate(this.LoadWeeklySheetTemplate);
                this.lvWeeklySheet.ItemsSource = Program.TimeSheet.WeeklyTimesheets;
                this.btnGroup.Selected += segCtrl_ValueChanged;

                // Metadata is read from cache or fetched off the UI thread; the button group is
                // only built once it is available, so the group bar stays hidden until then.
                Task.Factory.StartNew(async () => {
                    TimesheetMetaData metaData;
                    if (!TodayActivityController.TryGetMetaData(out metaData))
                    {
                        metaData = await TodayActivityController.GetMetaDataAsync();
                    }
                    // Children of btnGroup are created and bound on the main thread because
                    // Xamarin.Forms views may only be changed there.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // One button view per group, created from the control's own item template,
                        // so the button at position i is bound to metaData.Groups[i];
                        // segCtrl_ValueChanged relies on that index match.
                        foreach (ButtonGroupItem group in metaData.Groups)
                        {
                            this.btnGroup.Children.Add(this.btnGroup.ButtonGroupItemTemplate.CreateContent() as View);
                            (this.btnGroup.Children[this.btnGroup.Children.Count - 1] as ButtonGroupItemView).BindingContext = group;
                        }
                            this.btnGroup.BindingContext = metaData;
                        // The group bar is shown only when at least one group exists; with no
                        // groups it stays hidden and no activity popup can be opened.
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
        /// <summary>
        /// Looks up a resource on the page first, then in the application resources, and returns
        /// null when neither has the key, so callers using "as IValueConverter" end up with no
        /// converter instead of an exception.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (this.Resources != null && this.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Builds one row per day in code instead of XAML. Grid rows are the optional employee
        /// name, the date with the status, the hour icons and a 10-unit separator gap.
        /// </summary>
        private object LoadWeeklySheetTemplate()
        {
            ViewCell cell = new ViewCell();
            cell.BindingContextChanged += this.lvWeeklySheet_BindingContextChanged;

            StackLayout stackCell = new StackLayout();
            stackCell.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");

            Grid grid = new Grid();
            grid.VerticalOptions = LayoutOptions.EndAndExpand;

            RowDefinition rowEmpName = new RowDefinition();
            // The height of the first row comes from the item's EmpNameRowHeight through the
            // cnvInvertColWidth converter, so the name row can collapse when the binding says so.
            rowEmpName.SetBinding(RowDefinition.HeightProperty, new Binding("EmpNameRowHeight", converter: FindStaticResource("cnvInvertColWidth") as IValueConverter));
            grid.RowDefinitions.Add(rowEmpName);
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(76) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            // Date row
            StackLayout slMultiSelect = new StackLayout { StyleId = "slMultiSelect", Orientation = StackOrientation.Horizontal };
            Grid.SetRow(slMultiSelect, 1);
            Grid.SetColumnSpan(slMultiSelect, 3);
            Grid.SetColumn(slMultiSelect, 0);
            Label lblId = new Label { StyleId = "lblId", IsVisible = false };
            lblId.SetBinding(Label.TextProperty, new Binding("Id"));
            slMultiSelect.Children.Add(lblId);
            StackLayout stackDate = new StackLayout { Orientation = StackOrientation.Horizontal };
            Label lblDate = new Label();
            lblDate.SetBinding(Label.TextProperty, new Binding("DateText"));
            stackDate.Children.Add(lblDate);
            slMultiSelect.Children.Add(stackDate);
            grid.Children.Add(slMultiSelect);

            // Status badge
            StackLayout stackStatus = new StackLayout
            {
                Margin = new Thickness(0, 0, -20, 0),
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(stackStatus, 1);
            Grid.SetColumn(stackStatus, 2);
            Frame frameStatus = new Frame();
            frameStatus.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Status", converter: FindStaticResource("cnvInvert") as IValueConverter));
            frameStatus.SetDynamicResource(VisualElement.StyleProperty, "frameListStatus");
            Label lblStatus = new Label();
            lblStatus.SetBinding(Label.TextProperty, new Binding("Status"));
            lblStatus.SetDynamicResource(VisualElement.StyleProperty, "labelListStatus");
            frameStatus.Content = lblStatus;
            stackStatus.Children.Add(frameStatus);
            grid.Children.Add(stackStatus);

            // Hour icons
            StackLayout stackHours = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackHours, 2);
            Grid.SetColumn(stackHours, 0);
            Grid.SetColumnSpan(stackHours, 2);

            IValueConverter cnvIcon = FindStaticResource("cnvIcon") as IValueConverter;

            // These hidden labels are passed as converter parameters so that cnvIcon can tell
            // which hour kind each image stands for; they are never shown as bound here.
            Label lblNM = new Label { StyleId = "lblNM", Text = "NM", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };
            Label lblLT = new Label { StyleId = "lblLT", Text = "LT", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };
            Label lblOT = new Label { StyleId = "lblOT", Text = "OT", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };

            Image imgNormal = new Image { Source = ImageSource.FromFile("hour_normal.png"), MinimumHeightRequest = 20, HeightRequest = 20 };
            // Each image binds to the same HourText and is told apart only by the label passed in,
            // so all three hour icons depend on a single string.
            imgNormal.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: cnvIcon, converterParameter: lblNM));
            stackHours.Children.Add(imgNormal);
            stackHours.Children.Add(lblNM);

            Image imgLate = new Image { Source = ImageSource.FromFile("hour_late.png"), MinimumHeightRequest = 20, HeightRequest = 20 };
            imgLate.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: cnvIcon, converterParameter: lblLT));
            stackHours.Children.Add(imgLate);
            stackHours.Children.Add(lblLT);

            Image imgOvertime = new Image { Source = ImageSource.FromFile("hour_overtime.png"), MinimumHeightRequest = 20, HeightRequest = 20 };
            imgOvertime.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: cnvIcon, converterParameter: lblOT));
            stackHours.Children.Add(imgOvertime);
            stackHours.Children.Add(lblOT);

            grid.Children.Add(stackHours);

            // Separator
            StackLayout stackSeparator = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            Grid.SetRow(stackSeparator, 3);
            Grid.SetColumn(stackSeparator, 0);
            // The span of 4 is larger than the three defined columns; the grid clamps it, so the
            // separator covers the full row width.
            Grid.SetColumnSpan(stackSeparator, 4);
            BoxView boxSeparator = new BoxView();
            boxSeparator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
            stackSeparator.Children.Add(boxSeparator);
            grid.Children.Add(stackSeparator);

            stackCell.Children.Add(grid);
            cell.View = stackCell;
            return cell;
        }
        #endregion Template

        #region Event
        private void lvWeeklySheet_BindingContextChanged(object sender, EventArgs e)
        {
            // Every time a row's context changes, a handler is attached to the first templated
            // cell only, and it is attached again on each change, so that cell can collect
            // repeated subscriptions.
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
        /// Resets the margin of the cell's view to zero after its binding context changes.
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
        /// <summary>
        /// The index comes from the button group and is used directly as a position in
        /// metaData.Groups, so it relies on the buttons having been added in the same order as the
        /// groups.
        /// </summary>
        private void segCtrl_ValueChanged(object sender, int index)
        {
            TimesheetMetaData metaData;
            if (TodayActivityController.TryGetMetaData(out metaData))
            {
                ButtonGroupItem group = metaData.Groups[index];
                // A "No Change" entry with Id int.MinValue is put at the front of the group's
                // activity list so that it appears first in the picker. Because it is inserted
                // into the cached list, each tap on the same group adds another such entry.
                group.Activities.Insert(0, new ActivityData(){
                    Id = int.MinValue,
                    Name = "No Change",
                    Path = "No Change",
                    GroupId = group.GroupId,
                    UniqueGroupId = group.UniqueGroupId
                });
                // The picker items are cleared before the list is assigned as ItemsSource, and the
                // popup becomes visible only when metadata is already cached.
                this.ppWorkType.Items.Clear();
                this.ppWorkType.ItemsSource = group.Activities;
                this.listPopup.IsVisible = true;
            }
        }
        private void ppWorkType_SelectionChanged(object sender, EventArgs e)
        {
            ActivityData activity = this.ppWorkType.SelectedItem as ActivityData;
            if (activity != null)
            {
                // Applying the activity runs off the UI thread; the popup is closed on the main
                // thread only after ApplySelectedActivityAsync has finished, and an exception
                // there leaves it open.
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
