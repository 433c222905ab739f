/*
 * Shows an employee's weekly time sheet entries between two periods as a list, with an optional
 * status filter, totals and a pending count. The first OnAppearing runs InitControls, BindEmp,
 * BindPeriod and BindData in that order, because BindData builds its query from the employee label
 * and the two period pickers that the earlier steps fill. Each later reload, from pull-to-refresh,
 * search or the status buttons, goes through BindData, which replaces _weeklySheet, rebinds the
 * list and calls BindCount. Rows are built in code by LoadWeeklySheetTemplate, and tapping one
 * opens a detail page for that entry's date.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Misc;
using System.ComponentModel;
using Plugin.Geolocator;
using Plugin.Media.Abstractions;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewWeek : TimeSheetContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty collection so BindCount can run before any load. BindData replaces it
        /// with a new collection rather than filling it, so the list's ItemsSource has to be set
        /// again after each reload.
        /// </summary>
        public ObservableCollection<Lorrerex.Solution.TimeSheet.Api.Items.WeeklySheetItem> _weeklySheet = new ObservableCollection<Lorrerex.Solution.TimeSheet.Api.Items.WeeklySheetItem>();

        /// <summary>
        /// Non-inbox mode with no previous page.
        /// </summary>
        public ViewWeek()
        {
            Init(false, "", null);
        }

        /// <summary>
        /// The employee number is always passed as empty here, so BindEmp falls back to the first
        /// employee returned.
        /// </summary>
        public ViewWeek( bool isInBox, Type page)
        {
            Init(isInBox, "", page);
        }

        private void Init(bool isInBox, string empNo, Type page)
        {
            InitializeComponent();
            // InitializeComponent must run first, because lvWeeklySheet is null until the XAML
            // loads. The factory is called once per cell the list creates.
            lvWeeklySheet.ItemTemplate = new DataTemplate(LoadWeeklySheetTemplate);
            IsInbox = isInBox;
            EmpNo = empNo;
            PreviousPage = page;

            // Loading is deferred to the first OnAppearing, since the fetches are asynchronous and
            // cannot be awaited in a constructor.
            OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The data is loaded only once. Returning from a pushed page does not reload, so edits
            // made elsewhere show only after a refresh or a search.
            if (OnFirstLoad)
            {
                InitControls();

                await BindEmp();
                await BindPeriod();
                await BindData();

                OnFirstLoad = false;
            }
            else
            {
                // OnDetails is set by ItemSelected before pushing the detail page. Here it is only
                // cleared when the page comes back into view.
                if (OnDetails)
                {
                    OnDetails = false;
                }
            }
        }

        /// <summary>
        /// Opens the detail page, passing this page's type and the entry's DateText.
        /// </summary>
        void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as Lorrerex.Solution.TimeSheet.Api.Items.WeeklySheetItem;
            
            if (item != null)
            {
                OnDetails = true;
                var page = new View(this.GetType(), item.DateText);
                
                Navigation.PushAsync(page);
            }

            // Clearing the selection lets the same row be tapped again. It raises this handler
            // once more with a null item, which the null check skips.
            lvWeeklySheet.SelectedItem = null;
        }

        private void lvWeeklySheet_BindingContextChanged(object sender, EventArgs e)
        {
            // The cell gets a new BindingContext each time the list binds or reuses it. Its
            // existing context actions are cleared each time, so rows show no swipe or long-press
            // menu.
            OnBindingContextChanged();

            // Skips cells that are bound before the page or the list has a source.
            if (BindingContext == null || lvWeeklySheet.ItemsSource == null) return;

            var viewCell = (ViewCell)sender;
            var m = (Lorrerex.Solution.TimeSheet.Api.Items.WeeklySheetItem)viewCell.BindingContext;
            if (m == null) return;
            
            viewCell.ContextActions.Clear();
        }

        async void lvWeeklySheet_Refreshing(object sender, EventArgs e)
        {
            await BindData();
            // BindData catches its own errors, so EndRefresh still runs and the refresh spinner
            // stops even when the fetch fails.
            lvWeeklySheet.EndRefresh();
        }

        void btnEmp_Clicked(object sender, EventArgs e)
        {
            // The search page receives the two labels themselves, and BindData later reads
            // lblEmpNo.Text as the employee filter.
            Navigation.PushAsync(new EmpSearch(lblEmpNo, lblEmpName));
        }

        private async void btnSearch_Clicked(object sender, EventArgs e)
        {
            // The periods are compared as numbers through ToInt on the selected text. If the end
            // period is lower than the start, the filter stays open and nothing is loaded.
            if (pToPeriod.SelectedItem.ToInt() < pFromPeriod.SelectedItem.ToInt())
            {
                await DisplayAlert("Alert", "Invalid Date range.", "OK");
                return;
            }

            btnEmp.IsVisible = false;
            btnEmp.IsVisible = false;
            slFilter.IsVisible = false;
            slData.IsVisible = true;

            await BindData();
        }

        private void btnFilter_Clicked(object sender, EventArgs e)
        {
            // Any role other than "emp" may pick a different employee. For "emp" the employee
            // button stays hidden.
            btnEmp.IsVisible = BaseApp.SignIn.Current.Role != "emp";
            slFilter.IsVisible = true;
            slData.IsVisible = false;
        }

        private async void btnPending_Clicked(object sender, EventArgs e)
        {
            // BindData filters on lblStatus.Text, so setting the label is enough to apply the
            // filter.
            lblStatus.Text = "Pending";
            await BindData();
        }

        private async void btnStatus_Clicked(object sender, EventArgs e)
        {
            var status = new string[] { "All", "Pending", "Rejected", "Approved" };
            // "Close" is the cancel button. Dismissing the sheet without a choice returns null,
            // which the default branch skips.
            var action = await DisplayActionSheet("Filter by Status", "Close", null, status);

            switch (action)
            {
                case "All":
                    // An empty label means no filter, and BindCount then adds no suffix to its
                    // empty-result text.
                    lblStatus.Text = "";
                    await BindData();
                    break;
                case "Close":
                    break;
                default:
                    if (!string.IsNullOrEmpty(action))
                    {
                        lblStatus.Text = action;
                        await BindData();
                    }
                    break;
            }

            // This reload runs after the switch for every choice, including Close.
            await BindData();
        }

        private async void btnViewWeek2_Clicked(object sender, EventArgs e)
        {
            var result = await DisplayAlert("Alert", "Switch to Date mode?", "Confirm", "Cancel");

            if (result)
            {
                var menu = new Lorrerex.Solution.Api.Items.MenuItem() 
                { 
                    Role = BaseApp.SignIn.Current.Role,
                    Tag = "WeeklySheet2",
                    ItemName = "Weekly Sheet"
                };

                // MessagingCenter delivers this to subscribers of "MenuItemTapped" registered for
                // an Index sender. The tag picks the date-mode sheet.
                MessagingCenter.Send(new Lorrerex.Solution.Mobile.App.Index(), "MenuItemTapped", menu);
            }
        }

        public void InitControls()
        {
            
            // In inbox mode the status filter is hidden and the range covers the whole sign-in
            // year. With a year text Y, the range runs from Y followed by "1" to Y followed by
            // "52".
            if (IsInbox)
            {
                slStatus.IsVisible = false;

                pFromPeriod.SelectedItem = string.Format("{0}{1}", BaseApp.SignIn.Period.Year, "1");
                pToPeriod.SelectedItem = string.Format("{0}{1}", BaseApp.SignIn.Period.Year, "52");
            }
            else
            {
                DateTime date = new DateTime(BaseApp.SignIn.Period.Year.ToInt(), BaseApp.SignIn.Period.Month.ToInt(), 1);
            }

            // Binding to the page itself lets the XAML bind to this page's properties.
            BindingContext = this;
            // This handler is attached here rather than in Init, and InitControls runs only on the
            // first appearance, so it is attached once.
            lvWeeklySheet.ItemSelected += ItemSelected;

        }

        /// <summary>
        /// The counts come from _weeklySheet after status filtering. With the filter on "Approved",
        /// valPendingCount is therefore 0.
        /// </summary>
        public void BindCount()
        {
            valCount.Text = _weeklySheet.Count.ToString();
            valPendingCount.Text = _weeklySheet.Count(t => t.Status == "Pending").ToString();

            valResult.IsVisible = _weeklySheet.Count < 1;

            // For example, with the status "Rejected" and no rows, the text reads "No record
            // found. (Rejected)". With no status it ends after "No record found. ".
            var status = !string.IsNullOrEmpty(lblStatus.Text) ? "(" + lblStatus.Text + ")" : lblStatus.Text;
            valResult.Text = string.Format("No record found. {0}", status);
        }

        public async Task BindEmp()
        {
            // In inbox mode the employee labels are left as they are, so BindData queries with
            // whatever lblEmpNo holds.
            if (IsInbox)
                return;

            try
            {
                var prm = new EmpParam();

                // An empty EmpParam is sent, so the employee is chosen on the client from the full
                // list returned.
                var response = await GetEmp(prm);
                var emps = response.Emps.ToList();

                if (!string.IsNullOrEmpty(EmpNo))
                {
                    emps = emps.Where(e => e.EmpNo == EmpNo).ToList();
                    // If no employee matches EmpNo, the labels keep their previous text.
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpName;
                    }
                }
                else
                {
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpName;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and swallowed, so OnAppearing still goes on to BindPeriod and
                // BindData.
                await DisplayAlert("Alert", ex.Message, "OK");
            }


        }

        public async Task BindPeriod()
        {
            try
            {
                var lists = await GetPeriods();
                // Both pickers get the same option values. This runs only on the first appearance,
                // so the options are not added twice.
                foreach (var option in lists.Periods.Options)
                {
                    pFromPeriod.Items.Add(option.Value);
                    pToPeriod.Items.Add(option.Value);
                }

                // Server defaults apply only where nothing is selected yet, so a range set by
                // InitControls in inbox mode is not replaced.
                if (pFromPeriod.SelectedItem == null)
                    pFromPeriod.SelectedItem = lists.FromPeriod;
                if (pToPeriod.SelectedItem == null)
                    pToPeriod.SelectedItem = lists.ToPeriod;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }

            
        }

        public async Task BindData()
        {
            try
            {
                // Results come back ordered by period and then employee number. The status is not
                // sent to the server and is applied below instead.
                var prm = new WeeklySheetParam()
                {
                    OrderBy = WeeklySheetParam.OrderBys.Period_EmpNo,
                    Query = new WeeklySheetParam.Querys()
                    {
                        GreaterEqualPeriod = pFromPeriod.SelectedItem.ToTrim(),
                        LesserEqualPeriod = pToPeriod.SelectedItem.ToTrim(),
                        EmpNo = lblEmpNo.Text
                    }
                };

                var weeklysheet = await GetWeeklySheet(prm);

                _weeklySheet = weeklysheet.WeeklySheet;
                // Both an empty label and "All" mean no status filter. Otherwise only rows whose
                // Status equals the label text exactly are kept.
                if (!string.IsNullOrEmpty(lblStatus.Text) && lblStatus.Text != "All")
                    _weeklySheet = new ObservableCollection<WeeklySheetItem>(_weeklySheet.Where(t => t.Status == lblStatus.Text));
                // This must be reassigned because _weeklySheet now refers to a different
                // collection from the one the list was bound to.
                lvWeeklySheet.ItemsSource = _weeklySheet;
                BindCount();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }

        }

        /// <summary>
        /// Sends the auth token and current sign-in context to the GetPeriods action. Errors from
        /// the call or from deserialization reach BindPeriod's catch.
        /// </summary>
        public async Task<Lorrerex.Solution.TimeSheet.Api.Response.WeeklySheetResponse> GetPeriods()
        {
            var request = new BaseRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current };

            var json = await BaseService.GetContent("WeeklySheet", "GetPeriods", request);
            // The JSON is first parsed into a dynamic token and then converted to the typed
            // response with ToObject.
            dynamic response = Newtonsoft.Json.JsonConvert.DeserializeObject(json);

            return response.ToObject<Lorrerex.Solution.TimeSheet.Api.Response.WeeklySheetResponse>();
        }

        /// <summary>
        /// Looks in the page's resources first, then the application's, and returns null if neither
        /// has the key. Callers cast with "as", so a missing converter gives bindings with no
        /// converter.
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
        /// Builds one list row in code: a four-row grid with the date and a status badge, then hour
        /// icons, then a separator.
        /// </summary>
        private object LoadWeeklySheetTemplate()
        {
            ViewCell cell = new ViewCell();
            // Each cell is hooked so its context actions are cleared whenever it is rebound.
            cell.BindingContextChanged += this.lvWeeklySheet_BindingContextChanged;

            StackLayout stackCell = new StackLayout();
            // Dynamic resources follow later changes to the resource dictionary, unlike values
            // read once through FindStaticResource.
            stackCell.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");

            Grid grid = new Grid();
            grid.VerticalOptions = LayoutOptions.EndAndExpand;

            RowDefinition rowEmpName = new RowDefinition();
            // The first row's height is bound to the item's EmpNameRowHeight through a converter.
            // The next two rows hold the content, and the last 10-unit row holds the separator.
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
            // The date spans all three columns. The status badge below shares the same row and is
            // laid over its right-hand column.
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
            // The negative right margin pushes the badge 20 units past the column's right edge.
            Grid.SetRow(stackStatus, 1);
            Grid.SetColumn(stackStatus, 2);
            Frame frameStatus = new Frame();
            // The badge color comes from the Status text through the cnvInvert converter.
            frameStatus.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Status", converter: FindStaticResource("cnvInvert") as IValueConverter));
            frameStatus.SetDynamicResource(VisualElement.StyleProperty, "frameListStatus");
            // This local label belongs to the cell and shadows the page's lblStatus filter label
            // within this method.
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

            // Each icon's visibility comes from HourText through the same converter. Each icon
            // passes its own hidden label (NM, LT or OT) as the converter parameter, so the
            // converter can tell the icons apart.
            IValueConverter cnvIcon = FindStaticResource("cnvIcon") as IValueConverter;

            Label lblNM = new Label { StyleId = "lblNM", Text = "NM", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };
            Label lblLT = new Label { StyleId = "lblLT", Text = "LT", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };
            Label lblOT = new Label { StyleId = "lblOT", Text = "OT", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };

            Image imgNormal = new Image { Source = ImageSource.FromFile("hour_normal.png"), MinimumHeightRequest = 20, HeightRequest = 20 };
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
            // The separator sits in the 10-unit last row, pushed to its bottom.
            Grid.SetRow(stackSeparator, 3);
            Grid.SetColumn(stackSeparator, 0);
            Grid.SetColumnSpan(stackSeparator, 4);
            BoxView boxSeparator = new BoxView();
            boxSeparator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
            stackSeparator.Children.Add(boxSeparator);
            grid.Children.Add(stackSeparator);

            stackCell.Children.Add(grid);
            // The stack wrapper lets the "stackListViewCell" style apply around the grid.
            cell.View = stackCell;
            return cell;
        }
    }
}
