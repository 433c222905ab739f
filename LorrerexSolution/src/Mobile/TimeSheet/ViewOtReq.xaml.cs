/*
 * Lists overtime requests for a date range, either as a personal or filtered view or as an
 * approval inbox, and lets supervisors ("sup") and HR ("hr") approve, reject or delete them. Rows
 * can be acted on one at a time through cell context actions, or in bulk through checkboxes whose
 * selected ids collect in Ids. BindData is the single reload path: it builds the query from the
 * pickers or the constructor's date range, fetches through GetInbox or GetOtReq, sets each row's
 * checkbox state and rebinds the grouped list. Every action handler ends by calling BindData and
 * resetting the check-all image and approve bar, and CheckIt keeps those two in step with Ids.
 */
namespace Lorrerex.Solution.Mobile.TimeSheet
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Lorrerex.Solution.Mobile.App;
    using Lorrerex.Solution.Mobile.App.CustomRenderer;
    using Lorrerex.Solution.Mobile.Shared;
    using Lorrerex.Solution.TimeSheet.Api.Items;
    using Lorrerex.Solution.TimeSheet.Api.Params;
    using Lorrerex.Solution.TimeSheet.Api.Response;
    using MenuItem = Lorrerex.Solution.Api.Items.MenuItem;
    using Lorrerex.Misc;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Lorrerex.Solution.Api.Request;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewOtReq : OtReqContentPage, INotifyPropertyChanged
    {
        #region Fields

        #region Public Fields


        /// <summary>
        /// Grouped rows bound to lvOtReq; assigned only by BindData and walked by
        /// imgCheckAll_Clicked to select or clear rows.
        /// </summary>
        public ObservableCollection<OtReqGroupItem> _otReqGroup;
        public ObservableCollection<OtReqItem> _otReq = new ObservableCollection<OtReqItem>();
        /// <summary>
        /// When set by Init from a date range, these take precedence over dpFromDate and dpToDate
        /// in BindData's query, so picker changes do not alter the queried range afterwards.
        /// </summary>
        public DateTime? StartDate = null;
        public DateTime? EndDate = null;
        #endregion

        #region Private Fields

        /// <summary>
        /// Grid column widths as sizing strings; "*" is star sizing, and InitControls sets
        /// FilterColWidth to "" in inbox mode.
        /// </summary>
        private string _checkBoxColWidth = "*";
        private string _filterColWidth = "*";

        #endregion

        #endregion
        private string _showBtnAdd { get; set; }
        private Lorrerex.Solution.Mobile.Shared.Items.SignIn SignIn => BaseApp.SignIn;

        /// <summary>
        /// Copied onto each row's CheckDtlColWidth as the cell binds; the equality check skips
        /// change notification when the value is unchanged.
        /// </summary>
        public string CheckBoxColWidth
        {
            get => _checkBoxColWidth;
            set
            {
                if (_checkBoxColWidth == value) return;
                _checkBoxColWidth = value;
                OnPropertyChanged("CheckBoxColWidth");
                OnPropertyChanged("CheckBoxColWidth");
            }
        }

        public string FilterColWidth
        {
            get => _filterColWidth;
            set
            {
                if (_filterColWidth == value) return;
                _filterColWidth = value;
                OnPropertyChanged("FilterColWidth");
                OnPropertyChanged("FilterColWidth");
            }
        }
        #region Constructors
        /// <summary>
        /// Every constructor funnels into Init; only the (Type, string) overload supplies a date
        /// range, and only the string overload supplies an employee number.
        /// </summary>
        public ViewOtReq()
        {
            Init(false, "",null,"");
        }
        public ViewOtReq(string empNo)
        {
            Init(false, empNo, null, "");
        }
        public ViewOtReq(Type page, string dateRange)
        {
            Init(false, "", page, dateRange);
        }
        public ViewOtReq(bool isInBox, Type page)
        {
            Init(isInBox, "",page);
        }
        #endregion
        #region Methods

        #region Private Methods
        /// <summary>
        /// Splits dateRange on '-' and, when at least two parts result, parses the first two as
        /// exact "dd/MM/yyyy" dates. For "dd/MM/yyyy - dd/MM/yyyy" each side is passed through
        /// ToTrim before parsing, and a part in any other format makes ParseExact throw. An empty
        /// string splits into a single part, so StartDate and EndDate stay null.
        /// </summary>
        private void Init(bool isInBox, string empNo, Type page, string dateRange = "")
        {
            InitializeComponent();
            IsInbox = isInBox;
            EmpNo = empNo;
            PreviousPage = page;
            OnFirstLoad = true;
            var range = dateRange.Split('-');
            if(range.Count() > 1)
            {
                StartDate = DateTime.ParseExact(range[0].ToTrim(), "dd/MM/yyyy", null);
                EndDate = DateTime.ParseExact(range[1].ToTrim(), "dd/MM/yyyy", null);
            }
            
        }
        /// <summary>
        /// A row with a null Id is opened in RecordOtReq as a new record; when that page reports
        /// success, the list is reloaded and the bulk selection UI is reset.
        /// </summary>
        private void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is OtReqItem item)
            {
                OnDetails = true;
                bool isNew = item.Id == null;
                var page = new RecordOtReq(item, GetType(), isNew);
                page.Succeeded += async (empNo, re) =>
                {
                    await BindData();
                    imgCheckAll.ImageSource = "checked_none.png";
                    slApprove.IsVisible = false;
                };
                Navigation.PushAsync(page);
            }
            // Clearing the selection lets the same row be tapped again; this raises ItemSelected
            // once more with a null item, which the type pattern above ignores.
            lvOtReq.SelectedItem = null;
        }
        /// <summary>
        /// Runs as each cell binds to its OtReqItem. Inbox rows are taller (124 against 99) to fit
        /// a 28-high employee name row, which is collapsed to "0" otherwise.
        /// </summary>
        private void lvOtReq_BindingContextChanged(object sender, System.EventArgs e)
        {
            this.OnBindingContextChanged();
            if (BindingContext == null || lvOtReq.ItemsSource == null)
                return;
            var viewCell = ((Xamarin.Forms.ViewCell)sender);
            var k = viewCell.BindingContext as OtReqItem;
            if (k == null)
                return;
            if (IsInbox)
            {
                k.EmpNameRowHeight = "28";
                viewCell.Height = 124;
            }
            else
            {
                k.EmpNameRowHeight = "0";
                viewCell.Height = 99;
            }
            k.CheckDtlColWidth = CheckBoxColWidth;
            // Actions are cleared first so a cell that is bound again does not collect duplicate
            // menu items.
            viewCell.ContextActions.Clear();
            if (!IsInbox) return;
            // Only sup and hr get actions, and only hr gets DELETE. Pending or blank status offers
            // APPROVE and REJECT, an "Approved" status offers only REJECT, a "Rejected" status
            // offers only APPROVE, and any other status offers none.
            if (SignIn.Current.Role.Equals("sup") || SignIn.Current.Role.Equals("hr"))
            {
                if (SignIn.Current.Role.Equals("hr"))
                {
                    var delete = new Xamarin.Forms.MenuItem { Text = "DELETE" };
                    // Binding to "." makes the parameter the row's own item, which the tap
                    // handlers cast back to OtReqItem.
                    delete.SetBinding(Xamarin.Forms.MenuItem.CommandParameterProperty, ".");
                    delete.Clicked += OnDeleteTapped;
                    viewCell.ContextActions.Add(delete);
                }

                if (string.IsNullOrEmpty(k.Status) || k.Status.Equals("Pending"))
                {
                    var approve = new Xamarin.Forms.MenuItem { Text = "APPROVE" };
                    approve.SetBinding(Xamarin.Forms.MenuItem.CommandParameterProperty, ".");
                    approve.Clicked += OnApproveTapped;
                    viewCell.ContextActions.Add(approve);
                    var reject = new Xamarin.Forms.MenuItem { Text = "REJECT", IsDestructive = true };
                    reject.SetBinding(Xamarin.Forms.MenuItem.CommandParameterProperty, ".");
                    reject.Clicked += OnRejectTapped;
                    viewCell.ContextActions.Add(reject);
                }
                else if (k.Status.Contains("Approved"))
                {
                    var reject = new Xamarin.Forms.MenuItem { Text = "REJECT", IsDestructive = true };
                    reject.SetBinding(Xamarin.Forms.MenuItem.CommandParameterProperty, ".");
                    reject.Clicked += OnRejectTapped;
                    viewCell.ContextActions.Add(reject);
                }
                else if (k.Status.Contains("Rejected"))
                {
                    var approve = new Xamarin.Forms.MenuItem { Text = "APPROVE" };
                    approve.SetBinding(Xamarin.Forms.MenuItem.CommandParameterProperty, ".");
                    approve.Clicked += OnApproveTapped;
                    viewCell.ContextActions.Add(approve);
                }
            }
        }
        private async void lvOtReq_Refreshing(object sender, System.EventArgs e)
        {
            await BindData();
            // Stops the pull-to-refresh spinner once the reload has finished.
            lvOtReq.EndRefresh();
        }
        /// <summary>
        /// Toggles bulk selection: an image already showing "checked.png" means everything is
        /// selected, so validate flips to false and all rows are cleared. Ids is rebuilt from
        /// empty. When selecting, sup picks rejected rows and pending rows whose CurrentApprover is
        /// the signed-in employee, hr picks all rejected and pending rows, and other roles pick
        /// every row. Rows not picked also have their checkbox hidden. For example, a sup with one
        /// pending row of their own, one pending for someone else and one approved row ends with
        /// one id and two hidden boxes.
        /// </summary>
        public void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            var im = (Button)sender;
            var validate = im.ImageSource.ToTrim().Contain("checked.png");
            validate = !validate;
            Ids.Clear();
            foreach (var models in _otReqGroup)
            {
                foreach (var model in models)
                {
                    if (validate)
                    {
                        if (SignIn.Current.Role == "sup")
                        {
                            if ((model.Status == Lorrerex.Solution.Shared.Resource.ApprovalStatusText["R"]) || ((model.Status == Lorrerex.Solution.Shared.Resource.ApprovalStatusText["P"] && model.CurrentApprover == SignIn.EmpNo)))
                            {
                                Ids.Add(model.Id.ToInt());
                                model.CheckBoxVisible = true;
                                model.CheckBoxImageSource = "checked.png";
                            }
                            else
                            {
                                model.CheckBoxVisible = false;
                                model.CheckBoxImageSource = "checked_none.png";
                            }
                        }
                        else if (SignIn.Current.Role == "hr")
                        {
                            if ((model.Status == Lorrerex.Solution.Shared.Resource.ApprovalStatusText["R"]) || ((model.Status == Lorrerex.Solution.Shared.Resource.ApprovalStatusText["P"])))
                            {
                                Ids.Add(model.Id.ToInt());
                                model.CheckBoxVisible = true;
                                model.CheckBoxImageSource = "checked.png";
                            }
                            else
                            {
                                model.CheckBoxVisible = false;
                                model.CheckBoxImageSource = "checked_none.png";
                            }
                        }
                        else
                        {
                            Ids.Add(model.Id.ToInt());
                            model.CheckBoxVisible = true;
                            model.CheckBoxImageSource = "checked.png";
                        }
                    }
                    else
                    {
                        model.CheckBoxVisible = false;
                        model.CheckBoxImageSource = "checked_none.png";
                    }
                }
            }
            // Syncs the check-all image and approve bar with the Ids just built.
            CheckIt();
        }
        /// <summary>
        /// The row id is read from the sibling lblId label within the button's parent. A tick adds
        /// the id only if it is not already present, and an untick removes it.
        /// </summary>
        private void imgCheck_Clicked(object sender, EventArgs e)
        {
            var im = (Button)sender;
            var lblId = im.Parent.FindByName<Label>("lblId");
            if (im.ImageSource.ToTrim().Contain("checked_none.png"))
            {
                im.ImageSource = "checked.png";
                if (!Ids.Contains(lblId.Text.ToInt())) Ids.Add(lblId.Text.ToInt());
            }
            else if (im.ImageSource.ToTrim().Contain("checked.png"))
            {
                im.ImageSource = "checked_none.png";
                Ids.Remove(lblId.Text.ToInt());
            }
            CheckIt();
        }
        private void btnEmp_Clicked(object sender, EventArgs e)
        {

            // EmpSearch is given both labels; BindData sends lblEmpNo.Text as the employee filter.
            Navigation.PushAsync(new EmpSearch(lblEmpNo, lblEmpName));
        }
        private async void btnSearch_Clicked(object sender, EventArgs e)
        {
            // The upper bound is the from date plus one year, less one day, with the time of day
            // dropped. A from date on the 15th allows a to date up to the 14th of the same month a
            // year later; a from date of 29 February moves to 28 February in the next year, so the
            // bound becomes 27 February.
            var date = new DateTime(dpFromDate.Date.AddYears(1).Year, dpFromDate.Date.AddYears(1).Month, dpFromDate.Date.AddYears(1).Day).AddDays(-1);
            if (dpToDate.Date > date)
            {
                await DisplayAlert("Alert", "Date range must within a year.", "OK");
                return;
            }
            if(dpToDate.Date < dpFromDate.Date)
            {
                await DisplayAlert("Alert", "Invalid Date range.", "OK");
                return;
            }
            btnEmp.IsVisible = false;
            btnEmp.IsVisible = false;
            // Swaps the filter panel for the data panel before loading.
            slFilter.IsVisible = false;
            slData.IsVisible = true;
            await BindData();
        }

        private void btnFilter_Clicked(object sender, EventArgs e)
        {
            // Only non-"emp" roles may choose another employee.
            btnEmp.IsVisible = SignIn.Current.Role != "emp";
            slFilter.IsVisible = true;
            slData.IsVisible = false;
        }

        private async void btnView2_Clicked(object sender, EventArgs e)
        {
            var result = await DisplayAlert("Alert", "Switch to Date mode?", "Confirm", "Cancel");
            if (result)
            {
                // The tag picks the inbox or personal date-mode variant; the choice is sent as a
                // "MenuItemTapped" message rather than by navigating from here.
                var menu = new MenuItem { Role = SignIn.Current.Role, Tag = IsInbox ? "ApproveOTReq2" : "OTReq2", ItemName = "OT Req" };
                MessagingCenter.Send(new Lorrerex.Solution.Mobile.App.Index(), "MenuItemTapped", menu);
            }
        }
        private async void btnPending_Clicked(object sender, EventArgs e)
        {
            // The label gets the code "P" used by the status filter.
            lblStatus.Text = "P";
            await BindData();
        }
        /// <summary>
        /// Approves every id in Ids in one request, then reloads and clears the selection.
        /// </summary>
        private async void btnApprove_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            await DoActionOtReq("Approve", Ids, "");
            await DisplayAlert("Alert", "Record approved.", "OK");
            await BindData();
            imgCheckAll.ImageSource = "checked_none.png";
            Ids.Clear();
            slApprove.IsVisible = false;
            IsLoading = false;
        }
        private async void btnReject_Clicked(object sender, EventArgs e)
        {
            // The Reason page gathers a rejection reason for all selected ids; its OnAction sender
            // carries the ActionRequest that is passed to OnAction before the list reloads.
            var page = new Reason("Reject", Ids);
            page.OnAction += async (s, re) => {
                IsLoading = true;
                await OnAction((ActionRequest)s);
                await BindData();
                imgCheckAll.ImageSource = "checked_none.png";
                Ids.Clear();
                slApprove.IsVisible = false;
                IsLoading = false;
            };
            await Navigation.PushAsync(page);
        }
        private async void btnStatus_Clicked(object sender, EventArgs e)
        {
            // Maps the chosen label to the status code that BindData sends: Pending to "P",
            // Approved to "A", Rejected to "R", and All to an empty filter. Close and a dismissed
            // sheet, which gives null or empty, leave lblStatus unchanged.
            string[] status = new string[] { "All", "Pending", "Rejected", "Approved" };
            string action = await DisplayActionSheet("Filter by Status", "Close", null, status);
            switch (action)
            {
                case "All" :
                    lblStatus.Text = "";
                    await BindData();
                    break;
                case "Close": break;
                default:
                    if (string.IsNullOrEmpty(action)) break;
                    string actionText = "";
                    switch (action)
                    {
                        case "Pending": actionText = "P"; break;
                        case "Approved": actionText = "A"; break;
                        case "Rejected": actionText = "R"; break;
                    }
                    lblStatus.Text = actionText;
                    await BindData();
                    break;
            }
            await BindData();
        }
        private async void OnAddTapped(object sender, EventArgs e)
        {
            // The parameter is cast to TimeSheetItem, not OtReqItem, and is opened in Record as a
            // new entry.
            var itm = ((Xamarin.Forms.MenuItem)sender).CommandParameter as TimeSheetItem;
            var page = new Record(itm, GetType(), true);
            page.Succeeded += async (empNo, re) =>
            {
                IsLoading = true;
                await BindData();
                imgCheckAll.ImageSource = "checked_none.png";
                slApprove.IsVisible = false;
                IsLoading = false;
            };
            await Navigation.PushAsync(page);
        }
        private async void OnApproveTapped(object sender, EventArgs e)
        {
            IsLoading = true;
            var itm = ((Xamarin.Forms.MenuItem)sender).CommandParameter as OtReqItem;
            // Approves just the tapped row, whose string Id is converted through ToInt.
            await DoActionOtReq("Approve", new List<int> { itm.Id.ToInt() }, "");
            await DisplayAlert("Alert", "Record approved.", "OK");
            await BindData();
            imgCheckAll.ImageSource = "checked_none.png";
            slApprove.IsVisible = false;
            IsLoading = false;
        }
        private async void OnDeleteTapped(object sender, EventArgs e)
        {
            IsLoading = true;
            var itm = ((Xamarin.Forms.MenuItem)sender).CommandParameter as OtReqItem;
            // Reached only through the hr-only DELETE action built when the cell binds.
            await DoActionOtReq("Delete", new List<int> { itm.Id.ToInt() }, "");
            await DisplayAlert("Alert", "Record deleted.", "OK");
            await BindData();
            imgCheckAll.ImageSource = "checked_none.png";
            slApprove.IsVisible = false;
            IsLoading = false;
        }
        private async void OnRejectTapped(object sender, EventArgs e)
        {
            var itm = ((Xamarin.Forms.MenuItem)sender).CommandParameter as OtReqItem;
            // Single-row reject goes through the same Reason page as bulk reject, with a one-id
            // list.
            var page = new Reason("Reject", new List<int> { itm.Id.ToInt() });
            page.OnAction += async (s, re) => {
                IsLoading = true;
                await OnAction((ActionRequest)s);
                await BindData();
                imgCheckAll.ImageSource = "checked_none.png";
                slApprove.IsVisible = false;
                IsLoading = false;
            };
            await Navigation.PushAsync(page);
        }
        /// <summary>
        /// Inbox mode covers the whole calendar year of SignIn.Period and hides the status filter.
        /// Otherwise the range is that period's month, with the last day from
        /// AddMonths(1).AddDays(-1); month 2 of a leap year gives the 1st to the 29th.
        /// </summary>
        public void InitControls()
        {
            if (IsInbox)
            {
                FilterColWidth = "";
                slStatus.IsVisible = false;
                dpFromDate.Date = new DateTime(SignIn.Period.Year.ToInt(), 1, 1);
                dpToDate.Date = new DateTime(SignIn.Period.Year.ToInt(), 12, 31);
            }
            else
            {
                var date = new DateTime(SignIn.Period.Year.ToInt(), SignIn.Period.Month.ToInt(), 1);
                dpFromDate.Date = date;
                dpToDate.Date = date.AddMonths(1).AddDays(-1);
            }
            // Makes this page the binding source for properties such as CheckBoxColWidth.
            BindingContext = this;
            lvOtReq.ItemSelected += ItemSelected;
            // Bulk selection is offered only to sup and hr.
            imgCheckAll.IsVisible = SignIn.Current.Role == "sup" || SignIn.Current.Role == "hr";
            // The date-mode switch is hidden when arriving from Dashboard, for the emp role and in
            // the inbox.
            if (((PreviousPage != null && PreviousPage == typeof(Dashboard)) || SignIn.Current.Role == "emp") || IsInbox) btnView2.IsVisible = false;
        }
        /// <summary>
        /// Totals come from _otReq. The pending count matches only the exact text "Pending", and
        /// the empty-result message appears only when no rows exist, with any status code appended,
        /// such as "No record found. (P)".
        /// </summary>
        public void BindCount()
        {
            valCount.Text = _otReq.Count.ToString();
            valPendingCount.Text = _otReq.Count(t => t.Status == "Pending").ToString();
            valResult.IsVisible = _otReq.Count < 1;
            string status = !string.IsNullOrEmpty(lblStatus.Text) ? "(" + lblStatus.Text + ")" : lblStatus.Text;
            valResult.Text = string.Format("No record found. {0}", status);
        }
        /// <summary>
        /// IsLoading wraps the whole load, and any exception is shown as an alert rather than
        /// thrown to the caller.
        /// </summary>
        public async Task BindData()
        {
            IsLoading = true;
            try
            {
                // The constructor range wins over the pickers, and the inbox always queries status
                // "P" regardless of lblStatus.
                var param = new OtReqParam
                {
                    OrderBy = OtReqParam.OrderBys.Date,
                    Query = new OtReqParam.Querys
                    {
                        GreaterEqualDate = StartDate ?? dpFromDate.Date,
                        LesserEqualDate = EndDate ?? dpToDate.Date,
                        EmpNo = lblEmpNo.Text,
                        Status = IsInbox ? "P" : lblStatus.Text
                    }
                };
                OtReqResponse otreq;
                if(IsInbox) otreq = await GetInbox(param);
                else otreq = await GetOtReq(param);
                // On a failed result the alert shows the server message and the current list is
                // left as it was.
                if (!otreq.Result.Ok)
                {
                    await DisplayAlert("Alert", otreq.Result.Message, "OK");
                    IsLoading = false;
                    return;
                }
                foreach (var itm in otreq.OtReq)
                {
                    // A null or blank Status is treated as pending, as the cell code does.
                    if (string.IsNullOrEmpty(itm.Status) || itm.Status.Equals("Approved") || itm.Status.Equals("Pending") || itm.Id == null)
                    {
                        // Blank, pending, approved or unsaved rows get a visible, unticked
                        // checkbox for hr always, or for sup only when the row is pending and the
                        // signed-in employee is its current approver. All of these rows are hidden
                        // otherwise, while rows with any other status, such as rejected, stay
                        // visible.
                        if (((string.IsNullOrEmpty(itm.Status) || itm.Status.Equals("Pending")) && SignIn.Current.Role.Equals("sup") && itm.CurrentApprover == SignIn.EmpNo) || SignIn.Current.Role.Equals("hr"))
                        {
                            itm.CheckBoxVisible = true;
                            itm.CheckBoxImageSource = "checked_none.png";
                        }
                        else itm.CheckBoxVisible = false;
                    }
                    else itm.CheckBoxVisible = true;  
                }
                // The inbox keeps only rows awaiting the signed-in employee; this filter runs
                // after the checkbox loop, so dropped rows never reach the list.
                if(IsInbox) otreq.OtReq = otreq.OtReq.Where(x => x.CurrentApprover == SignIn.EmpNo).ToList().ToObservableCollection();
                // _otReq feeds the totals and _otReqGroup feeds the list. Both are replaced, not
                // merged, so a selection made before the reload is cleared with them.
                Ids.Clear();
                CheckIt();
                _otReq = otreq.OtReq;
                // Rows are grouped into OtReqGroupItem collections for the grouped list view.
                _otReqGroup = otreq.OtReq.ToGroup<OtReqItem, OtReqGroupItem>();
                lvOtReq.ItemsSource = _otReqGroup;
                BindCount();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            IsLoading = false;
        }
        /// <summary>
        /// The check-all image and the approve bar both follow whether Ids has any entries.
        /// </summary>
        private void CheckIt()
        {
            imgCheckAll.ImageSource = Ids.Any() ? "checked.png" : "checked_none.png";
            slApprove.IsVisible = Ids.Any();
        }
        #endregion
        #endregion
    }
}
