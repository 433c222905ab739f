/*
 * Shows festival loan records in a grouped list and lets an HR user approve or reject them, either
 * one row at a time through a context menu or in bulk through tick boxes. Every constructor goes
 * through Init, and the first OnAppearing sets up controls by inbox mode and role, fills the
 * employee labels, then loads the data; later appearances do not reload. BindData calls the HR
 * approval query in inbox mode and the employee query otherwise, replaces the list source and
 * resets the shared checkedItem selection. The tick handlers add entries to or remove them from
 * checkedItem, and CheckIt keeps the check-all icon and the approve/reject bar in step with it.
 * Each approve or reject request is followed by a reload, so the list shows the server's new
 * statuses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Hris.Api.Items;
using Lorrerex.Solution.Hris.Api.Request;
using Lorrerex.Solution.Hris.Api.Response;
using Lorrerex.Solution.Hris.Params.HR;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Hris
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FestivalLoanView : BaseContentPage
    {
        /// <summary>
        /// Grid width string for the tick-box column. It starts at "40" and InitControls sets it to
        /// empty outside inbox mode. Each row copies it into CheckDtlColWidth when its cell binds.
        /// </summary>
        string _checkBoxColWidth = "40";
        public string CheckBoxColWidth
        {
            get { return _checkBoxColWidth; }
            set
            {
                // A change notice is raised only when the value actually differs.
                if (_checkBoxColWidth == value) { return; }
                _checkBoxColWidth = value;
                OnPropertyChanged("CheckBoxColWidth");
                OnPropertyChanged("CheckBoxColWidth");
            }
        }

        /// <summary>
        /// Grid width string for the inbox column; "*" gives it the remaining space.
        /// </summary>
        string _inboxColWidth = "*";
        public string InboxColWidth
        {
            get { return _inboxColWidth; }
            set
            {
                if (_inboxColWidth == value) { return; }
                _inboxColWidth = value;
                OnPropertyChanged("InboxColWidth");
                OnPropertyChanged("InboxColWidth");
            }
        }

        /// <summary>
        /// Flat list from the last load. BindCount and CheckIt count against it.
        /// </summary>
        ObservableCollection<FestivalLoanItem> _festivalLoans;
        /// <summary>
        /// The same records grouped for the list view. The check-all handler walks these groups.
        /// </summary>
        ObservableCollection<FestivalLoanGroupItem> _festivalLoanGroups;

        /// <summary>
        /// Records currently ticked for a bulk approve or reject. RecId is used to spot duplicates.
        /// Several handlers replace the whole list rather than clearing it.
        /// </summary>
        List<FestivalLoanActionRequestItem> checkedItem = new List<FestivalLoanActionRequestItem>();

        /// <summary>
        /// Status passed to the employee-filter constructors and stored by Init.
        /// </summary>
        public string Status
        {
            get;
            set;
        }

        public FestivalLoanView()
        {
            this.Init(false, "", "", null);
        }

        public FestivalLoanView(bool isInbox)
        {
            this.Init(isInbox, "", "", null);
        }

        public FestivalLoanView(bool isInbox, Type previousPage)
        {
            this.Init(isInbox, "", "", previousPage);
        }

        /// <summary>
        /// Opens the employee view for a given employee number, which BindEmp uses to choose the
        /// matching employee.
        /// </summary>
        public FestivalLoanView(string empNo, string status)
        {
            this.Init(false, empNo, status, null);
        }

        public FestivalLoanView(string empNo, string status, Type previousPage)
        {
            this.Init(false, empNo, status, previousPage);
        }

        /// <summary>
        /// Runs InitializeComponent before anything touches the named controls. PreviousPage is
        /// only overwritten when one is given, so otherwise the base value stays. OnFirstLoad makes
        /// the next OnAppearing do the full setup.
        /// </summary>
        void Init(bool isInbox, string empNo, string status, Type previousPage)
        {
            InitializeComponent();
            IsInbox = isInbox;
            this.EmpNo = empNo;
            this.Status = status;
            if (previousPage != null) { this.PreviousPage = previousPage; }
            this.OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            IsLoading = true;

            // Setup and loading happen on the first appearance only. Returning from the details
            // page just clears OnDetails; after a change there, the details page's Succeeded event
            // triggers the reload instead.
            if (this.OnFirstLoad)
            {
                this.InitControls();

                // BindEmp must finish before BindData, because GetEmpLoans reads lblEmpNo.Text for
                // its query.
                await this.BindEmp();
                await this.BindData("");

                OnFirstLoad = false;
            }
            else if (OnDetails)
            {
                OnDetails = false;
            }

            IsLoading = false;
        }

        public void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            // The current state is read from the button's image file name: "checked.png" means
            // everything is ticked, so the next line flips it.
            var check = (((Button)sender).Image as FileImageSource).ToTrim().Contain("checked.png");

            check = !check;

            // The selection is rebuilt from scratch, so ticking all cannot duplicate rows that
            // were already ticked one by one, and unticking all leaves it empty.
            checkedItem = new List<FestivalLoanActionRequestItem>();
                        
            foreach (var g in _festivalLoanGroups)
            {
                foreach (var u in g)
                {
                    // Rows without a visible tick box are never selected.
                    if (!u.CheckBoxVisible)
                    {
                        continue;
                    }

                    if (check)
                    {
                        u.CheckBoxImageSource = "checked.png";

                        checkedItem.Add(new FestivalLoanActionRequestItem
                        {
                            Action = u.Action,
                            EmpNo = u.EmpNo,
                            RecId = u.RecordId,
                            Status = u.EStatus
                        });
                    }
                    else
                    {
                        u.CheckBoxImageSource = "checked_none.png";
                    }
                }
            }

            CheckIt();

        }

        /// <summary>
        /// Handles one row's tick button. It reads the row's values from labels in the same parent
        /// layout rather than from the bound item.
        /// </summary>
        void imgCheck_Clicked(object sender, EventArgs e)
        {
            Button img = (Button)sender;

            var lblEmpNo = img.Parent.FindByName<Label>("lblEmpNo");
            var lblAction = img.Parent.FindByName<Label>("lblAction");
            var lblRecordId = img.Parent.FindByName<Label>("lblRecordId");
            var lblEStatus = img.Parent.FindByName<Label>("lblEStatus");

            if ((img.Image as FileImageSource).ToTrim().Contain("checked_none.png"))
            {
                img.Image = "checked.png";

                // RecId guards against adding the same record twice.
                if (!checkedItem.Any(x => x.RecId == lblRecordId.Text))
                {
                    checkedItem.Add(new FestivalLoanActionRequestItem {
                        Action = lblAction.Text,
                        EmpNo = lblEmpNo.Text,
                        RecId = lblRecordId.Text,
                        Status = lblEStatus.Text
                    });
                }
            }
            else if ((img.Image as FileImageSource).ToTrim().Contain("checked.png"))
            {
                img.Image = "checked_none.png";

                // Removes every entry carrying this row's RecId.
                checkedItem = checkedItem.Where(x => x.RecId != lblRecordId.Text).ToList();
            }

            CheckIt();

        }

        void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = e.SelectedItem as FestivalLoanItem;
            if (selectedItem != null)
            {
                // Marks that a details page is open, so the next OnAppearing skips the reload.
                OnDetails = true;
                FestivalLoanRecord emp = new FestivalLoanRecord(selectedItem, IsInbox, typeof(FestivalLoanView))
                {
                    Title = "Details"
                };
                // The details page raises Succeeded after a change, and the handler reloads the
                // list.
                emp.Succeeded += lvFestivalLoan_Succeed;
                Navigation.PushAsync(emp);
            }

            // Clearing the selection lets the same row be tapped again. The resulting null
            // selection event is ignored by the null check above.
            lvFestivalLoan.SelectedItem = null;
        }

        private async void lvFestivalLoan_Succeed(object sender, EventArgs e)
        {
            IsLoading = true;

            await this.BindData("");
            // BindData has already emptied the selection, so the bulk action bar is hidden.
            slApprove.IsVisible = false;

            IsLoading = false;
        }

        async void lvFestivalLoan_Refreshing(object sender, EventArgs e)
        {
            await this.BindData("");
            // Stops the pull-to-refresh indicator once loading finishes.
            lvFestivalLoan.EndRefresh();
        }

        void btnEmp_Clicked(object sender, EventArgs e)
        {
            // EmpSearch receives the two labels and fills them with the chosen employee. Nothing
            // reloads until Search is tapped.
            Navigation.PushAsync(new EmpSearch(this.lblEmpNo, this.lblEmpName));
        }

        async void btnSearch_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // Switches from the filter panel back to the data panel before loading.
            btnEmp.IsVisible = false;
            slFilter.IsVisible = false;
            slData.IsVisible = true;

            await this.BindData("");
            
            IsLoading = false;
        }

        void ibtnFilter_Clicked(object sender, EventArgs e)
        {
            // The employee picker is hidden for the "emp" role.
            btnEmp.IsVisible = BaseApp.SignIn.Current.Role != "emp";
            slFilter.IsVisible = true;
            slData.IsVisible = false;
        }

        async void btnPending_Clicked(object sender, EventArgs e)
        {
            this.IsLoading = true;
            // Loads the list filtered to status "Pending".
            await this.BindData("Pending");
            this.IsLoading = false;
        }

        async void OnApproveTapped(object sender, EventArgs e)
        {
            this.IsLoading = true;

            var mi = ((MenuItem)sender);
            // CommandParameter holds the row's item, through the "." binding set when the cell
            // binds.
            var cs = (FestivalLoanItem)mi.CommandParameter;

            // The single record is wrapped in a one-item list, the same request shape the bulk
            // action uses.
            var r = await this.DoAction("Approve", new List<FestivalLoanActionRequestItem> { new FestivalLoanActionRequestItem { Action = cs.Action, EmpNo = cs.EmpNo, RecId = cs.RecordId, Status = cs.EStatus } }, "");

            // On success a fixed message is shown; otherwise the server's message is shown.
            await this.DisplayAlert("Alert", r.Result.Status == (int)StatusCode.Success ? "Record approved." : r.Result.Message, "OK");

            await this.BindData("");

            this.IsLoading = false;
        }

        async void btnApprove_Clicked(object sender, EventArgs e)
        {
            this.IsLoading = true;

            // Sends every ticked record in one request.
            var r = await this.DoAction("Approve", this.checkedItem, "");
            if (r.Result.Status == (int)StatusCode.Success)
            {
                await this.DisplayAlert("Alert", "Record approved.", "OK");
            }
            else
            {
                await this.DisplayAlert("Alert", r.Result.Message, "OK");
            }

            await this.BindData("");
            // Resets the check-all icon. BindData has already replaced checkedItem with an empty
            // list.
            this.imgCheckAll.Image = "checked_none.png";
            slApprove.IsVisible = false;

            this.IsLoading = false;

        }

        async void OnRejectTapped(object sender, EventArgs e)
        {
            this.IsLoading = true;

            var mi = ((MenuItem)sender);
            var cs = (FestivalLoanItem)mi.CommandParameter;

            var r = await this.DoAction("Reject", new List<FestivalLoanActionRequestItem> { new FestivalLoanActionRequestItem { Action = cs.Action, EmpNo = cs.EmpNo, RecId = cs.RecordId, Status = cs.EStatus } }, "");

            await this.DisplayAlert("Alert", r.Result.Status == (int)StatusCode.Success ? "Record rejected." : r.Result.Message, "OK");

            await this.BindData("");

            this.IsLoading = false;
        }

        /// <summary>
        /// Works like btnApprove_Clicked but sends "Reject".
        /// </summary>
        async void btnReject_Clicked(object sender, EventArgs e)
        {
            this.IsLoading = true;
            var r = await this.DoAction("Reject", this.checkedItem, "");
            await this.DisplayAlert("Alert", r.Result.Status == (int)StatusCode.Success ? "Record rejected." : r.Result.Message, "OK");
            await this.BindData("");
            this.imgCheckAll.Image = "checked_none.png";
            slApprove.IsVisible = false;
            this.IsLoading = false;
        }

        /// <summary>
        /// Runs for each cell as its binding context changes, including when cells are reused. A
        /// row with a tick box gets an extra 28-high name row and a height of 142; a row without
        /// one gets 115.
        /// </summary>
        void lvFestivalLoan_OnBindingContextChanged(object sender, EventArgs e)
        {
            this.OnBindingContextChanged();

            if (BindingContext == null || lvFestivalLoan.ItemsSource == null)
            {
                return;
            }

            var viewCell = (Xamarin.Forms.ViewCell)sender;
            var itm = (FestivalLoanItem)viewCell.BindingContext;

            if (itm == null)
            {
                return;
            }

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
            itm.CheckDtlColWidth = this.CheckBoxColWidth;

            // Cleared first, so a reused cell does not keep or stack menu items from an earlier
            // row.
            viewCell.ContextActions.Clear();

            // Context actions appear only for the "hr" role in inbox mode, and only on rows with
            // status "P".
            if (BaseApp.SignIn.Current.Role == "hr")
            {
                if (this.IsInbox && itm.EStatus == "P")
                {
                    // Reject is added before Approve, which sets their order in the menu.
                    var mi = new MenuItem() { Text = "Reject", IsDestructive = true };
                    mi.SetBinding(MenuItem.CommandParameterProperty, ".");
                    mi.Clicked += OnRejectTapped;

                    viewCell.ContextActions.Add(mi);

                    mi = new MenuItem() { Text = "Approve", IsDestructive = true };
                    mi.SetBinding(MenuItem.CommandParameterProperty, ".");
                    mi.Clicked += OnApproveTapped;

                    viewCell.ContextActions.Add(mi);
                }
            }

        }

        void dpFrom_DateSelected(object sender, DateChangedEventArgs e)
        {
            SetSearhIcon();
        }

        void dpTo_DateSelected(object sender, DateChangedEventArgs e)
        {
            SetSearhIcon();
        }

        void SetSearhIcon()
        {
        }

        /// <summary>
        /// In inbox mode the employee section is hidden and the top bar and check-all are shown.
        /// Otherwise the tick column collapses to an empty width, and only the "hr" role gets the
        /// top bar and filter button.
        /// </summary>
        private void InitControls()
        {
            if (IsInbox)
            {
                slEmpMain.IsVisible = false;

                slTopBar.IsVisible = true;
                imgCheckAll.IsVisible = true;
            }
            else
            {
                if (BaseApp.SignIn.Current.Role == "hr")
                {
                    slEmpMain.IsVisible = true;
                    CheckBoxColWidth = "";
                    imgCheckAll.IsVisible = false;
                    slTopBar.IsVisible = true;
                    slFilterBtn.IsVisible = true;
                }
                else
                {
                    slEmpMain.IsVisible = true;
                    CheckBoxColWidth = "";
                    slTopBar.IsVisible = false;
                    imgCheckAll.IsVisible = false;
                }
            }

            // The page is its own binding context, so XAML bindings to CheckBoxColWidth and
            // InboxColWidth resolve.
            this.BindingContext = this;
            lvFestivalLoan.ItemSelected += this.ItemSelected;

            // The employee button stays hidden until the filter panel is opened.
            btnEmp.IsVisible = false;
        }

        public void BindCount()
        {
            // Counts status "P" records across all loaded rows.
            valInboxCount.Text = _festivalLoans.Count(t => t.EStatus == "P").ToString();

            // The "No Record Found" text shows only when the load returned no rows.
            valResult.IsVisible = _festivalLoans.Count < 1;
            valResult.Text = "No Record Found";
        }

        void CheckIt()
        {
            // Shows ticked when the selection count equals the number of tickable rows. For
            // example, 3 selected of 3 tickable shows ticked, and 2 of 3 shows unticked.
            imgCheckAll.Image = checkedItem.Count == _festivalLoans.Where(m => m.CheckBoxVisible).ToList().Count ? "checked.png" : "checked_none.png";

            // The approve/reject bar stays visible while anything is ticked.
            slApprove.IsVisible = checkedItem.Any();
        }

        public async System.Threading.Tasks.Task BindEmp()
        {
            // Inbox mode skips this because the HR approval query does not use the employee
            // labels.
            if (this.IsInbox)
            {
                return;
            }

            try
            {
                var param = new EmpParam();

                // Fetches employees with a default parameter, and the filtering below happens on
                // the client.
                var t1 = await base.GetEmp(param);
                var emps = t1.Emps.ToList();

                // With a given EmpNo, the labels are filled only if that employee is found, and
                // otherwise keep their text. Without one, the first employee returned is used.
                if (!string.IsNullOrEmpty(this.EmpNo))
                {
                    emps = emps.Where(e => e.EmpNo == this.EmpNo).ToList();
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
            catch (Exception exc)
            {
                // The error is shown as an alert and not rethrown, so OnAppearing still goes on to
                // BindData.
                await this.DisplayAlert("Alert", exc.Message, "OK");
            }
        }

        async System.Threading.Tasks.Task BindData(string status = "")
        {
            try
            {
                // Sorted by EmpNo. The nested BaseQuery initializer sets Status on the existing
                // BaseQuery object rather than creating a new one.
                LoanParam param = new LoanParam
                {
                    OrderBy = LoanParam.OrderBys.EmpNo,
                    BaseQuery =
                    {
                        Status = status
                    }
                };

                // Inbox mode asks for records awaiting HR approval; otherwise it asks for the
                // chosen employee's records.
                var t = this.IsInbox ? await this.GetHRApprovalLoans(param) : await this.GetEmpLoans(param);

                _festivalLoans = t.festivalLoans;

                // Groups the flat list for the grouped list view.
                _festivalLoanGroups = t.festivalLoans.ToGroup<FestivalLoanItem, FestivalLoanGroupItem>();

                lvFestivalLoan.ItemsSource = _festivalLoanGroups;
                // The reloaded rows come unticked, so the selection starts empty again.
                checkedItem = new List<FestivalLoanActionRequestItem>();

                this.BindCount();
            }
            catch (Exception exc)
            {
                // A failed load leaves the previous list, selection and counts in place and shows
                // the error.
                await this.DisplayAlert("Alert", exc.Message, "OK");
            }

        }

        /// <summary>
        /// Sends the auth token, the signed-in user and the parameters to
        /// FestivalLoan/GetHRApprovalLoans. The returned JSON is parsed to a dynamic token and then
        /// converted to FestivalLoanResponse.
        /// </summary>
        public async Task<FestivalLoanResponse> GetHRApprovalLoans(LoanParam param)
        {
            FestivalLoanRequest req = new FestivalLoanRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                LoanParam = param
            };

            var d = await this.BaseService.GetContent("FestivalLoan", "GetHRApprovalLoans", req);

            return ((dynamic)JsonConvert.DeserializeObject(d)).ToObject<FestivalLoanResponse>();
        }

        public async Task<FestivalLoanResponse> GetEmpLoans(LoanParam param)
        {
            // The employee query is filtered by the employee label, replacing any EmpNo already in
            // the parameters.
            param.BaseQuery.EmpNo = this.lblEmpNo.Text;

            FestivalLoanRequest req = new FestivalLoanRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                LoanParam = param
            };

            var d = await this.BaseService.GetContent("FestivalLoan", "GetEmpLoans", req);

            return ((dynamic)JsonConvert.DeserializeObject(d)).ToObject<FestivalLoanResponse>();
        }

    }
}
