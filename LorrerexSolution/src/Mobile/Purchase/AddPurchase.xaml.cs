/*
 * Runs the add-or-edit form for one purchase line. The constructor stores the caller's context,
 * and the first OnAppearing runs BindData once; BindData loads the festive description and
 * material list through Post and, when editing, preselects the line's values. Picking a material
 * fetches its unit. Saving checks the quantity, posts the whole line, raises Succeeded and pops
 * the page. Post stamps the sign-in token and the signed-in Current value onto every request
 * before sending it to the Purchase module.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Purchase.Api.Items;
using Lorrerex.Solution.Purchase.Api.Request;
using Lorrerex.Solution.Purchase.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Actions = Lorrerex.Solution.Purchase.Resource.Actions;
using Message = Lorrerex.Solution.Purchase.Resource.Message;

namespace Lorrerex.Solution.Mobile.Purchase
{
    /// <summary>
    /// Adds one line to a purchase request, or edits the given line: pick the material, see its
    /// unit, enter the quantity and save. Succeeded passes the request's id as the sender.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPurchase : BaseContentPage
    {
        string _transNo;
        string _eligibleMtd;
        string _entTypeCode;
        string _jobGrade;
        string _category;
        /// <summary>
        /// Every read of _item goes through ?., so a new line sends null detail_id,
        /// product_category, documentType and orderReason and an existingQuantity of 0.
        /// </summary>
        PurchaseDetailItem _item;
        /// <summary>
        /// The sender is a string, not this page, so handlers must read it as a string.
        /// </summary>
        public event EventHandler Succeeded;

        public AddPurchase(string transNo, string eligibleMtd, string entTypeCode, string jobGrade, string category, PurchaseDetailItem item, Type previousPage)
        {
            InitializeComponent();
            _transNo = transNo;
            _eligibleMtd = eligibleMtd;
            _entTypeCode = entTypeCode;
            _jobGrade = jobGrade;
            _category = category;
            // A null item means a new line.
            _item = item;
            PreviousPage = previousPage;
            // Set here so only the first OnAppearing loads data; returning to the page later keeps
            // what the user entered.
            OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            IsLoading = true;
            if (OnFirstLoad)
            {
                await BindData();
                // Cleared even when BindData failed, because BindData swallowed the error; a
                // failed load is not retried on the next appearance.
                OnFirstLoad = false;
            }
            IsLoading = false;
        }

        async Task BindData()
        {
            try
            {
                lblTransNo.Text = _transNo;
                var init = await Post<PurchaseAddInitResponse>(Actions.PurchaseAddInit, new PurchaseSelectRequest { request_type = _entTypeCode });
                lblFestiveDesc.Text = init.festive_desc;

                var materials = await Post<PurchaseGetMaterialIdResponse>(Actions.GetMaterialId, new PurchaseGetMaterialIdRequest { request_type = _entTypeCode, productCategoryCode = _item?.ProductCategory });
                // Each pair's key becomes the option's Value and its text the Text; a null
                // MaterialIds makes Select throw, which the catch below turns into an alert.
                var options = new ObservableCollection<OptionItem>(materials.MaterialIds.Select(o => new OptionItem { Value = o.Key, Text = o.Value }));
                ddlMaterialId.ItemsSource = options;

                // An edited line shows its material, unit and quantity.
                if (_item != null)
                {
                    // Matched on Value; when no option carries the line's MaterialId, SelectedItem
                    // stays null.
                    ddlMaterialId.SelectedItem = options.FirstOrDefault(o => o.Value == _item.MaterialId);
                    lblUnit.Text = _item.Unit;
                    txtQuantity.Text = _item.Quantity.ToString();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        async void ddlMaterialId_SelectedIndexChanged(object sender, EventArgs e)
        {
            var material = ddlMaterialId.SelectedItem as OptionItem;
            if (material == null) return;
            try
            {
                var response = await Post<PurchaseGetUnitResponse>(Actions.GetUnit, new PurchaseGetUnitRequest { MaterialId = material.Value });
                // This unit is the one later sent as unit on save.
                lblUnit.Text = response.Unit;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            // Checked before IsLoading is set, so a rejected quantity shows the alert with no
            // request and no spinner.
            if (txtQuantity.Text.ToInt() <= 0)
            {
                await DisplayAlert("Alert", Message.InputQuantity, "OK");
                return;
            }

            IsLoading = true;
            try
            {
                // Editing a line of 5 to 8 sends existingQuantity 5 and currentQuantity 8; a new
                // line of 8 sends 0 and 8. material_id is null when nothing is selected.
                var request = new PurchaseSaveRequest
                {
                    detail_id = _item?.Id?.ToString(),
                    material_id = (ddlMaterialId.SelectedItem as OptionItem)?.Value,
                    RequestType = _entTypeCode,
                    product_category = _item?.ProductCategory,
                    TransNo = _transNo,
                    existingQuantity = _item?.Quantity ?? 0,
                    EligibleMtd = _eligibleMtd,
                    currentQuantity = txtQuantity.Text.ToInt(),
                    Category = _category,
                    documentType = _item?.DocumentType,
                    unit = lblUnit.Text,
                    orderReason = _item?.OrderReason,
                    JobGrade = _jobGrade
                };
                // The reply's Id is the request's id, which the list page reloads by.
                var response = await Post<BaseResponse>(Actions.SavePurchase, request);
                // On a refused save the server's message is shown and the page stays open; the
                // finally block still clears IsLoading.
                if (!response.Result.Ok)
                {
                    await DisplayAlert("Alert", response.Result.Message, "OK");
                    return;
                }

                // Raised before PopAsync, so listeners run while this page is still on the
                // navigation stack.
                Succeeded?.Invoke(response.Id.ToString(), EventArgs.Empty);
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Fills AuthToken and Current on the passed request object itself before sending, so
        /// callers need not set them.
        /// </summary>
        async Task<T> Post<T>(string action, BaseRequest request)
        {
            request.AuthToken = BaseApp.AuthToken;
            request.Current = BaseApp.SignIn.Current;

            var response = await BaseService.GetContent("Purchase", action, request);

            // Parsed without a target type first, giving a dynamic JSON value that is then
            // converted to T.
            dynamic payload = JsonConvert.DeserializeObject(response);
            return (T)payload.ToObject<T>();
        }
    }
}
