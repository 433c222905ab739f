/*
 * Shows a list of leave applications, grouped under headers, for one employee or for the signed-in
 * user's inbox. From that list a user can filter records, apply for leave and act on records. Init
 * prepares the templates and mode flags, and OnAppearing runs the first load in a fixed order:
 * InitControls, then BindEmp, then FillDdlLeave, then BindData. Taps on rows, context menus and
 * buttons open further pages or run approve, reject, cancel and withdraw actions. Each action ends
 * by reloading the list. The Ids collection holds the checked rows, and the check handlers,
 * CheckIt and the bulk approve and reject buttons all share it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Leave.Api.Items;
using Lorrerex.Solution.Leave.Api.Response;
using Lorrerex.Solution.Mobile.App;
using MenuItem = Xamarin.Forms.MenuItem;

namespace Lorrerex.Solution.Mobile.Leave
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : BaseContentPage
    {
        #region Memeber Variables
        /// <summary>
        /// Grid column widths bound from XAML once InitControls sets the page as its own binding
        /// context; the setter only raises a change notification when the value really differs.
        /// </summary>
        public string CheckBoxColWidth { get { return _checkBoxColWidth; } set { if (_checkBoxColWidth != value) { _checkBoxColWidth = value; OnPropertyChanged("CheckBoxColWidth"); OnPropertyChanged("CheckBoxColWidth"); } } }
        public string AddColWidth { get { return _addColWidth; } set { if (_addColWidth != value) { _addColWidth = value; OnPropertyChanged("AddColWidth"); OnPropertyChanged("AddColWidth"); } } }
        public string FilterColWidth { get { return _filterColWidth; } set { if (_filterColWidth != value) { _filterColWidth = value; OnPropertyChanged("FilterColWidth"); OnPropertyChanged("FilterColWidth"); } } }
        public string Status { get; set; }
        
        /// <summary>
        /// Defaults for the checkbox, add and filter columns; InitControls overwrites them
        /// depending on whether the page is an inbox, opened from Dashboard, or a plain list.
        /// </summary>
        private string _checkBoxColWidth = "40";
        private string _addColWidth = "20";
        private string _filterColWidth = "*";
        private ObservableCollection<LeaveItem> _leaves;
        private ObservableCollection<LeaveGroupItem> _leaveGroups;
        private ObservableCollection<EmpItem> _emps;
        /// <summary>
        /// Set by OnReSubmitTapped before opening the Apply page, so the next OnAppearing knows to
        /// reload the list when the user comes back.
        /// </summary>
        public bool OnResubmit { get; set; }

        #endregion Memeber Variables

        #region Constructors

        /// <summary>
        /// Each constructor funnels into Init; an empty empNo or status means no employee or status
        /// was preset by the caller.
        /// </summary>
        public View()
        {
            Init(false, "", "", null);
        }

        public View(bool isInbox)
        {
            Init(isInbox, "", "", null);
        }

        public View(bool isInbox, Type previousPage)
        {
            Init(isInbox, "", "", previousPage);
        }

        public View(string empNo, string status)
        {
            Init(false, empNo, status, null);
        }

        public View(string empNo, string status, Type previousPage)
        {
            Init(false, empNo, status, previousPage);
        }

        /// <summary>
        /// Templates are assigned after InitializeComponent because lvLeave only exists once the
        /// XAML has been loaded.
        /// </summary>
        private void Init(bool isInbox, string empNo, string status, Type previousPage)
        {
            InitializeComponent();
            lvLeave.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            lvLeave.ItemTemplate = new DataTemplate(new cr { root = this }.LoadDataTemplate);
            IsInbox = isInbox;
            EmpNo = empNo;
            Status = status;
            // A null previousPage keeps whatever PreviousPage already holds, so only callers that
            // pass a type change it.
            if (previousPage != null) PreviousPage = previousPage;
            // Marks the page as unloaded so the first OnAppearing does the full setup instead of
            // the lighter return-visit path.
            OnFirstLoad = true;
        }
        #endregion Constructors

        #region Events

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            IsLoading = true;
#pragma warning disable 4014
            if (OnFirstLoad)
            {
                InitControls();
                // BindEmp must run first: it fills lblEmpNo, which FillDdlLeave reads outside the
                // inbox, and BindData lists against the chosen filters.
                await BindEmp();
                await FillDdlLeave();
                await BindData();
                OnFirstLoad = false;
            }
            else
            {
                // On later appearances the list is reloaded only after a resubmit; returning from
                // the details page just clears the flag, because the Record page's Succeeded
                // handler already does its own reload.
                if (OnResubmit)
                {
                    await BindData();
                    OnResubmit = false;
                }
                if (OnDetails)
                {
                    OnDetails = false;
                }
            }
#pragma warning restore 4014
            IsLoading = false;
        }

        /// <summary>
        /// Flips the header checkbox state and rebuilds Ids from scratch: checking adds the id of
        /// every row whose checkbox is visible, while unchecking leaves Ids empty.
        /// </summary>
        public void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            Button imgBtn = (Button)sender;
            // The current image name decides the old state, so the header button's image is the
            // only record of whether all rows are checked.
            bool allChecked = imgBtn.Image.ToTrim().Contain("checked.png");
            allChecked = !allChecked;

            Ids.Clear();
            foreach (var itr in _leaveGroups)
            {
                foreach (var itrItm in itr)
                {
                    // Rows with hidden checkboxes are left alone and their ids are never added.
                    if (itrItm.CheckBoxVisible)
                    {
                        if (allChecked)
                        {
                            itrItm.CheckBoxImageSource = "checked.png";
                            Ids.Add(itrItm.Id.ToInt());
                        }
                        else
                            itrItm.CheckBoxImageSource = "checked_none.png";
                    }
                }
            }
            CheckIt();
        }

        /// <summary>
        /// Toggles one row; the id is read from the lblId label that sits next to the button in the
        /// same cell layout.
        /// </summary>
        private void imgCheck_Clicked(object sender, EventArgs e)
        {
            Button imgCheck = (Button)sender;
            Label lblId = imgCheck.Parent.FindByName<Label>("lblId");
            if (imgCheck.Image.ToTrim().Contain("checked_none.png"))
            {
                imgCheck.Image = "checked.png";
                // Guards against adding the same id twice if the image and Ids ever disagree.
                if (!Ids.Contains(lblId.Text.ToInt()))
                    Ids.Add(lblId.Text.ToInt());
            }
            else if (imgCheck.Image.ToTrim().Contain("checked.png"))
            {
                imgCheck.Image = "checked_none.png";
                Ids.Remove(lblId.Text.ToInt());
            }
            CheckIt();
        }

        /// <summary>
        /// Opens the details page for the tapped record; its Succeeded handler reloads the list and
        /// resets the header checkbox and bulk-approve bar, because the record's state may have
        /// changed.
        /// </summary>
        private void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            LeaveItem itm = e.SelectedItem as LeaveItem;
            if (itm != null)
            {
                OnDetails = true;
                var page = new Record(itm, IsInbox, typeof(View)) { Title = "Details" };
                page.Succeeded += async (empNo, re) =>
                {
                    await BindData();
                    imgCheckAll.Image = "checked_none.png";
                    slApprove.IsVisible = false;
                };
#pragma warning disable 4014
                Navigation.PushAsync(page);
#pragma warning restore 4014
            }
            // Clearing the selection lets the same row be tapped again. The ItemSelected this
            // raises with a null item is ignored by the null check above.
            lvLeave.SelectedItem = null;
        }

        private async void lvLeave_Refreshing(object sender, EventArgs e)
        {
            await BindData();
            // Stops the pull-to-refresh indicator only after the reload has finished.
            lvLeave.EndRefresh();
        }

        private void btnEmp_Clicked(object sender, EventArgs e)
        {
#pragma warning disable 4014
            // The search page receives both labels so that it can write the chosen employee's
            // number and name straight into this page.
            Navigation.PushAsync(new EmpSearch(lblEmpNo, lblEmpName));
#pragma warning restore 4014
        }

        /// <summary>
        /// Leaves the filter panel and shows the results, reloading them with whatever filters are
        /// now set.
        /// </summary>
        private async void btnSearch_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            btnEmp.IsVisible = false;
            slFilter.IsVisible = false;
            slData.IsVisible = true;
            await BindData();
            IsLoading = false;
        }

        private void ibtnFilter_Clicked(object sender, EventArgs e)
        {
            // Only non-"emp" roles may pick another employee, so the employee button stays hidden
            // for plain employees.
            btnEmp.IsVisible = BaseApp.SignIn.Current.Role != "emp";
            slFilter.IsVisible = true;
            slData.IsVisible = false;
        }

        private async void btnPending_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            // lblStatus.Text acts as the status filter, so setting it to "Pending" before BindData
            // lists only pending records.
            lblStatus.Text = "Pending";
            await BindData();
            IsLoading = false;
        }

        private async void btnStatus_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            var statusLst = new[] { "All", "Pending", "Recommended", "Verified", "Approved", "Rejected", "Cancelled", "Withdrawn" };

            // The cancel button returns "Close"; "All" clears the status filter, and any other
            // non-empty choice becomes the new filter and reloads the list.
            var action = await DisplayActionSheet("Filter by Status", "Close", null, statusLst);
            lblStatus.Text = action == "Close" ? string.Empty : action;

            switch (action)
            {
                case "All":
                    lblStatus.Text = "";
                    await BindData();
                    break;
                case "Close":
                    break;
                default:
                    {
                        if (!string.IsNullOrEmpty(action))
                        {
                            lblStatus.Text = action;
                            await BindData();
                        }
                        break;
                    }
            }
            IsLoading = false;
        }

        /// <summary>
        /// Opens the application form for the employee currently shown. When it succeeds, the page
        /// switches to the returned employee and reruns the same BindEmp, FillDdlLeave and BindData
        /// sequence as the first load.
        /// </summary>
        private void btnAdd_Clicked(object sender, EventArgs e)
        {
            var apply = new Apply(lblEmpNo.Text);
            apply.Succeeded += async (empNo, re) =>
            {
                IsLoading = true;
                lblEmpNo.Text = empNo.ToString();
                // For plain employees the filter is set to Pending, so the application they just
                // submitted shows up in the reloaded list.
                if (BaseApp.SignIn.Current.Role == "emp") lblStatus.Text = "Pending";
                await BindEmp();
                await FillDdlLeave();
                await BindData();
                IsLoading = false;
            };
#pragma warning disable 4014
            Navigation.PushAsync(apply);
#pragma warning restore 4014
        }

        /// <summary>
        /// Context-menu approve for a single row; the approval is sent with an empty reason, then
        /// the user is alerted and the list reloads.
        /// </summary>
        private async void OnApproveTapped(object sender, EventArgs e)
        {
            IsLoading = true;
            var itm = ((MenuItem)sender).CommandParameter as LeaveItem;
            await DoAction("Approve", new List<int> { itm.Id.ToInt() }, "");
            await DisplayAlert("Alert", "Record approved.", "OK");
            await BindData();
            IsLoading = false;
        }

        /// <summary>
        /// Bulk approve of every checked id. After the reload the header checkbox is reset and the
        /// approve bar is hidden, since the approved rows are no longer pending.
        /// </summary>
        private async void btnApprove_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            await DoAction("Approve", Ids, "");
            await DisplayAlert("Alert", "Record approved.", "OK");
            await BindData();
            imgCheckAll.Image = "checked_none.png";
            slApprove.IsVisible = false;
            IsLoading = false;
        }

        /// <summary>
        /// Reject needs a reason, so a Reason page collects it. That page raises OnAction with an
        /// ActionRequest as sender, which is forwarded to OnAction before the list is reloaded.
        /// </summary>
        private async void OnRejectTapped(object sender, EventArgs e)
        {
            var itm = ((MenuItem)sender).CommandParameter as LeaveItem;
            var page = new Reason("Reject", new List<int> { itm.Id.ToInt() });
            page.OnAction += async (s, re) =>
            {
                IsLoading = true;
                await OnAction((ActionRequest)s);
                await BindData();
                IsLoading = false;
            };
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// Fetches the check details for the row by its Id and shows them on a Check page; the
        /// loading flag is cleared before navigating.
        /// </summary>
        private async void OnCheckTapped(object sender, EventArgs e)
        {
            var itm = ((MenuItem)sender).CommandParameter as LeaveItem;
            IsLoading = true;
            LeaveDetailsResponse itms = await GetCheckLeave(itm.Id.Value);
            IsLoading = false;
            var page = new Check(itms.Details);
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// Bulk version of reject: the Reason page gets the whole Ids list, and after the action
        /// the selection UI is reset just as in bulk approve.
        /// </summary>
        private async void btnReject_Clicked(object sender, EventArgs e)
        {
            var page = new Reason("Reject", Ids);
            page.OnAction += async (s, re) =>
            {
                IsLoading = true;
                await OnAction((ActionRequest)s);
                await BindData();
                imgCheckAll.Image = "checked_none.png";
                slApprove.IsVisible = false;
                IsLoading = false;
            };
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// Cancelling an approved leave also goes through the Reason page to collect a reason
        /// first.
        /// </summary>
        private async void OnCancelTapped(object sender, EventArgs e)
        {
            var itm = ((MenuItem)sender).CommandParameter as LeaveItem;
            var page = new Reason("Cancel", new List<int> { itm.Id.ToInt() });
            page.OnAction += async (s, re) =>
            {
                IsLoading = true;
                await OnAction((ActionRequest)s);
                await BindData();
                IsLoading = false;
            };
            await Navigation.PushAsync(page);
            IsLoading = false;
        }

        /// <summary>
        /// Withdraw needs no reason, so it is sent directly with an empty one.
        /// </summary>
        private async void OnWithdrawTapped(object sender, EventArgs e)
        {
            IsLoading = true;
            var itm = ((MenuItem) sender).CommandParameter as LeaveItem;
            await DoAction("Withdraw", new List<int> { itm.Id.ToInt() }, "");
            await DisplayAlert("Alert", "Record withdrawn.", "OK");
            await BindData();
            IsLoading = false;
        }

        /// <summary>
        /// Opens the Apply page prefilled with this record. OnResubmit makes OnAppearing reload the
        /// list when the user navigates back.
        /// </summary>
        private void OnReSubmitTapped(object sender, EventArgs e)
        {
            IsLoading = true;
            OnResubmit = true;
            var itm = ((MenuItem)sender).CommandParameter as LeaveItem;
            var apply = new Apply(itm, typeof(View)) { Title = "ReSubmit" };
#pragma warning disable 4014
            Navigation.PushAsync(apply);
#pragma warning restore 4014
            IsLoading = false;
        }

        /// <summary>
        /// Runs each time a cell gets a new item. It sets the row height and builds the context
        /// menu for the item's status and the signed-in role.
        /// </summary>
        private void lvLeave_OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
            if (BindingContext == null || lvLeave.ItemsSource == null) return;
            var viewCell = (ViewCell)sender;
            var itm = (LeaveItem)viewCell.BindingContext;
            if (itm == null) return;
            // Rows with a checkbox also show the employee name row, so they are 142 high with a
            // 28-high name row; the others are 115 with the name row collapsed.
            if (itm.CheckBoxVisible)
            {
                itm.EmpNameRowHeight = "28";
                viewCell.Height = 142;
            }
            else
            {
                itm.EmpNameRowHeight = "0";
                viewCell.Height = 115;
            }
            itm.CheckDtlColWidth = CheckBoxColWidth;

            // Clearing first keeps menu items from piling up when the same cell is rebound to
            // another item.
            viewCell.ContextActions.Clear();
            // Employees and "entry" users can resubmit or withdraw a pending ("P") record, and
            // cancel an approved ("A") one unless its Type is "C".
            if (BaseApp.SignIn.Current.Role == "emp" || BaseApp.SignIn.Current.Role == "entry")
            {
                if (itm.Status == "P")
                {
                    var delete = new MenuItem { Text = "RESUBMIT" };
                    delete.SetBinding(MenuItem.CommandParameterProperty, ".");
                    delete.Clicked += OnReSubmitTapped;
                    viewCell.ContextActions.Add(delete);

                    var archive = new MenuItem { Text = "WITHDRAW", IsDestructive = true };
                    archive.SetBinding(MenuItem.CommandParameterProperty, ".");
                    archive.Clicked += OnWithdrawTapped;
                    viewCell.ContextActions.Add(archive);

                }
                else if (itm.Status == "A" && itm.Type != "C")
                {
                    var archive = new MenuItem { Text = "CANCEL", IsDestructive = true };
                    archive.SetBinding(MenuItem.CommandParameterProperty, ".");
                    archive.Clicked += OnCancelTapped;
                    viewCell.ContextActions.Add(archive);
                }
            }
            else if (BaseApp.SignIn.Current.Role == "sup")
            {
                if (!IsInbox)
                {
                    itm.CheckBoxVisible = false;
                }
                else if (itm.Status == "P" || itm.StatusText == "Pending (C)")
                {
                    var read = new MenuItem { Text = "CHECK" };
                    read.SetBinding(MenuItem.CommandParameterProperty, ".");
                    read.Clicked += OnCheckTapped;
                    viewCell.ContextActions.Add(read);

                    var delete = new MenuItem { Text = "REJECT" };
                    delete.SetBinding(MenuItem.CommandParameterProperty, ".");
                    delete.Clicked += OnRejectTapped;
                    viewCell.ContextActions.Add(delete);

                    var archive = new MenuItem { Text = "APPROVE", IsDestructive = true };
                    archive.SetBinding(MenuItem.CommandParameterProperty, ".");
                    archive.Clicked += OnApproveTapped;
                    viewCell.ContextActions.Add(archive);
                }
            }
            else if (BaseApp.SignIn.Current.Role == "hr")
            {
                if (itm.Status == "P" || itm.StatusText == "Pending (C)")
                {
                    var read = new MenuItem { Text = "Check" };
                    read.SetBinding(MenuItem.CommandParameterProperty, ".");
                    read.Clicked += OnCheckTapped;
                    viewCell.ContextActions.Add(read);

                    var delete = new MenuItem { Text = "Reject", IsDestructive = true };
                    delete.SetBinding(MenuItem.CommandParameterProperty, ".");
                    delete.Clicked += OnRejectTapped;
                    viewCell.ContextActions.Add(delete);

                    var archive = new MenuItem { Text = "Approve", IsDestructive = true };
                    archive.SetBinding(MenuItem.CommandParameterProperty, ".");
                    archive.Clicked += OnApproveTapped;
                    viewCell.ContextActions.Add(archive);
                }
            }
        }

        private void ddlLeave_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSearhIcon();
        }

        private void dpFrom_DateSelected(object sender, DateChangedEventArgs e)
        {
            SetSearhIcon();
        }

        private void dpTo_DateSelected(object sender, DateChangedEventArgs e)
        {
            SetSearhIcon();
        }

        /// <summary>
        /// Switches the filter button to the search icon to show that the filters changed. It is
        /// skipped during the first load so that the values set in code by InitControls and
        /// FillDdlLeave do not trigger it.
        /// </summary>
        private void SetSearhIcon()
        {
            if (!OnFirstLoad)
                ibtnFilter.Image = "search2.png";
        }
        #endregion Events

        #region Methods

        /// <summary>
        /// Chooses one of three layouts. The inbox collapses the add and filter columns and hides
        /// the status and date filters. Opening from Dashboard does the same and also presets the
        /// employee and status. Any other entry shows the add column and hides the checkbox column
        /// and check-all button.
        /// </summary>
        private void InitControls()
        {
            if (IsInbox)
            {
                AddColWidth = "";
                FilterColWidth = "";
                slStatus.IsVisible = false;
                slDateRange.IsVisible = false;
            }
            else
            {
                if (PreviousPage != null && PreviousPage == typeof(Dashboard))
                {
                    AddColWidth = "";
                    FilterColWidth = "";
                    slStatus.IsVisible = false;
                    slDateRange.IsVisible = false;
                    lblEmpNo.Text = EmpNo;
                    lblStatus.Text = Status;
                }
                else
                {
                    AddColWidth = "*";
                    CheckBoxColWidth = "";
                    lblStatus.Text = Status;
                    imgCheckAll.IsVisible = false;
                }
            }
            // Binding to the page itself is what lets the column width properties drive the XAML
            // grid.
            BindingContext = this;
            lvLeave.ItemSelected += ItemSelected;
            btnEmp.IsVisible = false;
            // The date filters default to the whole year of the signed-in period, from 1 January
            // to 31 December.
            dpFrom.Date = new DateTime(BaseApp.SignIn.Period.Year.ToInt(), 1, 1);
            dpTo.Date = new DateTime(BaseApp.SignIn.Period.Year.ToInt(), 12, 31);
        }

        /// <summary>
        /// Updates the counters and the empty-result message from _leaves.
        /// </summary>
        public void BindCount()
        {
            // && binds tighter than ||, so this counts rows that are pending, plus approved rows
            // of Type "C". For example, rows P, A/C and A/L give an inbox count of 2 out of 3.
            valInboxCount.Text = _leaves.Count(t => t.Status == "P" || t.Status == "A" && t.Type == "C").ToString();
            valCount.Text = _leaves.Count.ToString();
            valResult.IsVisible = _leaves.Count < 1;
            // With status "Pending" the message reads "No record found. (Pending)"; with no status
            // filter the label's own text is appended as is.
            var status = !string.IsNullOrEmpty(lblStatus.Text) ? "(" + lblStatus.Text + ")" : lblStatus.Text;
            valResult.Text = $"No record found. {status}";
        }

        /// <summary>
        /// The header shows checked only when the number of checked ids equals the number of loaded
        /// leaves, e.g. 3 of 3. The approve/reject bar appears as soon as one id is checked.
        /// </summary>
        private void CheckIt()
        {
            imgCheckAll.Image = Ids.Count == _leaves.Count ? "checked.png" : "checked_none.png";
            slApprove.IsVisible = Ids.Any();
        }


        #endregion Mehods

        #region Api Calls
        /// <summary>
        /// Picks the employee shown outside the inbox: the one whose number equals the preset
        /// EmpNo, or otherwise the first employee returned. If nothing matches, the labels keep
        /// their old values.
        /// </summary>
        public async Task BindEmp()
        {
            if (IsInbox) return;
            try
            {
                var prm = new EmpParam();
                var response = await GetEmp(prm);
                var emps = response.Emps.ToList();
                if (!string.IsNullOrEmpty(EmpNo))
                {
                    emps = emps.Where(e => e.EmpNo == EmpNo).ToList();
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpAlias;
                    }
                }
                else
                {
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpAlias;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Loads the leave-type options for the relevant employee and preselects the index the
        /// server returns. In the inbox that employee is the signed-in user; elsewhere it is the
        /// one BindEmp placed in lblEmpNo.
        /// </summary>
        public async Task FillDdlLeave()
        {
            var empNo = IsInbox ? BaseApp.SignIn.Current.EmpNo : lblEmpNo.Text;
            try
            {
                var response = await GetLeaveCode(empNo, true);
                ddlLeave.ItemsSource = response.Picker.Options;
                ddlLeave.SelectedIndex = response.Picker.SelectedIndex;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }
        #endregion Api Calls
    }
}
