/*
 * Shows the lines of one purchase request, or starts a new one, and lets the user add or edit rows
 * and then submit the request. The constructor sets a mode of "add", "edit" or anything else
 * (read-only). OnAppearing runs InitControls and then BindData once, which either fetches a new
 * transaction number and the request-type list, or fills the header labels from the passed item
 * and loads its rows and entitlement figures. Picking a request type, or a row saved on the
 * AddPurchase page, moves the page into edit mode and reloads it. Fields and header labels act as
 * shared state between these steps: later server calls read their values back from the labels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Purchase.Api.Items;
using Lorrerex.Solution.Purchase.Api.Request;
using Lorrerex.Solution.Purchase.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = Xamarin.Forms.MenuItem;
using Index = Lorrerex.Solution.Mobile.App.Index;

namespace Lorrerex.Solution.Mobile.Purchase
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListDetailPurchase : BaseContentPage
    {
        /// <summary>
        /// The purchase being shown; null in add mode until the first row is saved, when it is
        /// fetched by transaction id.
        /// </summary>
        PurchaseItem _purchaseItem;
        /// <summary>
        /// Page mode: "add", "edit", or any other value for read-only display; switched to "edit"
        /// once a row is saved.
        /// </summary>
        string _actionType;
        /// <summary>
        /// Transaction id sent to GetEmpListPurchases; set from the item's Id in BindData or from
        /// the id raised by AddPurchase.
        /// </summary>
        string _trans_id;
        /// <summary>
        /// Raised through OnSucceeded with the string passed in as the sender, not as event data.
        /// </summary>
        public event EventHandler Succeeded;
        /// <summary>
        /// OnFirstLoad starts true so that only the first OnAppearing builds and loads the page;
        /// coming back from a pushed page does not reload, which is left to the Succeeded handlers.
        /// </summary>
        public ListDetailPurchase(PurchaseItem item, Type previousPage,string actionType)
        {
            InitializeComponent();
            _purchaseItem = item;
            PreviousPage = previousPage;
            _actionType = actionType;
            OnFirstLoad = true;
        }

        private void OnSucceeded(string empNo)
        {
            Succeeded?.Invoke(empNo, EventArgs.Empty);
        }
        /// <summary>
        /// Lifecycle override, so it is async void; IsLoading is cleared on every appearance,
        /// including later ones that load nothing.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            IsLoading = true;
            if (OnFirstLoad)
            {

                InitControls();
                await BindData();

                OnFirstLoad = false;
            }

            IsLoading = false;
        }
        /// <summary>
        /// Sets visibility per mode: edit shows the add-row and submit areas, add shows only the
        /// request-type picker, and any other mode shows the read-only header. The picker is also
        /// given zero height so its hidden area takes no space.
        /// </summary>
        private void InitControls()
        {
            BindingContext = this;
            if (_actionType == "edit")
            {
                slAddRow.IsVisible = true;
                slSubmit.IsVisible = true;
                slDdlRequestType.IsVisible = false;
                slDdlRequestType.HeightRequest = 0;
                // The entitlement panel is shown for every type code except "FFI".
                if (lblEntTypeCode.Text != "FFI")
                {
                    slEntitlement.IsVisible = true;
                }
                else
                {
                    slEntitlement.IsVisible = false;
                }
                slLblRequestType.IsVisible = true;
                // An "MFI" type shows the job grade label; every other type shows the category
                // label.
                if (_purchaseItem.EntTypeCode == "MFI")
                {
                    slLblCategory.IsVisible = false;
                    slLblJobGrade.IsVisible = true;
                }
                else
                {
                    slLblCategory.IsVisible = true;
                    slLblJobGrade.IsVisible = false;
                }
            }
            else if (_actionType == "add")
            {
                slDdlRequestType.IsVisible = true;
                slEntitlement.IsVisible = false;
                slLblRequestType.IsVisible = false;
                slAddRow.IsVisible = false;
                slSubmit.IsVisible = false;
                slLblCategory.IsVisible = false;
                slLblJobGrade.IsVisible = false;
            }
            else
            {
                slAddRow.IsVisible = false;
                slSubmit.IsVisible = false;
                slDdlRequestType.IsVisible = false;
                slDdlRequestType.HeightRequest = 0;
                if (lblEntTypeCode.Text != "FFI")
                {
                    slEntitlement.IsVisible = true;
                }
                else
                {
                    slEntitlement.IsVisible = false;
                }
                slLblRequestType.IsVisible = true;
                if (_purchaseItem.EntTypeCode == "MFI")
                {
                    slLblCategory.IsVisible = false;
                    slLblJobGrade.IsVisible = true;
                }
                else
                {
                    slLblCategory.IsVisible = true;
                    slLblJobGrade.IsVisible = false;
                }
            }
        }
        private async void lvListPurchase_Succeed(object sender, EventArgs e)
        {
            IsLoading = true;
            await BindData();
            IsLoading = false;
        }


        /// <summary>
        /// Add mode asks the server for a new transaction number and the request types; otherwise
        /// the header is filled from the item, then the rows and entitlement figures are loaded.
        /// Any exception is shown as an alert rather than thrown.
        /// </summary>
        async Task BindData()
        {
            try
            {
                if (_actionType == "add")
                {
                    var purchaseInitSubmitResponse = await PurchaseInitSubmit();
                    lblTransNo.Text = purchaseInitSubmitResponse.TransNo;
                    FillDdlRequestType(purchaseInitSubmitResponse.PurchaseTypes);
                }
                else
                {
                    if (_purchaseItem != null)
                    {
                        _trans_id = _purchaseItem.Id.ToString().Trim();
                        lblTransNo.Text = _purchaseItem.TransNo;
                        lblEntType.Text = _purchaseItem.EntType;
                        lblEntTypeCode.Text = _purchaseItem.EntTypeCode;
                        lblCategory.Text = _purchaseItem.Category;
                        lblJobGrade.Text = _purchaseItem.JobGrade;
                        lblEligibleMtd.Text = _purchaseItem.EligibleMtd;
                    }

                    var viewResponse = await GetEmpListPurchases();

                    // A failed list result shows the server message and stops, so the rows and
                    // entitlement figures are left unchanged.
                    if (!viewResponse.Result.Ok)
                    {
                        await DisplayAlert("Alert", viewResponse.Result.Message, "OK");
                        return;
                    }


                    lvListPurchase.ItemsSource = viewResponse.purchasesList;
                    // The entitlement call reads its type code and eligible method from the labels
                    // just filled above, so the header must be filled first.
                    var response = await GetEntitlement(lblEntTypeCode.Text, lblEligibleMtd.Text);
                    lblLast.Text = response.LastMonthBalance;
                    lblEntitle.Text = response.Entitlement;
                    lblFf.Text = response.Forfeit;
                    lblYtd.Text = response.YtdEntitlement;
                    // Shows approved plus draft as one decimal figure, e.g. Approved 120.50 and
                    // Draft 30 give 150.50.
                    lblAD.Text = (Convert.ToDecimal(response.Approved) + Convert.ToDecimal(response.Draft)).ToString();
                    lblBal.Text = response.Balance;

                    // Unless the eligible method is "M", the last-month, YTD and forfeit panels
                    // are hidden and grid columns 0, 2 and 3 are set to zero width, so the
                    // remaining columns take their space.
                    if (lblEligibleMtd.Text != "M")
                    {
                        slLast.IsVisible = false;
                        grEnt.ColumnDefinitions[0].Width = 0;
                        slYtd.IsVisible = false;
                        grEnt.ColumnDefinitions[2].Width = 0;
                        slFf.IsVisible = false;
                        grEnt.ColumnDefinitions[3].Width = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Each server call below follows one pattern: build a request with the auth token and
        /// current sign-in, call BaseService.GetContent with a controller and action name, parse
        /// the returned JSON string into a dynamic token and convert it with ToObject to the typed
        /// response.
        /// </summary>
        public async Task<PurchaseViewListResponse> GetEmpListPurchases()
        {
            var request = new PurchaseViewListRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                trans_id = _trans_id
            };

            var response = await BaseService.GetContent("Purchase", "GetEmpListPurchase", request);

            dynamic payload = JsonConvert.DeserializeObject(response);
            var purchases = payload.ToObject<PurchaseViewListResponse>();

            return (PurchaseViewListResponse)purchases;
        }

        /// <summary>
        /// Used only after the first row is saved in add mode, to load the purchase by the new
        /// transaction id.
        /// </summary>
        public async Task<PurchaseViewResponse> GetEmpPurchases(string transId)
        {
            var request = new PurchaseViewRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                transId = transId
            };

            var response = await BaseService.GetContent("Purchase", "GetEmpPurchase", request);

            dynamic payload = JsonConvert.DeserializeObject(response);
            var purchases = payload.ToObject<PurchaseViewResponse>();

            return (PurchaseViewResponse)purchases;
        }

        /// <summary>
        /// The request type passed here is the entitlement type code, not the display text.
        /// </summary>
        public async Task<PurchaseEntitlementResponse> GetEntitlement(string requestType, string eligibleMtd)
        {
            var request = new PurchaseEntitlementRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                RequestType = requestType,
                EligibleMtd = eligibleMtd
            };

            var response = await BaseService.GetContent("Purchase", "GetEntitlement", request);

            dynamic payload = JsonConvert.DeserializeObject(response);
            var entitlement = payload.ToObject<PurchaseEntitlementResponse>();

            return (PurchaseEntitlementResponse)entitlement;
        }


        /// <summary>
        /// Pull-to-refresh handler; BindData catches its own exceptions, so EndRefresh is reached
        /// and the spinner stops after a failed load too.
        /// </summary>
        private async void lvListPurchase_Refreshing(object sender, EventArgs e)
        {
            await BindData();
            lvListPurchase.EndRefresh();
        }

        /// <summary>
        /// Sends only the auth token and sign-in; the response carries the new transaction number
        /// and the request types as a code-to-text dictionary.
        /// </summary>
        public async Task<PurchaseInitSubmitResponse> PurchaseInitSubmit()
        {
            var request = new BaseRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current
            };

            var response = await BaseService.GetContent("Purchase", "PurchaseInitSubmit", request);

            dynamic payload = JsonConvert.DeserializeObject(response);
            var purchaseInitSubmitResponse = payload.ToObject<PurchaseInitSubmitResponse>();

            return (PurchaseInitSubmitResponse)purchaseInitSubmitResponse;
        }

        /// <summary>
        /// Index 0 is a "Please Select" placeholder with an empty Value. A pair such as key " A1 "
        /// and value " Type A " becomes Value "A1" and Text "Type A" at index 1, after trimming.
        /// </summary>
        private void FillDdlRequestType(Dictionary<string, string> pairs)
        {
            var ddlRequestTypeItem = new ObservableCollection<OptionItem>();
            var item = new OptionItem();
            item.Value = "";
            item.Text = "Please Select";
            ddlRequestTypeItem.Add(item);
            foreach (var pair in pairs)
            {
                item = new OptionItem();
                item.Value = (pair.Key).Trim();
                item.Text = (pair.Value).Trim();
                ddlRequestTypeItem.Add(item);
            }
            ddlRequestType.ItemsSource = ddlRequestTypeItem;
            // Selecting the placeholder raises the selection handler, which ignores it because its
            // Value is empty.
            ddlRequestType.SelectedIndex = 0;
        }
        /// <summary>
        /// For a real request type, it asks the server whether that type may be chosen; if so it
        /// hides the picker, shows the header and add-row areas, fills category, job grade and
        /// eligible method from the reply and loads the entitlement figures as BindData does.
        /// </summary>
        private async void ddlRequestType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = (PickerLine)sender;
            var selectedIndex = item.SelectedIndex;
            var ddlRequestTypeItem = (ObservableCollection<OptionItem>)ddlRequestType.ItemsSource;
            var selectedItem = ddlRequestTypeItem[selectedIndex];
            if (!string.IsNullOrEmpty(selectedItem.Value))
            {
                lblEntType.Text = selectedItem.Text;
                lblEntTypeCode.Text = selectedItem.Value;
                var purchaseSelectResponse = await RequestTypeSelectedSubmit(lblEntTypeCode.Text);

                // A rejected type hides submit and returns with the picker still visible, so
                // another type can be picked.
                if (!purchaseSelectResponse.Result.Ok)
                {
                    await DisplayAlert("Alert", purchaseSelectResponse.Result.Message, "OK");
                    slSubmit.IsVisible = false;
                    return;
                }

                slDdlRequestType.IsVisible = false;
                slDdlRequestType.HeightRequest = 0;
                // Same visibility rules as InitControls, applied here because the type code is
                // known only now.
                if (lblEntTypeCode.Text != "FFI")
                {
                    slEntitlement.IsVisible = true;
                }
                else
                {
                    slEntitlement.IsVisible = false;
                }
                slLblRequestType.IsVisible = true;
                slAddRow.IsVisible = true;
                lblCategory.Text = purchaseSelectResponse.item.effectiveCategory;
                lblJobGrade.Text = purchaseSelectResponse.item.effectiveJobGrade;
                lblEligibleMtd.Text = purchaseSelectResponse.item.eligible_mtd;
                if (lblEntTypeCode.Text == "MFI")
                {
                    slLblCategory.IsVisible = false;
                    slLblJobGrade.IsVisible = true;
                }
                else
                {
                    slLblCategory.IsVisible = true;
                    slLblJobGrade.IsVisible = false;
                }

                var response = await GetEntitlement(lblEntTypeCode.Text, lblEligibleMtd.Text);
                lblLast.Text = response.LastMonthBalance;
                lblEntitle.Text = response.Entitlement;
                lblFf.Text = response.Forfeit;
                lblYtd.Text = response.YtdEntitlement;
                lblAD.Text = (Convert.ToDecimal(response.Approved) + Convert.ToDecimal(response.Draft)).ToString();
                lblBal.Text = response.Balance;

                if (lblEligibleMtd.Text != "M")
                {
                    slLast.IsVisible = false;
                    grEnt.ColumnDefinitions[0].Width = 0;
                    slYtd.IsVisible = false;
                    grEnt.ColumnDefinitions[2].Width = 0;
                    slFf.IsVisible = false;
                    grEnt.ColumnDefinitions[3].Width = 0;
                }
            }
        }


        /// <summary>
        /// The server's reply supplies the effective category, job grade and eligible method for
        /// the chosen type.
        /// </summary>
        public async Task<PurchaseSelectResponse> RequestTypeSelectedSubmit(string request_type)
        {
            var request = new PurchaseSelectRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                request_type = request_type
            };

            var response = await BaseService.GetContent("Purchase", "RequestTypeSelectedSubmit", request);

            dynamic payload = JsonConvert.DeserializeObject(response);
            var purchaseItem = payload.ToObject<PurchaseSelectResponse>();

            return (PurchaseSelectResponse)purchaseItem;
        }

        /// <summary>
        /// Opens AddPurchase for a new row, passing the header values from the labels and a null
        /// item.
        /// </summary>
        void btnAddRow_Clicked(object sender, EventArgs e)
        {

            IsLoading = true;
            AddPurchase addPurchase = new AddPurchase(lblTransNo.Text,lblEligibleMtd.Text,lblEntTypeCode.Text, lblJobGrade.Text, lblCategory.Text,null,typeof(ListDetailPurchase))
            {
                Title = "Add Record",
            };
            // AddPurchase raises Succeeded with the transaction id as the sender. The page then
            // switches to edit mode, and in add mode, where no item exists yet, it loads the
            // purchase by that id and keeps the first one, so BindData and Resubmit have an item
            // to use.
            addPurchase.Succeeded += async (trans_id, re) =>
            {
                _trans_id = trans_id.ToString();
                _actionType = "edit";
                slSubmit.IsVisible = true;
                if(_purchaseItem == null)
                {
                    var response = await GetEmpPurchases(trans_id.ToString());
                    _purchaseItem = response.purchases[0];
                }
                await BindData();
            };
            Navigation.PushAsync(addPurchase);
            IsLoading = false;
        }

        /// <summary>
        /// Runs for each list cell when its binding context changes; cells without a
        /// PurchaseDetailItem get no menu.
        /// </summary>
        void lvListPurchase_OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
            if (BindingContext == null || lvListPurchase.ItemsSource == null)
            {
                return;
            }
            var viewCell = (ViewCell)sender;

            if ((PurchaseDetailItem)viewCell.BindingContext == null)
            {
                return;
            }

            // Clearing first keeps a single Edit action when the same cell is bound more than
            // once.
            viewCell.ContextActions.Clear();

            MenuItem editMenu = new MenuItem { Text = "Edit" };
            // Binding to "." makes the command parameter the cell's own PurchaseDetailItem, which
            // OnEditTapped reads.
            editMenu.SetBinding(MenuItem.CommandParameterProperty, ".");
            editMenu.Clicked += OnEditTapped;
            viewCell.ContextActions.Add(editMenu);

        }

        /// <summary>
        /// Opens AddPurchase with the tapped row so it can be edited, and reloads the page when
        /// that page reports success.
        /// </summary>
        void OnEditTapped(object sender, EventArgs e)
        {
            IsLoading = true;
            var item = ((MenuItem)sender).CommandParameter as PurchaseDetailItem;
            AddPurchase detailListPurchase = new AddPurchase(lblTransNo.Text, lblEligibleMtd.Text, lblEntTypeCode.Text, lblJobGrade.Text, lblCategory.Text, item,typeof(ListDetailPurchase))
            {
                Title = "Add Record",
            };
            detailListPurchase.Succeeded += async (success, re) =>
            {
                await BindData();
            };

            Navigation.PushAsync(detailListPurchase);
            IsLoading = false;
        }

        /// <summary>
        /// An empty request-type label is taken to mean no record exists yet, so only a prompt is
        /// shown.
        /// </summary>
        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(lblEntType.Text))
            {
                var sure = await DisplayAlert("TnC", "For Staff Purchase, I hereby authorise Example Trading Company to deduct my monthly salary for the approved staff purchase" + Environment.NewLine + ">>>Click [Confirm] to proceed or [Cancel] to review transaction.", "Confirm","Cancel");
                if (sure)
                {
                    // Resubmit is given the current purchase item; a failed result shows the
                    // server message and leaves the page as it is.
                    var baseResponse = await Resubmit(_purchaseItem);
                    if (!baseResponse.Result.Ok)
                    {
                        await DisplayAlert("Alert", baseResponse.Result.Message, "OK");
                        return;
                    }

                    await DisplayAlert("Alert", "Save Successful", "OK");
                    // After a successful submit, a "ViewRequest" menu item for the signed-in
                    // user's role is built and sent as a "MenuItemTapped" message, so any
                    // subscriber to that message can switch to the view-request screen.
                    var viewRequest = new Lorrerex.Solution.Api.Items.MenuItem
                    {
                        Role = BaseApp.SignIn.Current.Role,
                        Tag = "ViewRequest",
                        ItemName = "View Request",
                    };

                    MessagingCenter.Send<Index, Lorrerex.Solution.Api.Items.MenuItem>(new Index(),"MenuItemTapped", viewRequest);
                }
                
            }
            else
            {
                await DisplayAlert("Alert", "Please save your record before proceed to the next step.", "OK");
            }
        }
    }
}
