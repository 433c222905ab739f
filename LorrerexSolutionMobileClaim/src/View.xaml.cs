/*
 * Lists claim records in a grouped list, lets the user filter them by employee, claim code,
 * receipt year and status, and acts on them (approve, reject, delete, edit, resubmit) through
 * swipe menus or a bulk check selection. The constructors only record the mode and presets through
 * Init; the real setup happens once, on first appearance, in a fixed order: InitControls, BindEmp,
 * FillDdlClaimCode, then BindClaim. BindClaim reads the query from the labels and pickers the
 * earlier steps fill. It then picks the inbox, approved or own-claims source by mode and role, and
 * replaces the list, the groups and the selection. The selection list `_selectedTransNos` is
 * shared by the check handlers and the bulk approve and reject buttons. Every action and every
 * child page that reports success ends in another BindClaim.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Claim.Api.Items;
using Lorrerex.Solution.Claim.Api.Params;
using Lorrerex.Solution.Claim.Api.Request;
using Lorrerex.Solution.Claim.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = Xamarin.Forms.MenuItem;

namespace Lorrerex.Solution.Mobile.Claim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : BaseContentPage
    {
        /// <summary>
        /// These role flags read the signed-in user on every access. They decide the status filter
        /// options, the data source in BindClaim and whether the add column and employee button
        /// show.
        /// </summary>
        public bool IsEmp => BaseApp.SignIn.Current.Role == "emp";
        public bool IsSup => BaseApp.SignIn.Current.Role == "sup";
        public bool IsHr => BaseApp.SignIn.Current.Role == "hr";
        /// <summary>
        /// The width properties are bound from XAML once InitControls sets `BindingContext = this`.
        /// They notify only when the value actually changes. CheckColWidth is also copied into each
        /// row's CheckDtlColWidth as its cell binds, so it must be set before BindClaim fills the
        /// list.
        /// </summary>
        public string CheckColWidth
        {
            get => _checkColWidth;
            set
            {
                if (_checkColWidth == value) return;
                _checkColWidth = value;
                OnPropertyChanged("CheckColWidth");
                OnPropertyChanged(nameof(CheckColWidth));
            }
        }

        public string AddColWidth
        {
            get => _addColWidth;
            set
            {
                if (_addColWidth == value) return;
                _addColWidth = value;
                OnPropertyChanged("AddColWidth");
                OnPropertyChanged(nameof(AddColWidth));
            }
        }

        public string InboxColWidth
        {
            get => _inboxColWidth;
            set
            {
                if (_inboxColWidth == value) return;
                _inboxColWidth = value;
                OnPropertyChanged("InboxColWidth");
                OnPropertyChanged(nameof(InboxColWidth));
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
                OnPropertyChanged(nameof(FilterColWidth));
            }
        }
        public string Status { get; set; }

        /// <summary>
        /// Holds the transaction numbers of checked rows. The check handlers fill it and the bulk
        /// approve and reject buttons use it. BindClaim replaces it with a new empty list on every
        /// reload, so a selection never outlives a refresh.
        /// </summary>
        private List<string> _selectedTransNos = new List<string>();
        /// <summary>
        /// `_claim` is the flat list from the latest response, used by BindCount and CheckIt.
        /// `_claimGroups` is the grouped form shown in the list and walked by check-all. Both stay
        /// null until the first BindClaim succeeds.
        /// </summary>
        private ObservableCollection<ClaimItem> _claim;
        private ObservableCollection<ClaimGroupItem> _claimGroups;
        /// <summary>
        /// These are the starting widths. InitControls overrides some of them depending on whether
        /// the page is the inbox, was opened from Dashboard, or is the user's own list.
        /// </summary>
        private string _checkColWidth = "40";
        private string _addColWidth = "20";
        private string _inboxColWidth = "*";
        private string _filterColWidth = "*";

        /// <summary>
        /// Every constructor funnels into Init. Empty strings mean no employee or status preset,
        /// and a null previous page leaves the base PreviousPage untouched.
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

        private void Init(bool isInbox, string empNo, string status, Type previousPage)
        {
            InitializeComponent();
            // The code-built templates replace View.xaml's (its group header is not a Cell).
            lvClaim.GroupHeaderTemplate = new DataTemplate(new GroupHeaderTemplateLoader { root = this }.LoadDataTemplate);
            // Both loaders get this page as root before being wrapped in DataTemplates, so the
            // templates they build have a reference to the page.
            lvClaim.ItemTemplate = new DataTemplate(new ClaimCellTemplate { root = this }.LoadDataTemplate);
            IsInbox = isInbox;
            EmpNo = empNo;
            Status = status;

            if (previousPage != null) PreviousPage = previousPage;

            // This flag makes OnAppearing run the setup only once. Coming back from Record, Submit
            // or Reason pages does not reload here; those refresh through their callbacks instead.
            OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            IsLoading = true;

            // The order matters. InitControls sets the status label and year picker, BindEmp sets
            // lblEmpNo and FillDdlClaimCode selects a claim code. BindClaim then reads all of
            // these into its query.
            if (OnFirstLoad)
            {
                InitControls();
                await BindEmp();
                await FillDdlClaimCode();
                await BindClaim();

                OnFirstLoad = false;
            }

            IsLoading = false;
        }

        /// <summary>
        /// The new state is the opposite of what the header button's image shows. Every row with
        /// CheckBoxVisible in every group is set to that state, and the selection list is rebuilt
        /// from scratch. Example: three selectable rows with the header unchecked gives three
        /// checked rows and three TransNos; clicking again leaves the list empty.
        /// </summary>
        private void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            var imgCheckAll = (Button)sender;

            // The test works because "checked_none.png" does not contain the substring
            // "checked.png".
            bool isChecked = imgCheckAll.Image.ToTrim().Contain("checked.png");
            isChecked = !isChecked;

            _selectedTransNos.Clear();
            foreach (var itmGroup in _claimGroups)
            {
                foreach (var itm in itmGroup)
                {
                    if (itm.CheckBoxVisible)
                    {
                        if (isChecked)
                        {
                            itm.CheckBoxImageSource = "checked.png";
                            _selectedTransNos.Add(itm.TransNo);
                        }
                        else
                        {
                            itm.CheckBoxImageSource = "checked_none.png";
                        }
                    }
                }
            }

            CheckIt();
        }

        private void imgCheck_Clicked(object sender, EventArgs e)
        {
            var imgCheck = (Button)sender;
            // The row's transaction number is read from the label named lblId in the button's
            // parent layout, not from the bound item.
            var lblId = imgCheck.Parent.FindByName<Label>("lblId");

            // The unchecked image is tested first. The second test can only match the checked
            // image, because "checked.png" is not a substring of "checked_none.png". The Contains
            // guard keeps a number from being added twice.
            if (imgCheck.Image.ToTrim().Contain("checked_none.png"))
            {
                imgCheck.Image = "checked.png";
                if (!_selectedTransNos.Contains(lblId.Text)) _selectedTransNos.Add(lblId.Text);
            }
            else if (imgCheck.Image.ToTrim().Contain("checked.png"))
            {
                imgCheck.Image = "checked_none.png";
                _selectedTransNos.Remove(lblId.Text);
            }

            CheckIt();
        }

        /// <summary>
        /// Tapping a row opens its Record page. Clearing SelectedItem afterwards lets the same row
        /// be tapped again, and it fires this handler once more with a null item, which the null
        /// check skips.
        /// </summary>
        private void lvClaim_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var itm = e.SelectedItem as ClaimItem;
            if (itm != null)
            {
                var page = new Record(typeof(View), itm, IsInbox)
                {
                    Title = "Record"
                };
                page.Succeed += lvClaim_Succeed;
                Navigation.PushAsync(page);
            }
            lvClaim.SelectedItem = null;
        }

        private async void lvClaim_Refreshing(object sender, EventArgs e)
        {
            // EndRefresh runs after BindClaim returns. BindClaim catches its own errors, so the
            // pull-to-refresh spinner stops even when loading fails.
            await BindClaim();
            lvClaim.EndRefresh();
        }

        private void btnEmp_Clicked(object sender, EventArgs e)
        {
            // EmpSearch is handed the two labels that BindEmp fills and BindClaim reads the
            // employee number from.
            this.Navigation.PushAsync(new EmpSearch(lblEmpNo, lblEmpName));
        }

        private async void btnSearch_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // The view switches from the filter panel back to the data panel, then reloads with
            // whatever the filter controls now hold.
            btnEmp.IsVisible = false;
            slFilter.IsVisible = false;
            slData.IsVisible = true;
            await BindClaim();

            IsLoading = false;
        }

        private void btnFilter_Clicked(object sender, EventArgs e)
        {
            // The employee picker button is offered only to users whose role is not "emp".
            btnEmp.IsVisible = !IsEmp;
            slFilter.IsVisible = true;
            slData.IsVisible = false;
        }

        private async void btnPending_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // BindClaim sends the label text as StatusText, so setting it here is what filters the
            // list to pending records.
            lblStatus.Text = "Pending";
            await BindClaim();

            IsLoading = false;
        }

        private async void btnFilterStatus_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // Supervisors get no Draft or Pending choices. "All" empties the label so no status is
            // sent, and "Close" reloads nothing. A null or empty result falls to default and also
            // skips the reload.
            string[] status = IsSup ? new string[] { "All", "Approved", "Rejected" } : new string[] { "All", "Draft", "Pending", "Approved", "Rejected" };
            var action = await DisplayActionSheet("Filter by Status", "Close", null, status);
            lblStatus.Text = action == "Close" ? string.Empty : action;
            switch (action)
            {
                case "All":
                    lblStatus.Text = "";
                    await BindClaim();
                    break;
                case "Close":
                    break;
                default:
                    if (!string.IsNullOrEmpty(action))
                    {
                        lblStatus.Text = action;
                        await BindClaim();
                    }
                    break;
            }

            IsLoading = false;
        }

        private void btnAdd_Clicked(object sender, EventArgs e)
        {
            var page = new Submit(typeof(View));
            // When Submit raises Succeed, lvClaim_Succeed reloads the list.
            page.Succeed += lvClaim_Succeed;
            this.Navigation.PushAsync(page);
        }

        /// <summary>
        /// This handler is shared by the Record and Submit pages. The bulk buttons are hidden
        /// because BindClaim has just emptied the selection.
        /// </summary>
        private async void lvClaim_Succeed(object sender, EventArgs e)
        {
            IsLoading = true;

            await BindClaim();
            slApprovalButtons.IsVisible = false;

            IsLoading = false;
        }

        private async void itmApprove_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // The CommandParameter is the row's ClaimItem, bound through `Binding(".")` when the
            // menu item was created in lvClaim_BindingContextChanged.
            var itm = (ClaimItem)((MenuItem)sender).CommandParameter;
            await DoAction("Approve", new List<string> { itm.TransNo }, "");
            await DisplayAlert("Alert", "Record approved.", "OK");
            await BindClaim();
            slApprovalButtons.IsVisible = false;

            IsLoading = false;
        }

        private async void btnApprove_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // Bulk approve acts on every transaction number currently in the selection list.
            await DoAction("Approve", _selectedTransNos, "");
            await DisplayAlert("Alert", "Record approved.", "OK");
            await BindClaim();
            slApprovalButtons.IsVisible = false;

            IsLoading = false;
        }

        private async void itmReject_Clicked(object sender, EventArgs e)
        {
            var itm = (ClaimItem)((MenuItem)sender).CommandParameter;

            // Rejecting needs a Reason page. The handler below runs when that page raises OnAction
            // with an ActionRequest, and it then performs the action and reloads.
            var page = new Reason("Reject", new List<string> { itm.TransNo }, 255);
            page.OnAction += async (object request, EventArgs ea) => {
                IsLoading = true;

                await OnAction((ActionRequest)request);
                await BindClaim();
                slApprovalButtons.IsVisible = false;

                IsLoading = false;
            };

            await this.Navigation.PushAsync(page);
        }

        private async void btnReject_Clicked(object sender, EventArgs e)
        {
            // This works the same as the swipe reject, but passes the whole current selection
            // instead of one row.
            var page = new Reason("Reject", _selectedTransNos, 255);
            page.OnAction += async (object request, EventArgs ea) => {
                IsLoading = true;

                await OnAction((ActionRequest)request);
                await BindClaim();
                slApprovalButtons.IsVisible = false;

                IsLoading = false;
            };

            await this.Navigation.PushAsync(page);
        }

        private async void itmEdit_Clicked(object sender, EventArgs e)
        {
            var itm = (ClaimItem)((MenuItem)sender).CommandParameter;

            // Edit and ReSubmit both open Submit with the row item and differ only in title. Both
            // refresh through lvClaim_Succeed.
            var page = new Submit(typeof(View), itm)
            {
                Title = "Edit"
            };
            page.Succeed += lvClaim_Succeed;
            await Navigation.PushAsync(page);
        }

        private async void itmDelete_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            var itm = (ClaimItem)((MenuItem)sender).CommandParameter;
            // After the delete request the list is reloaded so the removed row disappears.
            await OnAction("Delete", new List<string> { itm.TransNo }, "");
            await BindClaim();

            IsLoading = false;
        }

        private void itmReSubmit_Clicked (object sender, EventArgs e)
        {
            var itm = (ClaimItem)((MenuItem)sender).CommandParameter;
            var page = new Submit(typeof(View), itm)
            {
                Title = "ReSubmit"
            };
            page.Succeed += lvClaim_Succeed;
            this.Navigation.PushAsync(page);
        }

        /// <summary>
        /// This runs per cell when its binding context changes. Inbox rows get a visible
        /// employee-name row ("28") and height 128; other rows hide it ("0") with height 100. Menus
        /// are cleared first so running again for a cell does not stack duplicates. They are then
        /// added from the item's Allow flags in the order Reject, Approve, Delete, Edit.
        /// </summary>
        private void lvClaim_BindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
            // The handler returns early until the page context (set in InitControls) and
            // ItemsSource (set in BindClaim) both exist.
            if (BindingContext == null || lvClaim.ItemsSource == null) return;

            var viewCell = (ViewCell)sender;

            var itm = (ClaimItem)viewCell.BindingContext;
            if (itm == null) return;

            if (IsInbox)
            {
                itm.EmpNameRowHeight = "28";
                viewCell.Height = 128;
            }
            else
            {
                itm.EmpNameRowHeight = "0";
                viewCell.Height = 100;
            }

            itm.CheckDtlColWidth = CheckColWidth;

            viewCell.ContextActions.Clear();
            if (itm.AllowReject)
            {
                var itmReject = new MenuItem() { Text = "REJECT", IsDestructive = true };
                itmReject.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
                itmReject.Clicked += itmReject_Clicked;
                viewCell.ContextActions.Add(itmReject);
            }
            if (itm.AllowApprove)
            {
                var itmApprove = new MenuItem() { Text = "APPROVE" };
                itmApprove.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
                itmApprove.Clicked += itmApprove_Clicked;
                viewCell.ContextActions.Add(itmApprove);
            }
            if (itm.AllowDelete)
            {
                var itmDelete = new MenuItem() { Text = "DELETE", IsDestructive = true };
                itmDelete.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
                itmDelete.Clicked += itmDelete_Clicked;
                viewCell.ContextActions.Add(itmDelete);
            }
            if (itm.AllowEdit)
            {
                var itmEdit = new MenuItem() { Text = "EDIT" };
                itmEdit.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
                itmEdit.Clicked += itmEdit_Clicked;
                viewCell.ContextActions.Add(itmEdit);
            }
        }

        #region Private Method

        /// <summary>
        /// There are three modes. The inbox collapses the add and filter columns and hides period
        /// and status. Coming from Dashboard does the same, but presets the employee and status
        /// labels from the constructor arguments. Otherwise the add column shows (not for
        /// supervisors), the check column is emptied, the status comes from Status and the year
        /// picker is filled. Only that last branch fills ddlPeriodYear.
        /// </summary>
        private void InitControls()
        {
            if (IsInbox)
            {
                AddColWidth = "";
                FilterColWidth = "";
                slPeriod.IsVisible = false;
                slStatus.IsVisible = false;
            }
            else
            {
                if (this.PreviousPage != null && this.PreviousPage == typeof(Dashboard))
                {
                    AddColWidth = "";
                    FilterColWidth = "";
                    slPeriod.IsVisible = false;
                    slStatus.IsVisible = false;
                    lblEmpNo.Text = EmpNo;
                    lblStatus.Text = Status;
                }
                else
                {
                    AddColWidth = "*";
                    CheckColWidth = "";

                    if(IsSup)
                    {
                        AddColWidth = "";
                    }

                    lblStatus.Text = this.Status;

                    FillDdlPeriodYear();
                }
            }
            
            // The page becomes its own BindingContext so the XAML can bind the width and role
            // properties.
            this.BindingContext = this;
            lvClaim.ItemSelected += lvClaim_Selected;
            btnEmp.IsVisible = false;
        }

        private void BindCount()
        {
            // The inbox count counts rows whose Status is "P", while valCount is the total row
            // count.
            valInboxCount.Text = _claim.Count(o => o.Status == "P").ToTrim();
            valCount.Text = _claim.Count.ToTrim();
            valResult.IsVisible = _claim.Count == 0;
            // The status is appended in parentheses: "Approved" gives "No record found.
            // (Approved)", and an empty label gives just "No record found. ".
            var stsLabel = !string.IsNullOrEmpty(lblStatus.Text) ? $@"({lblStatus.Text})" : lblStatus.Text;
            valResult.Text = $"No record found. {stsLabel}";
        }

        /// <summary>
        /// The header shows checked when the selection size equals the number of rows whose
        /// StatusText contains "Pending". For example, two pending rows with two selected shows
        /// checked; zero pending with nothing selected also shows checked. The bulk buttons show
        /// whenever anything is selected.
        /// </summary>
        private void CheckIt()
        {
            var itms = _claim.Where(o => o.StatusText.Contains("Pending"));
            imgCheckAll.Image = _selectedTransNos.Count == itms.Count() ? "checked.png" : "checked_none.png";

            slApprovalButtons.IsVisible = _selectedTransNos.Any();
        }

        private void FillDdlPeriodYear()
        {
            // For period year Y, the loop adds Y-1 and then Y, and Y is selected.
            var year = BaseApp.SignIn.Period.Year.ToInt();
            for (var yr = 1; yr >= 0; yr--)
            {
                ddlPeriodYear.Items.Add((year - yr).ToTrim());
            }
            ddlPeriodYear.SelectedItem = year.ToTrim();
        }

        private async Task FillDdlClaimCode()
        {
            try
            {
                // Only codes of category "MED" are requested. The first option is then selected,
                // so the first BindClaim is filtered by it. Any failure is shown as an alert
                // instead of thrown.
                var prm = new CodeParam()
                {
                    Query = { Category = "MED" }
                };

                Lorrerex.Solution.Api.Response.CodeResponse response = await GetCode(prm, true);
                ddlClaimCode.ItemsSource = response.Picker.Options;
                ddlClaimCode.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        private async Task BindEmp()
        {
            // The inbox does not filter by employee, so the labels are left alone there.
            if (IsInbox) return;

            try
            {
                var prm = new EmpParam();
                EmpResponse response = await GetEmp(prm);
                var emps = response.Emps.ToList();
                // With a preset EmpNo, the labels are set only if that employee is in the
                // response. Without one, the first returned employee is used. An empty response
                // leaves the labels unchanged.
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

        private async Task BindClaim(ClaimParam prmParam = null)
        {
            try
            {
                // The default query is built from the current control values. A supplied prmParam
                // replaces it entirely rather than being merged with it.
                var prm = new ClaimParam()
                {
                    Field = ClaimParam.Fields.Claim,
                    Query = {
                        EmpNo = lblEmpNo.Text,
                        ClaimCode = ((OptionItem)ddlClaimCode.SelectedItem).Value,
                        ReceiptYear = ddlPeriodYear.SelectedItem.ToIntNull(),
                        StatusText = lblStatus.Text
                    },
                    GroupBy = ClaimParam.GroupBys.Claim,
                    OrderBy = ClaimParam.OrderBys.tRANS_NO
                };
                if(prmParam != null)
                {
                    prm = prmParam;
                }

                // The source depends on mode and role: the inbox goes to GetInbox, otherwise
                // supervisors get approved claims and everyone else gets their own claims.
                ClaimResponse response =
                    IsInbox
                    ? await GetInbox(prm)
                    : IsSup ? await GetClaimApproved(prm) : await GetClaim(prm);

                _claim = response.Claims;
                // The selection is reset because the old transaction numbers may not exist in the
                // new data. On any exception the previous list stays bound and only the message is
                // shown.
                _selectedTransNos = new List<string>();
                _claimGroups = response.Claims.ToGroup<ClaimItem, ClaimGroupItem>();
                lvClaim.ItemsSource = _claimGroups;
                BindCount();

            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends the auth token, the current sign-in and the query to the "Claim" service's
        /// "GetInbox" action. The JSON text is parsed with Newtonsoft and converted to
        /// ClaimResponse through a dynamic call to ToObject. Errors propagate to BindClaim's catch.
        /// </summary>
        async Task<ClaimResponse> GetInbox(ClaimParam prm)
        {
            var request = new ClaimRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                ClaimParam = prm
            };

            string json = await BaseService.GetContent("Claim", "GetInbox", request);
            dynamic response = ((dynamic)Newtonsoft.Json.JsonConvert.DeserializeObject(json)).ToObject<ClaimResponse>();
            return response;
        }

        #endregion
    }
}
