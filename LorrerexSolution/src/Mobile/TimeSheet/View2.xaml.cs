/*
 * Shows the timesheet entries for one date and an optional status filter in a list, and lets users
 * with the "sup" or "hr" role approve or reject entries one at a time through row context actions
 * or in bulk through check boxes. BindData is the refresh point used after nearly every action: it
 * queries by the picker date and the status label text, replaces _timesheet, rebinds the list and
 * updates the counts. Selected ids collect in Ids; the check-box handlers change it and CheckIt
 * mirrors it into the select-all image and the approve bar. InitControls runs once, before the
 * first load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lorrerex.Misc;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Lorrerex.Solution.Mobile.App;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View2 : TimeSheetContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Bound width string, starting as "*"; BindingContext is this page, and
        /// lvTimesheet_BindingContextChanged copies the value into each row item's
        /// CheckDtlColWidth.
        /// </summary>
        private string _checkBoxColWidth = "*";
        public string CheckBoxColWidth
        {
            get { return _checkBoxColWidth; }
            set
            {
                // Returning on an equal value keeps bindings from being notified when nothing
                // changed.
                if (_checkBoxColWidth == value) return;
                _checkBoxColWidth = value;
                OnPropertyChanged(nameof(CheckBoxColWidth));
                OnPropertyChanged(nameof(CheckBoxColWidth));
            }
        }

        /// <summary>
        /// Set to an empty string by InitControls in inbox mode.
        /// </summary>
        private string _filterColWidth = "*";
        public string FilterColWidth
        {
            get { return _filterColWidth; }
            set
            {
                if (_filterColWidth == value) return;
                _filterColWidth = value;
                OnPropertyChanged(nameof(FilterColWidth));
                OnPropertyChanged(nameof(FilterColWidth));
            }
        }

        /// <summary>
        /// The collection currently bound to the list; BindData swaps in a new instance instead of
        /// changing this one, so the select-all loop and CheckIt always work on the latest result.
        /// </summary>
        public ObservableCollection<TimeSheetItem> _timesheet = new ObservableCollection<TimeSheetItem>();

        public View2()
        {
            InitializeComponent();
            // Makes the first OnAppearing run InitControls, which must happen only once.
            OnFirstLoad = true;
        }

        /// <summary>
        /// Every appearance reloads, so changes made on the Record or Reason pages show up when the
        /// user returns.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (OnFirstLoad)
            {
                // Runs before BindData because it sets the picker date in non-inbox mode and the
                // binding context that the query and list depend on.
                InitControls();

                await BindData();
                OnFirstLoad = false;
                // Returning here keeps the first appearance from loading twice.
                return;
            }
            else
            {
                if (OnDetails)
                {
                    OnDetails = false;
                }
            }
            await BindData();
        }

        private async void btnView_Clicked(object sender, EventArgs e)
        {
            // After confirmation, publishes a "MenuItemTapped" message carrying a TimeSheet menu
            // item with the signed-in role, for whatever subscribes to that message to act on.
            bool result = await DisplayAlert("Alert", "Switch to Emp mode?", "Confirm", "Cancel");
            if (result)
            {
                Lorrerex.Solution.Api.Items.MenuItem menu = new Lorrerex.Solution.Api.Items.MenuItem()
                {
                    Role = BaseApp.SignIn.Current.Role,
                    Tag = "TimeSheet",
                    ItemName = "TimeSheet"
                };

                MessagingCenter.Send(new Lorrerex.Solution.Mobile.App.Index(), "MenuItemTapped", menu);
            }
        }

        // I think this handle the TimeSheetItem tapped
        private void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            TimeSheetItem item = e.SelectedItem as TimeSheetItem;
            if (item != null)
            {
                // Marks that a detail page was opened; OnAppearing clears the flag on the way
                // back.
                OnDetails = true;
                // When the Record page reports success, the picker moves to the date it returns,
                // the list reloads and any bulk selection is reset.
                Xamarin.Forms.Page page = new Record(item, GetType(), false);
                (page as Record).Succeeded += async (date, re) =>
                {
                    dpDate.Date = date.ToDateTime();
                    await BindData();
                    imgCheckAll.Image = "checked_none.png";
                    Ids.Clear();
                    slApprove.IsVisible = false;
                };
                Navigation.PushAsync(page);
            }
            ((ListView)sender).SelectedItem = null;
        }

        private async void dpDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            await BindData();
        }

        /// <summary>
        /// Runs as each row cell gets its item: it fixes the row height at 120 (70 + 50), copies
        /// the check-box column width into the item and rebuilds the row's context actions.
        /// </summary>
        void lvTimesheet_BindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
            if (BindingContext == null || lvTimeSheet.ItemsSource == null) return;
            ViewCell viewCell = (ViewCell)sender;
            TimeSheetItem item = (TimeSheetItem)viewCell.BindingContext;
            if (item == null) return;
            item.EmpNameRowHeight = "28";
            viewCell.Height = 70 + (50);        // Row Height + Height
            item.CheckDtlColWidth = CheckBoxColWidth;

            // Clearing first means a cell that gets a new binding context does not keep the
            // actions added for an earlier item.
            viewCell.ContextActions.Clear();
            // Only "sup" and "hr" get actions: empty or "Pending" status gives Approve and Reject,
            // a status containing "Approved" gives only Reject, one containing "Rejected" gives
            // only Approve, and any other status gives none.
            if (BaseApp.SignIn.Current.Role.Equals("sup") || BaseApp.SignIn.Current.Role.Equals("hr"))
            {
                if (string.IsNullOrEmpty(item.Status) || item.Status.Equals("Pending"))
                {
                    Xamarin.Forms.MenuItem mi1 = new Xamarin.Forms.MenuItem() { Text = "Approve", };
                    // Binding to "." makes the CommandParameter the row's TimeSheetItem, which
                    // OnApproveTapped and OnRejectTapped read back.
                    mi1.SetBinding(Xamarin.Forms.MenuItem.CommandParameterProperty, ".");
                    mi1.Clicked += OnApproveTapped;
                    viewCell.ContextActions.Add(mi1);

                    Xamarin.Forms.MenuItem mi2 = new Xamarin.Forms.MenuItem() { Text = "Reject", IsDestructive = true, };
                    mi2.SetBinding(Xamarin.Forms.MenuItem.CommandParameterProperty, ".");
                    mi2.Clicked += OnRejectTapped;
                    viewCell.ContextActions.Add(mi2);
                }
                else if (item.Status.Contains("Approved"))
                {
                    Xamarin.Forms.MenuItem mi = new Xamarin.Forms.MenuItem() { Text = "Reject", IsDestructive = true, };
                    mi.SetBinding(Xamarin.Forms.MenuItem.CommandParameterProperty, ".");
                    mi.Clicked += OnRejectTapped;
                    viewCell.ContextActions.Add(mi);
                }
                else if (item.Status.Contains("Rejected"))
                {
                    Xamarin.Forms.MenuItem mi = new Xamarin.Forms.MenuItem() { Text = "Approve", };
                    mi.SetBinding(Xamarin.Forms.MenuItem.CommandParameterProperty, ".");
                    mi.Clicked += OnApproveTapped;
                    viewCell.ContextActions.Add(mi);
                }
            }
        }

        private async void lvTimesheet_Refreshing(object sender, EventArgs e)
        {
            await BindData();
            // BindData catches its own exceptions, so the refresh spinner is still stopped after a
            // failed load.
            lvTimeSheet.EndRefresh();
        }

        public void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            var img = (Button)sender;
            // The current image of the select-all button decides the direction: not checked means
            // select every row, checked means clear them.
            bool check = !(img.Image.ToTrim().Contain("checked.png"));

            // Ids is rebuilt from scratch; only rows with CheckBoxVisible are touched, so with 5
            // rows of which 3 are visible, Ids ends with 3 ids and CheckIt compares 3 with 5 and
            // shows checked_none.
            Ids.Clear();
            foreach (var i in _timesheet)
            {
                if (i.CheckBoxVisible)
                {
                    if (check)
                    {
                        i.CheckBoxImageSource = "checked.png";
                        Ids.Add(i.Id.ToInt());
                    }
                    else
                        i.CheckBoxImageSource = "checked_none.png";
                }
            }
            CheckIt();
        }

        // CheckBox Clicked
        private void imgCheck_Clicked(object sender, EventArgs e)
        {
            var img = (Button)sender;
            // The row id comes from the lblId label that sits next to the button in the same
            // parent.
            var lblId = img.Parent.FindByName<Label>("lblId");
            if (img.Image.ToTrim().Contain("checked_none.png"))
            {
                img.Image = "checked.png";
                // The Contains check stops the same id from being added twice.
                if (!Ids.Contains(lblId.Text.ToInt())) Ids.Add(lblId.Text.ToInt());
            }
            else if (img.Image.ToTrim().Contain("checked.png"))
            {
                img.Image = "checked_none.png";
                Ids.Remove(lblId.Text.ToInt());
            }
            CheckIt();
        }


        // Status Button on TimeSheet Page
        private async void btnPending_Clicked(object sender, EventArgs e)
        {
            // Sets the status filter to "Pending" and reloads with it.
            lblStatus.Text = "Pending";
            await BindData();
        }

        // Approve Button Clicked
        private async void btnApprove_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            // All selected ids are sent in one Approve call with an empty reason; afterwards the
            // list reloads and the selection state is reset.
            await DoAction("Approve", Ids, "");
            await DisplayAlert("Alert", "Record approved.", "OK");
            await BindData();

            imgCheckAll.Image = "checked_none.png";
            Ids.Clear();
            slApprove.IsVisible = false;
            IsLoading = false;
        }

        // Reject Button Clicked
        private async void btnReject_Clicked(object sender, EventArgs e)
        {
            // The Reason page raises OnAction with an ActionRequest as the sender, which is passed
            // on to OnAction before the list reloads and the selection is cleared.
            Reason page = new Reason("Reject", Ids);
            page.OnAction += async (s, re) =>
            {
                IsLoading = true;
                await OnAction((ActionRequest)s);
                await BindData();
                imgCheckAll.Image = "checked_none.png";
                Ids.Clear();
                slApprove.IsVisible = false;
                IsLoading = false;
            };
            await Navigation.PushAsync(page);
        }

        // Status Button Clicked
        private async void btnStatus_Clicked(object sender, EventArgs e)
        {
            string[] status = { "All", "Pending", "Rejected", "Approved" };
            // "All" clears the label so BindData sends an empty status; choosing "Close" matches
            // no case.
            string action = await DisplayActionSheet("Filter by Status", "Close", null, status);
            switch (action)
            {
                case "All": lblStatus.Text = ""; await BindData(); break;
                case "Pending": lblStatus.Text = "Pending"; await BindData(); break;
                case "Rejected": lblStatus.Text = "Rejected"; await BindData(); break;
                case "Approved": lblStatus.Text = "Approved"; await BindData(); break;
            };
            await BindData();
        }

        private async void OnApproveTapped(object sender, EventArgs e)
        {
            IsLoading = true;
            var itm = ((Xamarin.Forms.MenuItem)sender).CommandParameter as TimeSheetItem;
            // Approves only the row whose context action was tapped, identified through its
            // CommandParameter.
            await DoAction("Approve", new List<int>() { itm.Id.ToInt() }, "");
            await DisplayAlert("Alert", "Record approved.", "OK");
            await BindData();
            IsLoading = false;
        }

        private async void OnRejectTapped(object sender, EventArgs e)
        {
            var itm = ((Xamarin.Forms.MenuItem)sender).CommandParameter as TimeSheetItem;
            // Same flow as the bulk reject, but the Reason page gets a one-item list with this
            // row's id.
            Reason page = new Reason("Reject", new List<int>() { itm.Id.ToInt() });
            page.OnAction += async (s, re) =>
            {
                IsLoading = true;
                await OnAction((ActionRequest)s);
                await BindData();
                IsLoading = false;
            };
            await Navigation.PushAsync(page);
        }

        public void InitControls()
        {
            // Inbox mode hides the status filter and leaves the picker date as it is; otherwise
            // the date starts at today.
            if (IsInbox)
            {
                FilterColWidth = "";
                slStatus.IsVisible = false;
            }
            else
            {
                dpDate.Date = DateTime.Now;
            }

            BindingContext = this;
            // Subscribed here rather than in OnAppearing, so the OnFirstLoad guard keeps the
            // handler from being attached more than once.
            lvTimeSheet.ItemSelected += ItemSelected;

            // The select-all button is shown only for the "sup" and "hr" roles.
            imgCheckAll.IsVisible = BaseApp.SignIn.Current.Role == "sup" || BaseApp.SignIn.Current.Role == "hr";
        }

        public void BindCount()
        {
            valCount.Text = _timesheet.Count.ToString();
            // Counts only items whose status is exactly "Pending".
            valPendingCount.Text = _timesheet.Count(t => t.Status == "Pending").ToString();

            valResult.IsVisible = _timesheet.Count < 1;
            // With the label "Rejected" the text reads "No record found. (Rejected)"; with an
            // empty label it reads "No record found. ".
            string lblStatusText = (!string.IsNullOrEmpty(lblStatus.Text)) ? "(" + lblStatus.Text + ")" : lblStatus.Text;
            valResult.Text = string.Format("No record found. {0}", lblStatusText);
        }

        public async Task BindData()
        {
            try
            {
                // Both date bounds are the picker date, so the query covers one day, filtered by
                // the status label text.
                TimeSheetParam prm = new TimeSheetParam()
                {
                    Query = new TimeSheetParam.Querys()
                    {
                        GreaterEqualDate = dpDate.Date,
                        LesserEqualDate = dpDate.Date,
                        Status = lblStatus.Text,
                    },
                    OrderBy = TimeSheetParam.OrderBys.Date,
                };
                TimeSheetResponse timesheet = await GetTimeSheet(prm);

                // The new collection replaces the old one, so check-box images set on the previous
                // rows no longer apply.
                _timesheet = timesheet.TimeSheet;
                lvTimeSheet.ItemsSource = _timesheet;

                BindCount();
            }
            catch (Exception ex)
            {
                // Any failure in the query or binding is shown as an alert, and the previously
                // bound list stays in place.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        private void CheckIt()
        {
            // Shows the select-all image as checked only when the number of selected ids equals
            // the number of rows, and shows the approve bar while any id is selected.
            imgCheckAll.Image = (Ids.Count == _timesheet.Count) ? "checked.png" : "checked_none.png";
            slApprove.IsVisible = Ids.Any();
        }
    }
}
