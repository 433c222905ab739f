/*
 * Shows the signed-in employee's purchase requests for a chosen year, request type and status,
 * grouped for a list, and lets draft requests be edited, withdrawn or resubmitted. On the first
 * appearance the page loads the employee, fills the year, type and status pickers, then loads
 * data; BindData depends on that order because the request reads the employee label and all three
 * picker selections. Every server call follows the same pattern: it builds a request carrying
 * BaseApp's auth token and current sign-in, sends it through BaseService.GetContent, and converts
 * the JSON reply into a typed response. Actions that change a record reload the list through
 * BindData afterwards.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lorrerex.Solution.Purchase.Api.Response;

using Lorrerex.Solution.Api.Request;

using Lorrerex.Solution.Purchase.Api.Request;
using Lorrerex.Solution.Purchase.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Params;
using Newtonsoft.Json;
using MenuItem = Xamarin.Forms.MenuItem;
#endregion Using

namespace Lorrerex.Solution.Mobile.Purchase
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewPurchase : BaseContentPage
    {
        /// <summary>
        /// Latest flat result from the server; BindCount reads its Count, so it must be set by
        /// BindData before BindCount runs.
        /// </summary>
        private ObservableCollection<PurchaseItem> _purchases;
        /// <summary>
        /// Grouped form of _purchases, used as the list's ItemsSource.
        /// </summary>
        private ObservableCollection<PurchaseGroupItem> _purchaseGroups;

        #region Properties
        #region PropertyPurchaseColWidth
        /// <summary>
        /// Bindable text width, defaulting to "*"; the setter returns early on an unchanged value
        /// so no change notification is raised.
        /// </summary>
        public string FilterColWidth
        {
            get { return _filterColWidth; }
            set
            {
                if(_filterColWidth == value)
                {
                    return;
                }
                _filterColWidth=value;
                OnPropertyChanged(nameof(FilterColWidth));
                OnPropertyChanged("FilterColWidth");
            }
        }
        private string _filterColWidth = "*";
        #endregion PropertyPurchaseColWidth

        #endregion Properties
        /// <summary>
        /// Only calls Init, which builds the XAML and arms the first-load path in OnAppearing.
        /// </summary>
        public ViewPurchase()
        {
            Init();
        }

        #region Methods
        #region Init()
        void Init()
        {
            InitializeComponent();
            // Makes the next OnAppearing run the one-time setup and load.
            OnFirstLoad=true;
        }
        #endregion Init()

        #region OnAppearing
        /// <summary>
        /// Later appearances skip the loading block, so returning from a pushed page does not
        /// reload by itself; only the Succeeded subscription or explicit actions refresh the list.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            IsLoading=true;
            if(OnFirstLoad)
            {
                InitControls();
                await BindEmp();
                FillDdlPeriod();
                await FillDdlRequestType();
                FillDdlStatus();
                await BindData();
                OnFirstLoad=false;
            }
            IsLoading=false;
        }
        #endregion
        #region ItemSelected
        /// <summary>
        /// Opens the chosen purchase in view mode and rebinds the list when that page reports
        /// success.
        /// </summary>
        private void ItemSelected(object sender,SelectedItemChangedEventArgs e)
        {
            PurchaseItem itm = e.SelectedItem as PurchaseItem;
            if(itm!=null)
            {
                OnDetails = true;
                ListDetailPurchase dtl = new ListDetailPurchase(itm,typeof(ViewPurchase), "view") { Title="List Details" };
                dtl.Succeeded+=lvPurchase_Succeed;
                Navigation.PushAsync(dtl);
            }
            // Clearing the selection lets the same row be tapped again; it raises ItemSelected
            // once more with a null item, which the null check above ignores.
            lvPurchase.SelectedItem=null;
        }
        #endregion ItemSelected

        #region lvPurchase_Succeed
        async void lvPurchase_Succeed(object sender,EventArgs e)
        {
            IsLoading=true;
            await BindData();
            IsLoading=false;
        }
        #endregion lvPurchase_Succeed
        #region lvPurchase_Refreshing
        /// <summary>
        /// Pull-to-refresh handler; BindData catches its own exceptions, so EndRefresh is still
        /// reached and the spinner stops.
        /// </summary>
        async void lvPurchase_Refreshing(object sender,EventArgs e)
        {
            await BindData();
            lvPurchase.EndRefresh();
        }
        #endregion lvPurchase_Refreshing

        #region btnSearch_Clicked
        /// <summary>
        /// Hides the filter panel, shows the data panel, then reloads with whatever the pickers now
        /// hold.
        /// </summary>
        async void btnSearch_Clicked(object sender,EventArgs e)
        {
            IsLoading=true;
            slFilter.IsVisible=false;
            slData.IsVisible=true;
            await BindData();
            IsLoading=false;
        }
        #endregion btnSearch_Clicked

        #region ibtnFilter_Clicked
        /// <summary>
        /// Reverse of btnSearch_Clicked: shows the filters and hides the results until a search is
        /// run.
        /// </summary>
        void ibtnFilter_Clicked(object sender,EventArgs e)
        {
            slFilter.IsVisible=true;
            slData.IsVisible=false;
        }
        #endregion ibtnFilter_Clicked

        #region InitControls
        private void InitControls()
        {
            // Makes the page its own binding source, so XAML bindings such as FilterColWidth
            // resolve to this class.
            BindingContext = this;
            lvPurchase.ItemSelected+=ItemSelected;
        }
        #endregion InitControls

        #region BindCount()
        /// <summary>
        /// Shows "No Record Found" only when the last load returned zero purchases.
        /// </summary>
        public void BindCount()
        {
            valResult.IsVisible=_purchases.Count<1;
            valResult.Text="No Record Found";
        }
        #endregion BindCount()

        #region BindEmp()
        /// <summary>
        /// Skipped entirely when IsInbox is set, leaving the employee labels as they are.
        /// </summary>
        public async Task              BindEmp()
        {
            if(IsInbox)
            {
                return;
            }
            try
            {
                EmpParam ep = new EmpParam();
                EmpResponse res = await GetEmp(ep);
                List<EmpItem> emps = res.Emps.ToList();
                // With EmpNo set, only a matching employee fills the labels; if none matches, the
                // labels stay untouched. Without EmpNo the first returned employee is used.
                if(!string.IsNullOrEmpty(EmpNo))
                {
                    emps=emps.Where(e => e.EmpNo == EmpNo).ToList();
                    if(emps.Any())
                    {
                        lblEmpNo.Text=emps[0].EmpNo;
                        lblEmpName.Text=emps[0].EmpName;
                    }
                }
                else if(emps.Any())
                {
                    lblEmpNo.Text=emps[0].EmpNo;
                    lblEmpName.Text=emps[0].EmpName;
                }
            }
            catch(Exception exc)
            {
                await DisplayAlert("Alert",exc.Message,"OK");
            }
        }
        #endregion BindEmp()
        #region BindData
        async Task BindData()
        {
            try
            {
                // Needs FillDdlPeriod to have run first; with no selected year this throws and the
                // catch shows the message as an alert.
                txtPeriod.Text=ddlPeriodYear.SelectedItem.ToString();
                PurchaseViewResponse res = await GetEmpPurchases();
                _purchases=res.purchases;
                // Builds the grouped, descending-sorted collection that the list shows.
                _purchaseGroups=_purchases.ToGroupSortDesc<PurchaseItem,PurchaseGroupItem>();
                lvPurchase.ItemsSource=_purchaseGroups;
                BindCount();
            }
            catch(Exception exc)
            {
                await DisplayAlert("Alert",exc.Message,"OK");
            }
        }
        #endregion BindData

        #region GetEmpPurchases()
        /// <summary>
        /// Sends one employee number, taken from lblEmpNo, plus the request type, year and status
        /// picker values; the "All" option sends an empty string for type and status.
        /// </summary>
        public async Task<PurchaseViewResponse> GetEmpPurchases()
        {
            PurchaseViewRequest req = new PurchaseViewRequest()
            {
                AuthToken=BaseApp.AuthToken
                             ,
                Current=BaseApp.SignIn.Current
                             ,
                EmpNos=new List<string>() { lblEmpNo.Text }
                             ,request_type = ((OptionItem)ddlRequestType.SelectedItem).Value.ToString()
                             ,
                period=ddlPeriodYear.SelectedItem.ToString()
                             ,
                status=((OptionItem)ddlStatus.SelectedItem).Value.ToString()
            };
            // DeserializeObject without a target type yields a JSON token, which ToObject then
            // maps onto the response class.
            dynamic obj = JsonConvert.DeserializeObject(await BaseService.GetContent("Purchase","GetEmpPurchase",req));
            PurchaseViewResponse res = obj.ToObject<PurchaseViewResponse>();
            return res;
        }
        #endregion

        #region FillDdlPeriod()
        /// <summary>
        /// Adds last year, then this year; for a current year Y the loop yields Y-1 (i = 1) and Y
        /// (i = 0), and Y is preselected.
        /// </summary>
        public void FillDdlPeriod()
        {
            int year = DateTime.Now.Year;
            for(int i = 1;i>=0;i--)
            {
                ddlPeriodYear.Items.Add((year-i).ToString().Trim());
            }
            ddlPeriodYear.SelectedItem=year.ToString().Trim();
        }
        #endregion FillDdlPeriod()
        
        #region lvPurchase_OnBindingContextChanged()
        /// <summary>
        /// Rebuilds a cell's swipe or long-press menu each time its bound item changes.
        /// </summary>
        private void lvPurchase_OnBindingContextChanged(object sender,EventArgs e)
        {
            OnBindingContextChanged();
            // Returns early while the page or list has no data yet.
            if(BindingContext==null||lvPurchase.ItemsSource==null)
            {
                return;
            }
            // Get the cell that is the source of the event
            var viewCell = (ViewCell)sender;
            PurchaseItem bc = (PurchaseItem)viewCell.BindingContext;
            if(bc==null)
            {
                return;
            }
            // Clearing first keeps a rebound cell from carrying menu items from its previous item
            // or gaining duplicates.
            viewCell.ContextActions.Clear();
            // Only status "D", listed as Draft in FillDdlStatus, gets Edit, Withdraw and Resubmit.
            if(bc.Status=="D")
            {
                var mni = new MenuItem { Text="Edit" };
                // Binding the parameter to "." passes the cell's own PurchaseItem to the click
                // handler.
                mni.SetBinding(MenuItem.CommandParameterProperty,".");
                mni.Clicked+=OnEditTapped;
                viewCell.ContextActions.Add(mni);

                var delete = new MenuItem { Text="Withdraw",IsDestructive=true };
                delete.SetBinding(MenuItem.CommandParameterProperty,".");
                delete.Clicked+=OnWithdrawTapped;
                viewCell.ContextActions.Add(delete);

                var submit = new MenuItem { Text="Resubmit",IsDestructive=true };
                submit.SetBinding(MenuItem.CommandParameterProperty,".");
                submit.Clicked+=OnReSubmitTapped;
                viewCell.ContextActions.Add(submit);
            }
        }
        #endregion lvPurchase_OnBindingContextChanged()
        #region OnEditTapped
        /// <summary>
        /// Checks with the server whether a submit is allowed for this request type before opening
        /// the detail page in edit mode.
        /// </summary>
        async void OnEditTapped(object sender,EventArgs e)
        {
            IsLoading=true;
            PurchaseItem itm = ((MenuItem)sender).CommandParameter as PurchaseItem;
            BaseResponse validateResult = await Validate(itm);
            if(!validateResult.Result.Ok)
            {
                await DisplayAlert("Alert",validateResult.Result.Message,"OK");
                IsLoading=false;
                // On a failed check, the loading flag is cleared before leaving so the page does
                // not stay busy.
                return;
            }
            ListDetailPurchase dtl = new ListDetailPurchase(itm,typeof(ViewPurchase), "edit") { Title="ReSubmit" };
            await Navigation.PushAsync(dtl);
            IsLoading=false;
        }
        #endregion OnEditTapped
        #region Validate()
        /// <summary>
        /// Sends action "Submit" and the item's EntTypeCode; the caller reads Result.Ok and
        /// Result.Message from the reply.
        /// </summary>
        public async Task<BaseResponse> Validate(Lorrerex.Solution.Purchase.Api.Items.PurchaseItem itm)
        {
            PurchaseValidateRequest req = new PurchaseValidateRequest()
            {
                AuthToken=BaseApp.AuthToken,
                Current=BaseApp.SignIn.Current,
                action="Submit",
                request_type=itm.EntTypeCode
            };
            var result = await BaseService.GetContent("Purchase","Validate",req);
            dynamic obj = JsonConvert.DeserializeObject(result);
            BaseResponse res = obj.ToObject<BaseResponse>();
            return res;
        }
        #endregion Validate()
        #region OnReSubmitTapped
        /// <summary>
        /// Asks for confirmation first; Cancel returns false and nothing is sent.
        /// </summary>
        async void OnReSubmitTapped(object sender,EventArgs e)
        {
            bool isTnC = await DisplayAlert("TnC","For Staff Purchase, I hereby authorise Talnerex Malaysia to deduct my monthly salary for the approved staff purchase"+
                                                  System.Environment.NewLine+">>>Click [Confirm] to proceed or [Cancel] to review transaction.","Confirm","Cancel");
            if(isTnC)
            {
                IsLoading=true;
                PurchaseItem itm = ((MenuItem)sender).CommandParameter as PurchaseItem;
                BaseResponse res = await Resubmit(itm);
                if(!res.Result.Ok)
                {
                    await DisplayAlert("Alert",res.Result.Message,"OK");
                    IsLoading=false;
                    return;
                }
                // On success the user is told, then the list reloads so the status change shows.
                await DisplayAlert("Alert","Record has been submitted.","OK");
                await BindData();
                IsLoading=false;
            }
        }
        #endregion OnReSubmitTapped
        #region OnWithdrawTapped
        /// <summary>
        /// Withdraws without a confirmation prompt, then reloads on success; a failure shows the
        /// server message and keeps the list as it was.
        /// </summary>
        async void OnWithdrawTapped(object sender,EventArgs e)
        {
            IsLoading=true;
            PurchaseItem itm = ((MenuItem)sender).CommandParameter as PurchaseItem;
            BaseResponse res = await Withdraw(itm);
            if(!res.Result.Ok)
            {
                await DisplayAlert("Alert",res.Result.Message,"OK");
                IsLoading=false;
                return;
            }
            await DisplayAlert("Alert","Record has been withdrawn.","OK");
            await BindData();
            IsLoading=false;
        }
        #endregion OnWithdrawTapped
        #region Withdraw()
        /// <summary>
        /// Identifies the record by its request type and TransNo.
        /// </summary>
        public async Task<BaseResponse> Withdraw(Lorrerex.Solution.Purchase.Api.Items.PurchaseItem itm)
        {
            PurchaseWithdrawRequest req = new PurchaseWithdrawRequest()
            {
                AuthToken=BaseApp.AuthToken,
                Current=BaseApp.SignIn.Current,
                request_type=itm.EntTypeCode,
                trans_no=itm.TransNo
            };
            var result = await BaseService.GetContent("Purchase","WithdrawRequest",req);
            dynamic obj = JsonConvert.DeserializeObject(result);
            BaseResponse res = obj.ToObject<BaseResponse>();
            return res;
        }
        #endregion Withdraw()
        #region FillDdlStatus()
        /// <summary>
        /// Fixed status choices; the empty value for "All" is what GetEmpPurchases sends when no
        /// status filter is wanted.
        /// </summary>
        public void FillDdlStatus()
        {
            ObservableCollection<OptionItem> coll = new ObservableCollection<OptionItem>();

            OptionItem oAll = new OptionItem();
            oAll.Value="";
            oAll.Text="All";
            coll.Add(oAll);

            OptionItem o1 = new OptionItem();
            o1.Value="D";
            o1.Text="Draft";
            coll.Add(o1);

            OptionItem o2 = new OptionItem();
            o2.Value="A";
            o2.Text="Approved";
            coll.Add(o2);

            OptionItem o3 = new OptionItem();
            o3.Value="W";
            o3.Text="Withdrawn";
            coll.Add(o3);

            ddlStatus.ItemsSource=coll;
            // Selecting index 0 ensures GetEmpPurchases always finds a selected item to cast.
            ddlStatus.SelectedIndex = 0;

        }
        #endregion FillDdlStatus()
        #region FillDdlRequestType()
        /// <summary>
        /// Fetches request types from the server and places them after an "All" entry with an empty
        /// value.
        /// </summary>
        public async Task FillDdlRequestType()
        {
            PurchaseGetReqTypesResponse res = await GetRequestTypes();
            ObservableCollection<OptionItem> coll = new ObservableCollection<OptionItem>();
            OptionItem all = new OptionItem();
            all.Value="";
            all.Text="All";
            coll.Add(all);
            // Each key becomes the value sent to the server and each value the shown text, both
            // trimmed of surrounding spaces.
            foreach(KeyValuePair<string,string> item in res.PurchaseTypes)
            {
                all = new OptionItem();
                all.Value= item.Key.Trim();
                all.Text= item.Value.Trim();
                coll.Add(all);
            }
            ddlRequestType.ItemsSource=coll;
            // Preselects "All" so the first BindData has a valid request type.
            ddlRequestType.SelectedIndex = 0;
        }
        #endregion FillDdlRequestType()
        #region GetRequestTypes()
        /// <summary>
        /// Sends only the auth token and current sign-in; the reply's PurchaseTypes maps type codes
        /// to display names.
        /// </summary>
        public async Task<PurchaseGetReqTypesResponse> GetRequestTypes()
        {
            BaseRequest greq = new BaseRequest()
            {
                AuthToken=BaseApp.AuthToken,
                Current=BaseApp.SignIn.Current
            };
            var result = await BaseService.GetContent("Purchase","GetRequestTypes",greq);
            dynamic obj = JsonConvert.DeserializeObject(result);
            PurchaseGetReqTypesResponse res = obj.ToObject<PurchaseGetReqTypesResponse>();
            return res;
        }
        #endregion GetRequestTypes()
        #endregion Methods
    }
}
