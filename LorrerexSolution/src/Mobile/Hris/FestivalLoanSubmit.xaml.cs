/*
 * Lets a signed-in employee apply for a festival loan. The constructor starts Init, which asks the
 * server ValidateApply and then InitApply. If either reply carries a message, the page shows an
 * alert and sends a MenuItemTapped message to open View Festival Loan. Otherwise it stores the
 * InitApply reply and fills the labels. The amount defaults to the maximum and is spread over six
 * months, and every edit to the amount recomputes the plan. The computed figures live only in
 * label text: CalculateLoanPayment writes lblMonthly before CalculateBalance reads it, and the
 * submit handler reads them all back.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Hris.Api.Request;
using Lorrerex.Solution.Hris.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = Lorrerex.Solution.Api.Items.MenuItem;
using Index = Lorrerex.Solution.Mobile.App.Index;


namespace Lorrerex.Solution.Mobile.Hris
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FestivalLoanSubmit : BaseContentPage
	{
        /// <summary>
        /// Set once in Init after both server checks pass, then read by BindData, the amount
        /// handler and the submit request.
        /// </summary>
        private FestivalLoanInitApplyResponse _initApplyResponse;

        public FestivalLoanSubmit()
        {
            // Init is async void, so the constructor returns before either server call completes
            // and the form appears later.
            Init();

        }

        private async void Init()
        {
            InitializeComponent();

            BaseResponse bmr = await ValidateApply(BaseApp.SignIn.EmpNo);
            // A non-empty message means the employee may not apply now; the page leaves instead of
            // showing the form.
            if (!string.IsNullOrEmpty(bmr.Result.Message))
            {
                await DisplayAlert("Alert", bmr.Result.Message, "OK");
                MenuItem menuItem = new MenuItem
                {
                    Role = BaseApp.SignIn.Current.Role,
                    Tag = "ViewFestivalLoan",
                    ItemName = "View Festival Loan"
                };

                // Navigation happens through MessagingCenter: whatever subscribes to
                // MenuItemTapped for Index opens the item whose Tag is ViewFestivalLoan.
                MessagingCenter.Send<Index, MenuItem>(new Index(), "MenuItemTapped", menuItem);
                return;
            }
            else
            {
                FestivalLoanInitApplyResponse initApplyResponse = await InitApply(BaseApp.SignIn.EmpNo);
                if (!string.IsNullOrEmpty(initApplyResponse.Result.Message))
                {
                    await DisplayAlert("Alert", initApplyResponse.Result.Message, "OK");
                    MenuItem menuItem = new MenuItem
                    {
                        Role = BaseApp.SignIn.Current.Role,
                        Tag = "ViewFestivalLoan",
                        ItemName = "View Festival Loan"
                    };

                    MessagingCenter.Send<Index, MenuItem>(new Index(), "MenuItemTapped", menuItem);
                    return;
                }

                IsLoading = true;
                // The form content is made visible only here, after both checks have passed.
                alContent.IsVisible = true;

                _initApplyResponse = initApplyResponse;
                BindData();

                txtLoanInput.TextChanged += (sender, e) => {
                    // An empty entry counts as zero, so clearing the field shows a zero plan; text that is
                    // not a number leaves the plan as it was.
                    decimal val;
                    if (!decimal.TryParse(string.IsNullOrEmpty(txtLoanInput.Text) ? "0" : txtLoanInput.Text, out val)) { return; }
                    // With a MaxLoanAmount of "5000", typing 6000 shows an alert and resets the
                    // text to 5000. That reset raises TextChanged again, so the plan is recomputed
                    // for 5000. The alert is not awaited.
                    if(val > Convert.ToDecimal(_initApplyResponse.MaxLoanAmount))
                    {
                        DisplayAlert("Alert", "Max loan allowed is " + _initApplyResponse.MaxLoanAmount, "OK");
                        txtLoanInput.Text = _initApplyResponse.MaxLoanAmount;
                    }

                    lblTotalAmount.Text = string.IsNullOrEmpty(txtLoanInput.Text) ? "0" : txtLoanInput.Text;
                    CalculateLoanPayment(Convert.ToDecimal(string.IsNullOrEmpty(txtLoanInput.Text) ? "0" : txtLoanInput.Text), 0);
                    // This order is needed because CalculateBalance is passed lblMonthly.Text,
                    // which CalculateLoanPayment has just rewritten.
                    CalculateBalance(Convert.ToDecimal(string.IsNullOrEmpty(txtLoanInput.Text) ? "0" : txtLoanInput.Text), Convert.ToDecimal(lblMonthly.Text), Convert.ToInt32(lblMonths.Text));
                };

                IsLoading = false;
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void BindData()
        {
            lblEmpName.Text = _initApplyResponse.EmpName;
            lblLoanCode.Text = _initApplyResponse.FestivalLoanCode;
            lblLoanDesc.Text = _initApplyResponse.FestivalLoanDescription.Trim();
            lblReference.Text = _initApplyResponse.FestivalLoanReference.Trim();
            lblStartDate.Text = _initApplyResponse.FestivalLoanStartDate.ToString("dd/MM/yyyy");
            lblEndDate.Text = _initApplyResponse.FestivalLoanEndDate.ToString("dd/MM/yyyy");
            // The repayment period is fixed at six months and is not taken from the server reply.
            lblMonths.Text = "6";
            lblBalanceAddTo.Text = "LAST";
            lblTnC.Text = _initApplyResponse.TncMessage;

            // The amount starts at the largest allowed loan. The TextChanged handler is attached
            // only after this, so it does not run here.
            txtLoanInput.Text = _initApplyResponse.MaxLoanAmount;
            lblTotalAmount.Text = txtLoanInput.Text;

            CalculateLoanPayment(Convert.ToDecimal(txtLoanInput.Text), 0);
            CalculateBalance(Convert.ToDecimal(txtLoanInput.Text), Convert.ToDecimal(lblMonthly.Text), Convert.ToInt32(lblMonths.Text));

            txtLoanInput.Keyboard = Keyboard.Numeric;


        }

        /// <summary>
        /// This splits loanAmt plus interestAmt into equal monthly payments rounded to cents, and
        /// the rounding remainder becomes the balance. For 1000 over 6 months, 1000/6 rounds to
        /// 166.67, which gives 1000.02 in total. Because the balance is negative, the payment drops
        /// to 166.66 and the balance is 1000 − 999.96 = 0.04. The callers shown always pass
        /// interestAmt as 0.
        /// </summary>
        protected void CalculateLoanPayment(decimal loanAmt, decimal interestAmt)
        {
            int totalTimes = 0;
            decimal loanPayment = 0;
            decimal roundingBalance = 0;
            decimal totalAmount = 0;

            totalAmount = loanAmt + interestAmt;
            try
            {
                // If the text is not a number or does not fit in a 16-bit integer, totalTimes
                // stays 0. The payment and balance are then both 0.
                totalTimes = Convert.ToInt16(lblMonths.Text);
            }
            catch { }

            if (totalTimes != 0)
            {
                if (totalTimes == 1)
                {
                    loanPayment = totalAmount;
                }
                else
                {
                    //round to 2 decimals
                    loanPayment = Math.Round(totalAmount / totalTimes, 2);
                    roundingBalance = totalAmount - (loanPayment * totalTimes);

                    if (roundingBalance < 0)
                    {
                        loanPayment = loanPayment - decimal.Parse("0.01");
                        roundingBalance = totalAmount - (loanPayment * totalTimes);
                    }
                }
            }

            // The "n2" format adds group separators, for example "1,000.00". lblMonthly gets the
            // plain decimal text, so Convert.ToDecimal can read it back.
            lblTotalAmount.Text = string.Format("{0:n2}", totalAmount);
            lblBalance.Text = string.Format("{0:n2}", roundingBalance);
            lblMonthly.Text = loanPayment.ToString();
        }

        /// <summary>
        /// This recomputes the remainder from the given monthly payment. For values that
        /// CalculateLoanPayment has just produced, it matches the balance that method wrote. If the
        /// monthly label or the input is empty, the method returns early and the previous balance
        /// stays.
        /// </summary>
        protected void CalculateBalance(decimal dTotalAmount, decimal monthlyAmt, int repayTimes)
        {

            if (string.IsNullOrEmpty(lblMonthly.Text)) { return; }
            if (string.IsNullOrEmpty(txtLoanInput.Text)) { return; }

            decimal balanceAmt = 0;

            balanceAmt = dTotalAmount - (monthlyAmt * repayTimes);
            lblBalance.Text = string.Format("{0:n2}", balanceAmt);
        }

        private async Task<FestivalLoanInitApplyResponse> InitApply(string empNo)
        {
            BaseRequest request = new BaseRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
            };

            // The reply is parsed into a dynamic JSON object and then converted to the typed
            // response. Both requests carry only the auth token and the current sign-in.
            dynamic response = JsonConvert.DeserializeObject(await this.BaseService.GetContent("FestivalLoan", "InitApply", request));
            FestivalLoanInitApplyResponse bmr = response.ToObject<FestivalLoanInitApplyResponse>();

            return bmr;
        }

        private async Task<BaseResponse> ValidateApply(string empNo)
        {
            BaseRequest request = new BaseRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
            };

            dynamic response = JsonConvert.DeserializeObject(await this.BaseService.GetContent("FestivalLoan", "ValidateApply", request));
            BaseResponse bmr = response.ToObject<BaseResponse>();

            return bmr;
        }


        /// <summary>
        /// Next only opens the popup; no request is sent until the submit button is clicked.
        /// </summary>
        void btnNext_Clicked(object sender, EventArgs e)
        {
            popupImageView.IsVisible = true;
        }


        async void btnSubmitButton_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            FestivalLoanSubmitRequest request = new FestivalLoanSubmitRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,

                AllowCode = _initApplyResponse.FestivalLoanCode,
                StartDate = _initApplyResponse.FestivalLoanStartDate,
                EndDate = _initApplyResponse.FestivalLoanEndDate,
                Reference = _initApplyResponse.FestivalLoanReference.Trim(),
                LoanAmount = Convert.ToDouble(lblTotalAmount.Text),
                MonthlyAmount = Convert.ToDouble(lblMonthly.Text),
                TotalAmount = Convert.ToDouble(lblTotalAmount.Text),
                Balance = Convert.ToDouble(lblBalance.Text),
            };

            BaseResponse baseResponse = await Submit(request);
            IsLoading = false;

            // On success, an empty message means the application was accepted. A server message is
            // shown instead if there is one, and either way the page moves to View Festival Loan.
            // On failure the page stays open with the popup and the entered amount intact.
            if (baseResponse.Result.Status == (int)StatusCode.Success)
            {
                if (string.IsNullOrEmpty(baseResponse.Result.Message))
                {
                    await DisplayAlert("Alert", "Your Application has been accepted for approval.", "OK");

                    MenuItem menuItem = new MenuItem
                    {
                        Role = BaseApp.SignIn.Current.Role,
                        Tag = "ViewFestivalLoan",
                        ItemName = "View Festival Loan"
                    };

                    MessagingCenter.Send<Index, MenuItem>(new Index(), "MenuItemTapped", menuItem);
                    return;
                }
                else
                {
                    await DisplayAlert("Alert", baseResponse.Result.Message, "OK");

                    MenuItem menuItem = new MenuItem
                    {
                        Role = BaseApp.SignIn.Current.Role,
                        Tag = "ViewFestivalLoan",
                        ItemName = "View Festival Loan"
                    };

                    MessagingCenter.Send<Index, MenuItem>(new Index(), "MenuItemTapped", menuItem);
                    return;
                }
            }
            else
            {
                await DisplayAlert("Alert", baseResponse.Result.Message, "OK");
            }
        }

        private async Task<BaseResponse> Submit(FestivalLoanSubmitRequest request)
        {
            dynamic response = JsonConvert.DeserializeObject(await this.BaseService.GetContent("FestivalLoan", "Submit", request));
            // The reply is converted to FestivalLoanInitApplyResponse and returned as
            // BaseResponse; the caller reads only Result.
            BaseResponse bmr = response.ToObject<FestivalLoanInitApplyResponse>();

            return bmr;
        }

        void btnCancelButton_Clicked(object sender, EventArgs e)
        {
            // Cancel only hides the popup; the entered amount and the computed plan stay as they
            // were.
            popupImageView.IsVisible = false;
        }
    }
}
