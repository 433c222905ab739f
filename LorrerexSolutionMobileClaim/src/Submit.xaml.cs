/*
 * Runs the form for entering or editing a claim. On first appearance it gets a transaction number,
 * fills the employee picker and loads the signed-in profile. Choosing an employee loads the claim
 * codes. Choosing a claim code validates it, initialises the claim on the server, adds a row and
 * renders the newest detail group as field templates. Saving checks required fields and sends
 * SaveRow, then switches to a read-only view with EDIT and SUBMIT. Every server call sends the
 * auth token and current sign-in, and replaces the shared _claim, _templates and _details with
 * what comes back.
 */
using Newtonsoft.Json;

using NCalc;

using Plugin.Share;
using Plugin.Share.Abstractions;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Claim.Api.Items;
using Lorrerex.Solution.Claim.Api.Params;
using Lorrerex.Solution.Claim.Api.Request;
using Lorrerex.Solution.Claim.Api.Response;
using Lorrerex.Solution.Mobile.App;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Index = Lorrerex.Solution.Mobile.App.Index;

namespace Lorrerex.Solution.Mobile.Claim
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Submit : BaseContentPage
   {
      #region Field

      /// <summary>
      /// Type of the page that opened this one. It stays null when none is given, and
      /// btnOKButton_Clicked picks its navigation path from it.
      /// </summary>
      private System.Type _page;
      /// <summary>
      /// Current claim, replaced by most server responses. CreateTransNo creates it unless an
      /// existing claim is passed in for editing.
      /// </summary>
      private ClaimItem _claim;
      private EntitlementItem _entitlement;
      private ObservableCollection<EmpItem> _emps;
      private ObservableCollection<OptionItem> _claimCodes;
      /// <summary>
      /// _templates and _details go back to the server with each DoAction and are replaced from its
      /// response. The handlers and BindControls only read _details.Last(), the newest group.
      /// </summary>
      private ObservableCollection<ClaimDetailItem> _templates;
      /// <summary>
      /// Group fields tie each field to a sub claim code and say whether it is required.
      /// ddlSubClaim_SelectedIndexChanged reads them.
      /// </summary>
      private ObservableCollection<GroupFieldItem> _groupFields;
      private ObservableCollection<ClaimDetailGroupItem> _details;
      /// <summary>
      /// Filled from the profile by GetEmpData and used only in the share message.
      /// </summary>
      private string _empName;
      private string _empDepartment;
      private string _empOccupation;
      /// <summary>
      /// True when the page is built with an existing claim. The picker handlers then return early,
      /// and CreateTransNo reuses the claim's number; Reset clears the flag.
      /// </summary>
      private bool _onEdit = false;

      #endregion

      #region Event

      /// <summary>
      /// Raised with the claim's EmpNo string as sender rather than the page.
      /// </summary>
      public event EventHandler Succeed;

      #endregion

      #region Constructor

      public Submit()
      {
         Init();
      }

      public Submit(System.Type page)
      {
         Init(page);
      }

      public Submit(System.Type page, ClaimItem claim)
      {
         Init(page, claim);
      }

      /// <summary>
      /// Page and claim are kept only when non-null. OnFirstLoad makes the loading in OnAppearing
      /// run once.
      /// </summary>
      private void Init(System.Type page = null, ClaimItem claim = null)
      {
         InitializeComponent();

         if (page != null)
         {
            _page = page;
         }

         if (claim != null)
         {
            _claim = claim;
            _onEdit = true;
         }

         this.OnFirstLoad = true;
      }

      #endregion

      #region Event

      /// <summary>
      /// CreateTransNo must run first because it sets _claim, or shows the number in edit mode.
      /// FillDdlEmp sets _emps, which ReInitControls searches.
      /// </summary>
      protected override async void OnAppearing()
      {
         this.IsLoading = true;

         if (this.OnFirstLoad)
         {
            await CreateTransNo();
            await FillDdlEmp();
            await GetEmpData();

            if (_onEdit)
            {
               await ReInitControls();
            }

            // Cleared so that coming back from another page does not reload the form and lose
            // entries.
            this.OnFirstLoad = false;
         }

         base.OnAppearing();
         this.IsLoading = false;
      }

      /// <summary>
      /// Splits group fields by the current SUBCODE value. Example: SUBCODE "X" with group fields
      /// F1 for X and F2 for Y makes F1 editable with its required flag, while F2 becomes
      /// read-only, optional and cleared. Fields in no group are left alone. Nothing changes unless
      /// both lists are non-empty.
      /// </summary>
      private void ddlSubClaim_SelectedIndexChanged(object sender, EventArgs e)
      {
         var details = _details.Last();

         var visibles = new ObservableCollection<GroupFieldItem>();
         var invisibles = new ObservableCollection<GroupFieldItem>();

         if (_groupFields.Any() && details.Any(o => o.FieldName == "SUBCODE"))
         {
            string subClaim = details.First(o => o.FieldName == "SUBCODE").Value;
            visibles = new ObservableCollection<GroupFieldItem>(_groupFields.Where(o => o.SubClaim == subClaim));
            invisibles = new ObservableCollection<GroupFieldItem>(_groupFields.Where(o => o.SubClaim != subClaim));
         }

         if (visibles.Any() && invisibles.Any())
         {
            foreach (var field in details)
            {
               if (visibles.Any(o => o.Field == field.FieldName))
               {
                  field.Editable = true;
                  // The required flag comes from the first group field matching the name.
                  field.Mandatory = visibles.First(o => o.Field == field.FieldName).IsRequired.ToBoolean();
               }
               else if (invisibles.Any(o => o.Field == field.FieldName))
               {
                  field.Editable = false;
                  field.Mandatory = false;
                  // Clearing the value means data typed for another sub claim is not saved.
                  field.Value = null;
               }
            }

            // Rebuilds in entry mode so the templates show the new Editable and Mandatory flags.
            BindControls(false, false);
         }
      }

      /// <summary>
      /// Computes GST by putting the receipt amount in place of RECEIPT_AMOUNT in the NCalc
      /// formula. Example: formula "RECEIPT_AMOUNT * 0.06" with value "100" evaluates "100 * 0.06"
      /// and stores "6.00". Formatting with "#,##0.00" turns 1234.5 into "1,234.50".
      /// </summary>
      private void txtReceiptAmount_Unfocused(object sender, EventArgs e)
      {
         var details = _details.Last();

         if (!details.Any(o => o.FieldName == "GST_AMOUNT"))
         {
            return;
         }

         var detailGstAmount = details.First(o => o.FieldName == "GST_AMOUNT");
         var detailReceiptAmount = details.First(o => o.FieldName == "RECEIPT_AMOUNT");

         string gstFormula = detailReceiptAmount.GstFormula;

         if (string.IsNullOrEmpty(gstFormula))
         {
            return;
         }

         if (string.IsNullOrEmpty(detailReceiptAmount.Value))
         {
            return;
         }

         // The replacement is textual, so every occurrence of the token gets the value.
         gstFormula = gstFormula.Replace("RECEIPT_AMOUNT", detailReceiptAmount.Value);

         try
         {
            Expression ex = new Expression(gstFormula);
            var gstAmount = ex.Evaluate().ToDouble();

            detailGstAmount.Value = gstAmount.ToString("#,##0.00");
         }
         catch (System.Exception)
         {
            // An amount the formula can't read leaves no GST, not the last amount's.
            detailGstAmount.Value = null;
         }
      }

      /// <summary>
      /// Re-renders the current group in entry mode with the edit flag, which swaps EDIT/SUBMIT for
      /// RESET/SAVE.
      /// </summary>
      private void btnEdit_Clicked(object sender, EventArgs e)
      {
         this.IsLoading = true;

         BindControls(false, true);

         this.IsLoading = false;
      }

      /// <summary>
      /// Needs all three fields present and both date and currency filled. It then asks the server
      /// for the rate on that date. Being async void, it must catch errors itself, so they are
      /// shown as alerts.
      /// </summary>
      private async void txtExchangeRate_Changed(object sender, EventArgs e)
      {
         var detail = _details.Last();

         if (!detail.Any(o => o.FieldName == "MEDICAL_DATE"))
         {
            return;
         }

         if (!detail.Any(o => o.FieldName == "CURRENCY_CODE"))
         {
            return;
         }

         if (!detail.Any(o => o.FieldName == "EXCHANGE_RATE"))
         {
            return;
         }

         var receiptDate = detail.First(o => o.FieldName == "MEDICAL_DATE");
         var currencyCode = detail.First(o => o.FieldName == "CURRENCY_CODE");
         var exchangeRate = detail.First(o => o.FieldName == "EXCHANGE_RATE");

         if (string.IsNullOrEmpty(receiptDate.Value))
         {
            return;
         }

         if (string.IsNullOrEmpty(currencyCode.Value))
         {
            return;
         }

         try
         {
            var response = await GetExchangeRate(receiptDate.Value, currencyCode.Value);
            exchangeRate.Value = response.ExchangeRate;
         }
         catch (System.Exception ex)
         {
            await DisplayAlert("Alert", ex.Message, "OK");
         }
      }

      #endregion

      #region Event Handler

      /// <summary>
      /// Ignored in edit mode, where ReInitControls sets the selection in code. Setting
      /// SelectedIndex in FillDdlEmp also raises this handler, so the first employee's claim codes
      /// load without user input.
      /// </summary>
      private async void ddlEmployee_SelectedIndexChanged(object sender, EventArgs e)
      {
         this.IsLoading = true;

         if (_onEdit)
         {
            this.IsLoading = false;
            return;
         }

         // An index of -1 arrives when Reset clears the picker.
         var selectedIndex = (sender as Xamarin.Forms.Picker).SelectedIndex;

         if (selectedIndex < 0)
         {
            this.IsLoading = false;
            return;
         }

         var emp = (ddlEmployee.ItemsSource as ObservableCollection<EmpItem>)[selectedIndex];

         // Copying the employee onto _claim puts it in the GetClaimCodes request.
         _claim.EmpNo = emp.EmpNo;
         _claim.EmpName = emp.EmpName;

         await FillDdlClaimCode();

         this.IsLoading = false;
      }

      /// <summary>
      /// Runs Validate, locks both pickers, calls InitClaim, then AddRow, and finally renders in
      /// entry mode. Any failure stops the chain with the pickers left as they are. Once locked,
      /// they stay locked until Reset.
      /// </summary>
      private async void ddlClaimCode_SelectedIndexChanged(object sender, EventArgs e)
      {
         this.IsLoading = true;

         if (_onEdit)
         {
            this.IsLoading = false;
            return;
         }

         var selectedIndex = (sender as Xamarin.Forms.Picker).SelectedIndex;

         if (selectedIndex < 0)
         {
            this.IsLoading = false;
            return;
         }

         var code = (ddlClaimCode.ItemsSource as ObservableCollection<OptionItem>)[selectedIndex];

         _claim.ClaimCode = code.Value;
         _claim.ClaimDesc = code.Text;

         bool success = await Validate();

         if (!success)
         {
            this.IsLoading = false;
            return;
         }

         ddlEmployee.IsEnabled = false;
         ddlClaimCode.IsEnabled = false;

         success = await BindClaim();

         if (!success)
         {
            this.IsLoading = false;
            return;
         }

         success = await AddRecord();

         if (!success)
         {
            this.IsLoading = false;
            return;
         }

         BindControls(false, false);
         this.IsLoading = false;
      }

      private void btnReset_Clicked(object sender, EventArgs e)
      {
         this.IsLoading = true;

         Reset();

         this.IsLoading = false;
      }

      /// <summary>
      /// Mandatory also fills defaults for blank optional numbers before SaveRow sends them. On
      /// success the form switches to view mode and Succeed is raised.
      /// </summary>
      private async void btnSave_Clicked(object sender, EventArgs e)
      {
         this.IsLoading = true;

         bool success = await Mandatory();

         if (!success)
         {
            this.IsLoading = false;
            return;
         }

         success = await SaveRecord();

         if (!success)
         {
            this.IsLoading = false;
            return;
         }

         BindControls(true, false);
         await DisplayAlert("Alert", "Record has been saved.", null, "OK");

         OnSucceed();

         this.IsLoading = false;
      }

      private async void btnSubmit_Clicked(object sender, EventArgs e)
      {
         this.IsLoading = true;
         bool success = await SubmitClaim();
         this.IsLoading = false;

         if (!success) return;

         // The popup is shown only when SubmitClaim reports success; its alerts have already been
         // shown otherwise.
         popupImageView.IsVisible = true;
      }

      private void OnSucceed()
      {
         Succeed?.Invoke(_claim.EmpNo, EventArgs.Empty);
      }

      /// <summary>
      /// Reads MEDICAL_DATE from the first detail group, not the last one the other handlers use.
      /// The employee number comes from the sign-in, while name, department and occupation come
      /// from GetEmpData.
      /// </summary>
      private void btnShareButton_Clicked(object sender, EventArgs e)
      {
         var MedicalDates = _details.First().Where(m => m.FieldName == "MEDICAL_DATE").ToList();
         var medicalDate = MedicalDates[0].Value;

         string message = "Claim Applied" + "\n" +
                          _claim.ClaimDesc + "\n" +
                          BaseApp.SignIn.EmpNo + "\n" +
                          _empName + "\n" +
                          _empDepartment + "\n" +
                          _empOccupation + "\n" +
                          "Trans No : " + _claim.TransNo + "\n" +
                          "Claim Date : " + medicalDate;

         CrossShare.Current.Share(new ShareMessage
         {
            Text = message,
         });
      }

      /// <summary>
      /// When opened with no page, it resets the form and sends MenuItemTapped to open the claim
      /// view; the "emp" role adds a Pending status filter. When opened from View, it raises
      /// Succeed, resets and pops back. Any other page type does nothing.
      /// </summary>
      private void btnOKButton_Clicked(object sender, EventArgs e)
      {
         if (_page == null)
         {
            var menu = new Api.Items.MenuItem
            {
               Role = BaseApp.SignIn.Current.Role,
               Tag = "ClaimView",
               ItemName = "View Claim",
               EmpNo = _claim.EmpNo
            };

            if (BaseApp.SignIn.Current.Role == "emp")
               menu.Status = "Pending";

            Reset();
            MessagingCenter.Send<Index, Api.Items.MenuItem>(new Index(), "MenuItemTapped", menu);
         }
         else if (_page == typeof(View))
         {
            OnSucceed();
            Reset();
            Navigation.PopAsync();
         }
      }

      #endregion
      /// <summary>
      /// Keeps the first employee of the profile response. Any failure, including an empty list,
      /// leaves the three fields as they were without an alert.
      /// </summary>
      public async Task GetEmpData()
      {
         try
         {
            EmpResponse response = await GetEmpProfile();
            IEnumerable<EmpItem> _emps = response.Emps;
            EmpItem emp = _emps.FirstOrDefault();
            _empDepartment = emp.Department;
            _empOccupation = emp.Occupation;
            _empName = emp.EmpName;
         }
         catch (Exception)
         {
         }
      }
      #region Private Method

      /// <summary>
      /// Rebuilds slTemplate from the newest group, with one SubmitTemplate per visible detail
      /// wired to the three field handlers. In view mode it adds EDIT and, when allowed, SUBMIT.
      /// Otherwise it adds RESET under the conditions below, plus a save button.
      /// </summary>
      private void BindControls(bool view = false, bool edit = false)
      {
         slTemplate.BindingContext = _details.Last();
         // Clearing drops the previous templates and buttons, so handlers are wired only on the
         // new ones.
         slTemplate.Children.Clear();

         foreach (var detail in _details.Last())
            if (detail.Visible)
            {
               var template = new SubmitTemplate(this.BaseApp, _claim, detail, view, edit);
               template.SubClaimSelectedIndexChanged += ddlSubClaim_SelectedIndexChanged;
               template.ReceiptAmountUnfocused += txtReceiptAmount_Unfocused;
               template.ExchangeRateChanged += txtExchangeRate_Changed;

               slTemplate.Children.Add(template);
            }

         if (view)
         {
            var edit_button = new Button()
            {
               Text = "EDIT"
            };

            edit_button.Clicked += btnEdit_Clicked;

            slTemplate.Children.Add(edit_button);
            
            // Same as !_onEdit || _claim.AllowSubmit: new claims always get SUBMIT, edited ones
            // only when the server allows it.
            if (!_onEdit || (_onEdit && _claim.AllowSubmit))
            {
               var submit_button = new Button
               {
                  Text = "SUBMIT",
                  BackgroundColor = Xamarin.Forms.Color.FromHex("#30A726"),
                  TextColor = Xamarin.Forms.Color.FromHex("#ffffff")
               };

               submit_button.Clicked += btnSubmit_Clicked;
               slTemplate.Children.Add(submit_button);   
            }
         }
         else
         {
            // Pickers are disabled only after Validate passes, so RESET appears once a claim is
            // bound. A "sup" editing an existing claim gets no RESET.
            if ((!ddlEmployee.IsEnabled || !ddlClaimCode.IsEnabled) &&
               (!_onEdit || (_onEdit && BaseApp.SignIn.Current.Role != "sup")))
            {
               var reset_button = new Button()
               {
                  Text = "RESET",
               };

               reset_button.Clicked += btnReset_Clicked;
               slTemplate.Children.Add(reset_button);
            }

            var save_button = new Button
            {
               Text = _claim.Status == "P" ? "SAVE" : "SAVE AS DRAFT",
            };

            save_button.Clicked += btnSave_Clicked;
            slTemplate.Children.Add(save_button);
         }
      }

      /// <summary>
      /// _claim must be nulled and _onEdit cleared before CreateTransNo, or it would reuse the old
      /// number. Setting the pickers to -1 raises their handlers, which return at the index check.
      /// </summary>
      private async void Reset()
      {
         ddlEmployee.IsEnabled = true;
         ddlClaimCode.IsEnabled = true;
         lblEntitlement.Text = "";
         lblTaken.Text = "";
         lblBalance.Text = "";
         lblPending.Text = "";
         lblTransNo.Text = "";
         ddlEmployee.SelectedIndex = -1;
         ddlClaimCode.SelectedIndex = -1;
         slTemplate.Children.Clear();
        _claim = null;
        _entitlement = null;
        _emps = null;
        _claimCodes = null;
        _templates = null;
        _groupFields = null;
        _details = null;
         _onEdit = false;
         await CreateTransNo();
         await FillDdlEmp();
      }

      /// <summary>
      /// Selects the stored employee and code, then runs Validate and InitClaim without AddRow,
      /// since the existing details come from InitClaim. The selections trigger no server work
      /// because _onEdit makes the picker handlers return.
      /// </summary>
      private async Task ReInitControls()
      {
         if (_emps.Any(o => o.EmpNo == _claim.EmpNo))
         {
            ddlEmployee.SelectedItem = _emps.First(o => o.EmpNo == _claim.EmpNo);
         }

         await FillDdlClaimCode();

         if (_claimCodes.Any(o => o.Value == _claim.ClaimCode))
         {
            ddlClaimCode.SelectedItem = _claimCodes.First(o => o.Value == _claim.ClaimCode);
         }

         bool success = await Validate();

         if (!success) return;

         ddlEmployee.IsEnabled = false;
         ddlClaimCode.IsEnabled = false;

         success = await BindClaim();

         if (!success) return;

         BindControls(false, _onEdit);
      }

      /// <summary>
      /// In edit mode it only shows the existing number; otherwise the server's response supplies a
      /// new claim object.
      /// </summary>
      private async Task<bool> CreateTransNo()
      {
         if (_onEdit)
         {
            lblTransNo.Text = _claim.TransNo;
            return true;
         }

         try
         {
            var response = await GetTransNo();
            _claim = response.Claim;
            lblTransNo.Text = _claim.TransNo;
            return true;
         }
         catch (System.Exception ex)
         {
            await DisplayAlert("Alert", ex.Message, "OK");
         }

         return false;
      }

      private async Task<bool> FillDdlEmp()
      {
         // On iOS the selection is committed when the picker closes rather than while scrolling,
         // so the handler fires once per choice.
         ddlEmployee.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);

         try
         {
            var prm = new EmpParam();
            var response = await GetEmp(prm);
            _emps = response.Emps;
            ddlEmployee.ItemsSource = _emps;
            ddlEmployee.SelectedIndex = 0;
            return true;
         }
         catch (System.Exception ex)
         {
            await DisplayAlert("Alert", ex.Message, "OK");
         }

         return false;
      }

      /// <summary>
      /// No selection is set here; the user or ReInitControls chooses.
      /// </summary>
      private async Task<bool> FillDdlClaimCode()
      {
         ddlClaimCode.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);

         try
         {
            var response = await Get(_claim, "GetClaimCodes");
            _claimCodes = response.ClaimCodes;
            ddlClaimCode.ItemsSource = _claimCodes;
            return true;
         }
         catch (System.Exception ex)
         {
            await DisplayAlert("Alert", ex.Message, "OK");
         }

         return false;
      }

      /// <summary>
      /// An empty message from ValidateClaim means the claim may proceed; any text is shown and
      /// blocks it.
      /// </summary>
      private async Task<bool> Validate()
      {
         try
         {
            var response = await Get(_claim, "ValidateClaim");
            var message = response.Message;

            if (string.IsNullOrEmpty(message))
            {
               return true;
            }

            await DisplayAlert("Alert", message, "OK");
         }
         catch (System.Exception ex)
         {
            await DisplayAlert("Alert", ex.Message, "OK");
         }

         return false;
      }

      /// <summary>
      /// Replaces claim, entitlement, templates, group fields and details from InitClaim. Taken,
      /// balance and pending are formatted like 1234.5 as "1,234.50", while the entitlement text is
      /// shown as returned.
      /// </summary>
      private async Task<bool> BindClaim()
      {
         try
         {
            var response = await Get(_claim, "InitClaim");
            _claim = response.Claim;
            _entitlement = response.Entitlement;
            _templates = response.Templates;
            _groupFields = response.GroupFields;
            _details = response.Details;

            lblEntitlement.Text = _entitlement.Entitlement;
            lblTaken.Text = string.Format("{0:#,##0.00}", _entitlement.Taken);
            lblBalance.Text = string.Format("{0:#,##0.00}", _entitlement.Balance);
            lblPending.Text = string.Format("{0:#,##0.00}", _entitlement.Pending);

            return true;
         }
         catch (System.Exception ex)
         {
            await DisplayAlert("Alert", ex.Message, "OK");
         }

         return false;
      }

      /// <summary>
      /// Replaces claim, templates and details from the AddRow response. BindControls then shows
      /// the last group.
      /// </summary>
      private async Task<bool> AddRecord()
      {
         try
         {
            var response = await DoAction(_claim, _templates, _details, "AddRow");
            _claim = response.Claim;
            _templates = response.Templates;
            _details = response.Details;
            return true;
         }
         catch (System.Exception ex)
         {
            await DisplayAlert("Alert", ex.Message, "OK");
         }

         return false;
      }

      /// <summary>
      /// Reads the message from response.Result, unlike Validate and SubmitClaim. State is replaced
      /// only when the save is accepted, so a rejected save keeps the user's entries on screen.
      /// </summary>
      private async Task<bool> SaveRecord()
      {
         try
         {
            var response = await DoAction(_claim, _templates, _details, "SaveRow");
            var message = response.Result.Message;

            if (string.IsNullOrEmpty(message))
            {
               _claim = response.Claim;
               _templates = response.Templates;
               _details = response.Details;
               return true;
            }

            await DisplayAlert("Alert", message, "OK");
         }
         catch (System.Exception ex)
         {
            await DisplayAlert("Alert", ex.Message, "OK");
         }

         return false;
      }

      /// <summary>
      /// Submitting does not update local state; only the returned message decides success.
      /// </summary>
      private async Task<bool> SubmitClaim()
      {
         try
         {
            var response = await DoAction(_claim, _templates, _details, "Submit");
            var message = response.Message;

            if (string.IsNullOrEmpty(message))
            {
               return true;
            }

            await DisplayAlert("Alert", message, "OK");
         }
         catch (System.Exception ex)
         {
            await DisplayAlert("Alert", ex.Message, "OK");
         }

         return false;
      }

      /// <summary>
      /// Walks the newest group, and the first blank required field, whitespace included, stops
      /// with an alert. Blank optional Numeric fields become "0" and Dollar fields "0.00"; other
      /// types stay blank. Defaults written before a later failure remain.
      /// </summary>
      private async Task<bool> Mandatory()
      {
         foreach (var template in _details.Last())
         {
            if (String.IsNullOrWhiteSpace(template.Value))
            {
               if (template.Mandatory == true)
               {
                  await DisplayAlert("Alert", template.Label + " is required.", "OK");
                  return false;
               }
               else
               {
                  switch (template.FieldType)
                  {
                     case "Numeric":
                        template.Value = "0";
                        break;
                     case "Dollar":
                        template.Value = "0.00";
                        break;
                  }
               }
            }
         }

         return true;
      }

      #endregion

      #region Private Task

      /// <summary>
      /// Each request follows the same pattern: build a SubmitRequest with token and sign-in, call
      /// the "Claim" service, then convert the JSON with Json.NET. Errors from the service or
      /// parsing reach the callers' catch blocks.
      /// </summary>
      private async Task<SubmitResponse> GetTransNo()
      {
         var request = new SubmitRequest
         {
            AuthToken = BaseApp.AuthToken,
            Current = BaseApp.SignIn.Current
         };

         string jsonResponse = await BaseService.GetContent("Claim", "CreateTransNo", request);
         dynamic parsedJson = JsonConvert.DeserializeObject(jsonResponse);
         var response = parsedJson.ToObject<SubmitResponse>();

         return (SubmitResponse)response;
      }

      /// <summary>
      /// The method name picks the server action, such as GetClaimCodes, ValidateClaim or
      /// InitClaim.
      /// </summary>
      private async Task<SubmitResponse> Get(ClaimItem claim, string method)
      {
         var request = new SubmitRequest
         {
            AuthToken = BaseApp.AuthToken,
            Current = BaseApp.SignIn.Current,

            Claim = claim
         };

         string jsonResponse = await BaseService.GetContent("Claim", method, request);
         dynamic parsedJson = JsonConvert.DeserializeObject(jsonResponse);
         var response = parsedJson.ToObject<SubmitResponse>();


         return (SubmitResponse)response;
      }

      private async Task<SubmitResponse> GetExchangeRate(string receiptDate, string currencyCode)
      {
         var request = new SubmitRequest
         {
            AuthToken = BaseApp.AuthToken,
            Current = BaseApp.SignIn.Current,
            ReceiptDate = receiptDate,
            CurrencyCode = currencyCode
         };

         string jsonResponse = await BaseService.GetContent("Claim", "GetExchangeRate", request);
         dynamic parsedJson = JsonConvert.DeserializeObject(jsonResponse);
         var response = parsedJson.ToObject<SubmitResponse>();

         return (SubmitResponse)response;
      }

      /// <summary>
      /// Sends the whole claim, templates and details so the server works on the current edits.
      /// </summary>
      private async Task<SubmitResponse> DoAction(ClaimItem claim, ObservableCollection<ClaimDetailItem> templates, ObservableCollection<ClaimDetailGroupItem> details, string method)
      {
         var request = new SubmitRequest
         {
            AuthToken = BaseApp.AuthToken,
            Current = BaseApp.SignIn.Current,

            Claim = claim,
            Templates = templates,
            Details = details
         };

         string jsonResponse = await BaseService.GetContent("Claim", method, request);
         dynamic parsedJson = JsonConvert.DeserializeObject(jsonResponse);
         var response = parsedJson.ToObject<SubmitResponse>();

         return (SubmitResponse)response;
      }

      #endregion
   }
}
