using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Entity;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Resources;
using Lorrerex.Solution.TimeSheet.Api.Entity;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Misc;
using Lorrerex.Encrypt;
using System.ComponentModel;
using Plugin.Geolocator;
using Plugin.Media.Abstractions;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewWeek : TimeSheetContentPage, INotifyPropertyChanged
    {
        public ObservableCollection<Lorrerex.Solution.TimeSheet.Api.Items.WeeklySheetItem> _weeklySheet = new ObservableCollection<Lorrerex.Solution.TimeSheet.Api.Items.WeeklySheetItem>();

        public ViewWeek()
        {
            Init(false, "", null);
        }

        public ViewWeek( bool isInBox, Type page)
        {
            Init(isInBox, "", page);
        }

        private void Init(bool isInBox, string empNo, Type page)
        {
            InitializeComponent();
            IsInbox = isInBox;
            EmpNo = empNo;
            PreviousPage = page;

            OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The lists load only on first appearance, so returning from a week's details keeps
            // the current list and filter state without a new request.
            if (OnFirstLoad)
            {
                InitControls();

                // Order matters: BindData reads lblEmpNo and both period pickers, so the employee
                // and the period lists are filled first.
                await BindEmp();
                await BindPeriod();
                await BindData();

                OnFirstLoad = false;
            }
            else
            {
                if (OnDetails)
                {
                    OnDetails = false;
                }
            }
        }

        void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as Lorrerex.Solution.TimeSheet.Api.Items.WeeklySheetItem;
            
            if (item != null)
            {
                // Marks that the page is left for details, so OnAppearing on return only clears
                // the flag instead of reloading.
                OnDetails = true;
                var page = new View(this.GetType(), item.DateText);
                
                Navigation.PushAsync(page);
            }

            // Clearing the selection lets the same row be tapped again. It also raises
            // ItemSelected with a null item, which the null check above ignores.
            lvWeeklySheet.SelectedItem = null;
        }

        private void lvWeeklySheet_BindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();

            if (BindingContext == null || lvWeeklySheet.ItemsSource == null) return;

            var viewCell = (ViewCell)sender;
            var m = (Lorrerex.Solution.TimeSheet.Api.Items.WeeklySheetItem)viewCell.BindingContext;
            if (m == null) return;
            
            // Rows get no context actions.
            viewCell.ContextActions.Clear();
        }

        async void lvWeeklySheet_Refreshing(object sender, EventArgs e)
        {
            await BindData();
            // Stops the pull-to-refresh spinner only after the reload finishes, including when it
            // fails and an alert was shown.
            lvWeeklySheet.EndRefresh();
        }

        void btnEmp_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new EmpSearch(lblEmpNo, lblEmpName));
        }

        private async void btnSearch_Clicked(object sender, EventArgs e)
        {
            // Periods are compared as integers built from the picker text. An end period below the
            // start period is refused before any request is made.
            if (pToPeriod.SelectedItem.ToInt() < pFromPeriod.SelectedItem.ToInt())
            {
                await DisplayAlert("Alert", "Invalid Date range.", "OK");
                return;
            }

            btnEmp.IsVisible = false;
            btnEmp.IsVisible = false;
            slFilter.IsVisible = false;
            slData.IsVisible = true;

            await BindData();
        }

        private void btnFilter_Clicked(object sender, EventArgs e)
        {
            // The employee picker is offered to every role except "emp".
            btnEmp.IsVisible = BaseApp.SignIn.Current.Role != "emp";
            slFilter.IsVisible = true;
            slData.IsVisible = false;
        }

        private async void btnPending_Clicked(object sender, EventArgs e)
        {
            lblStatus.Text = "Pending";
            await BindData();
        }

        private async void btnStatus_Clicked(object sender, EventArgs e)
        {
            var status = new string[] { "All", "Pending", "Rejected", "Approved" };
            var action = await DisplayActionSheet("Filter by Status", "Close", null, status);

            switch (action)
            {
                case "All":
                    // "All" is stored as empty text, so BindCount adds no status suffix.
                    lblStatus.Text = "";
                    await BindData();
                    break;
                case "Close":
                    break;
                default:
                    if (!string.IsNullOrEmpty(action))
                    {
                        lblStatus.Text = action;
                        await BindData();
                    }
                    break;
            }

            await BindData();
        }

        private async void btnViewWeek2_Clicked(object sender, EventArgs e)
        {
            var result = await DisplayAlert("Alert", "Switch to Date mode?", "Confirm", "Cancel");

            if (result)
            {
                var menu = new Lorrerex.Solution.Api.Items.MenuItem() 
                { 
                    Role = BaseApp.SignIn.Current.Role,
                    Tag = "WeeklySheet2",
                    ItemName = "Weekly Sheet"
                };

                // The menu item's "WeeklySheet2" tag is what the receiving menu handler uses to
                // open the date-based view.
                MessagingCenter.Send(new Lorrerex.Solution.Mobile.App.Index(), "MenuItemTapped", menu);
            }
        }

        public void InitControls()
        {
            
            if (IsInbox)
            {
                slStatus.IsVisible = false;

                // In inbox mode the range spans the whole sign-in year. For year Y, the pickers
                // select Y followed by "1" through Y followed by "52".
                pFromPeriod.SelectedItem = string.Format("{0}{1}", BaseApp.SignIn.Period.Year, "1");
                pToPeriod.SelectedItem = string.Format("{0}{1}", BaseApp.SignIn.Period.Year, "52");
            }
            else
            {
                DateTime date = new DateTime(BaseApp.SignIn.Period.Year.ToInt(), BaseApp.SignIn.Period.Month.ToInt(), 1);
            }

            BindingContext = this;
            lvWeeklySheet.ItemSelected += ItemSelected;

        }

        public void BindCount()
        {
            valCount.Text = _weeklySheet.Count.ToString();
            valPendingCount.Text = _weeklySheet.Count(t => t.Status == "Pending").ToString();

            // The "no record" text is shown only for an empty result.
            valResult.IsVisible = _weeklySheet.Count < 1;

            // The active status filter is added in parentheses, for example "No record found.
            // (Pending)". With no filter, nothing is added.
            var status = !string.IsNullOrEmpty(lblStatus.Text) ? "(" + lblStatus.Text + ")" : lblStatus.Text;
            valResult.Text = string.Format("No record found. {0}", status);
        }

        public async Task BindEmp()
        {
            // In inbox mode no employee is looked up, and lblEmpNo keeps its current text for the
            // query.
            if (IsInbox)
                return;

            try
            {
                var prm = new EmpParam();

                var response = await GetEmp(prm);
                var emps = response.Emps.ToList();

                // With an employee number given, only a matching entry fills the labels. If
                // nothing matches, the labels are left unchanged.
                if (!string.IsNullOrEmpty(EmpNo))
                {
                    emps = emps.Where(e => e.EmpNo == EmpNo).ToList();
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpName;
                    }
                }
                else
                {
                    // Without an employee number, the first returned employee is shown by default.
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpName;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }


        }

        public async Task BindPeriod()
        {
            var lists = await GetPeriods();
            foreach (var option in lists.Periods.Options)
            {
                pFromPeriod.Items.Add(option.Value);
                pToPeriod.Items.Add(option.Value);
            }

            // The server defaults apply only when InitControls has not already chosen a period, so
            // the inbox full-year range is kept.
            if (pFromPeriod.SelectedItem == null)
                pFromPeriod.SelectedItem = lists.FromPeriod;
            if (pToPeriod.SelectedItem == null)
                pToPeriod.SelectedItem = lists.ToPeriod;

            
        }

        public async Task BindData()
        {
            try
            {
                var prm = new WeeklySheetParam()
                {
                    OrderBy = WeeklySheetParam.OrderBys.Period_EmpNo,
                    Query = new WeeklySheetParam.Querys()
                    {
                        GreaterEqualPeriod = pFromPeriod.SelectedItem.ToTrim(),
                        LesserEqualPeriod = pToPeriod.SelectedItem.ToTrim(),
                        EmpNo = lblEmpNo.Text
                    }
                };

                var weeklysheet = await GetWeeklySheet(prm);

                // The field is replaced by the response's collection rather than refilled, so
                // ItemsSource is reassigned and BindCount reads the new list.
                _weeklySheet = weeklysheet.WeeklySheet;
                lvWeeklySheet.ItemsSource = _weeklySheet;
                BindCount();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }

        }

        public async Task<Lorrerex.Solution.TimeSheet.Api.Response.WeeklySheetResponse> GetPeriods()
        {
            var request = new BaseRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current };

            var json = await BaseService.GetContent("WeeklySheet", "GetPeriods", request);
            // The content is parsed into a dynamic JSON object and then mapped onto the response
            // type.
            dynamic response = Newtonsoft.Json.JsonConvert.DeserializeObject(json);

            return response.ToObject<Lorrerex.Solution.TimeSheet.Api.Response.WeeklySheetResponse>();
        }

    }
}
