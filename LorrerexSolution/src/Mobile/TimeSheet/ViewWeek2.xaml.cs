/*
 * Shows a list of weekly timesheet items for a period chosen in a picker, with a status filter and
 * counts. On first appearance the page wires its controls, fills the picker with periods fetched
 * from the server, and then loads the list. Later appearances only reset the details flag. The
 * status label is shared state: the status buttons write it, and BindData reads it to filter the
 * fetched items before binding them and refreshing the counts.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Misc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using MenuItem = Lorrerex.Solution.Api.Items.MenuItem;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ViewWeek2 : TimeSheetContentPage
	{
		public ObservableCollection<Solution.TimeSheet.Api.Items.WeeklySheetItem> _weeklySheet = new ObservableCollection<Solution.TimeSheet.Api.Items.WeeklySheetItem>();

		public ViewWeek2 ()
		{
			Init (false, "", null);
		}

		public ViewWeek2 (bool isInBox, Type page)
		{
			Init (isInBox, "", page);
		}

		private void Init (bool isInBox, string empNo, Type page)
		{
			InitializeComponent ();
			IsInbox = isInBox;
			EmpNo = empNo;
			PreviousPage = page;
			OnFirstLoad = true;
		}
        
		protected override async void OnAppearing ()
		{
			base.OnAppearing ();

			// This guard keeps InitControls from running twice, which would attach ItemSelected
			// again and push two pages per tap.
			if (OnFirstLoad) {
				InitControls ();
                try {
                    await BindPeriod ();
                } catch (Exception ex) {
                    await DisplayAlert ("Alert", ex.Message, "OK");
                }
                // BindData runs even if BindPeriod failed. It catches and shows its own errors.
                await BindData ();
				OnFirstLoad = false;
			} else {
				if (OnDetails)
					OnDetails = false;
			}
		}

		void ItemSelected (object sender, SelectedItemChangedEventArgs e)
		{		
			var item = e.SelectedItem as Solution.TimeSheet.Api.Items.WeeklySheetItem;

			if (item != null) {
                // This flag is cleared by the next OnAppearing, so returning from the details page
                // skips the reload.
                OnDetails = true;
				View view = new View (GetType(), item.DateText);
				Navigation.PushAsync (view);
			}
            // Clearing the selection lets the same row be tapped again, because ItemSelected fires
            // only when the selection changes.
            lvWeeklySheet.SelectedItem = null;
		}

		void lvWeeklySheet_BindingContextChanged (object sender, System.EventArgs e)
		{
			OnBindingContextChanged ();

			if (BindingContext == null || lvWeeklySheet.ItemsSource == null)
				return;

			var viewCell = (ViewCell)sender;
			var sheet = (Solution.TimeSheet.Api.Items.WeeklySheetItem)viewCell.BindingContext;
			if (sheet == null)
				return;

			// Clearing the context actions leaves every cell without a swipe menu.
			viewCell.ContextActions.Clear ();

		}

		async void lvWeeklySheet_Refreshing (object sender, System.EventArgs e)
		{
			await BindData ();
			lvWeeklySheet.EndRefresh ();
		}

		async void btnPending_Clicked (object sender, System.EventArgs e)
		{
			lblStatus.Text = "Pending";
			await BindData ();
		}

		async void btnStatus_Clicked (object sender, System.EventArgs e)
		{
			var status = new string[]
			{
				"All",
				"Pending",
				"Rejected",
				"Approved"
			};
			string action = await DisplayActionSheet("Filter by Status", "Close", null, status);
			// "Close" is the cancel button text, so the sheet returns it when dismissed. A null
			// result reaches the default branch and is ignored.
			switch (action)
			{
				case "All":
					// An empty label means no filter. BindData would also skip filtering for
					// "All".
					lblStatus.Text = "";
					await BindData();
					break;
				case "Close":
					break;
				default:
					if (!String.IsNullOrEmpty(action))
					{
						lblStatus.Text = action;
						await BindData();
					}
					break;
			}
			await BindData ();
		}

        async void btnViewWeek_Clicked (object sender, EventArgs e)
        {
            var result = await DisplayAlert ("Alert", "Switch to Emp mode?", "Confirm", "Cancel");
            if (result) {
                var menu = new MenuItem { Role = BaseApp.SignIn.Current.Role, Tag = "WeeklySheet", ItemName = "Weekly Sheet" };
                // The current role travels with the message so the receiver can open the weekly
                // sheet menu.
                MessagingCenter.Send<App.Index, MenuItem>(new App.Index(), "MenuItemTapped", menu);
            }
		}

		public void InitControls ()
		{
			if (IsInbox) {
				slStatus.IsVisible = false;
			}

			BindingContext = this;
			lvWeeklySheet.ItemSelected += ItemSelected;
		}

		public void BindCount ()
		{
			valCount.Text = _weeklySheet.Count.ToString ();
			// This counts only items that survived the status filter. For example, with the filter
			// set to "Rejected", the pending count is zero.
			valPendingCount.Text = _weeklySheet.Count (t => t.Status == "Pending").ToString ();

			valResult.IsVisible = _weeklySheet.Count < 1;
			// With the label set to "Rejected", the result reads "No record found. (Rejected)".
			// With an empty label, it reads "No record found. ".
			var status = !string.IsNullOrEmpty (lblStatus.Text) ? "(" + lblStatus.Text + ")" : lblStatus.Text;

			valResult.Text = string.Format("No record found. {0}", status);
		}

		public async Task BindPeriod ()
		{
			var lists = await GetPeriods();

			foreach (var option in lists.Periods.Options) {
                dpPeriod.Items.Add(option.Value);
			}

			// The picker defaults to the server's FromPeriod value, which BindData then uses as
			// the query period.
			dpPeriod.SelectedItem = lists.FromPeriod;
		}

		public async Task BindData ()
		{
			try {
				var prm = new Solution.TimeSheet.Api.Params.WeeklySheetParam () {
					OrderBy = Solution.TimeSheet.Api.Params.WeeklySheetParam.OrderBys.Period_EmpNo,
					Query = new Solution.TimeSheet.Api.Params.WeeklySheetParam.Querys () {
						Period = dpPeriod.SelectedItem.ToTrim ()
					}
				};

				var weeklysheet = await GetWeeklySheet (prm);
				_weeklySheet = weeklysheet.WeeklySheet;
				// This filters on the client after the fetch. With the label set to "Approved",
				// only items whose Status equals "Approved" are kept in a new collection.
				if (!string.IsNullOrEmpty (lblStatus.Text) && lblStatus.Text != "All")
					_weeklySheet = new ObservableCollection<Solution.TimeSheet.Api.Items.WeeklySheetItem> (_weeklySheet.Where (t => t.Status == lblStatus.Text));

				// The list is rebound to the new collection because _weeklySheet is replaced
				// rather than modified.
				lvWeeklySheet.ItemsSource = _weeklySheet;
				BindCount ();
			} catch (Exception ex) {
				await DisplayAlert ("Alert", ex.Message, "OK");
			}

		}

		public async Task<Solution.TimeSheet.Api.Response.WeeklySheetResponse> GetPeriods() {
			var request = new Solution.Api.Request.BaseRequest () {
				AuthToken = BaseApp.AuthToken,
				Current = BaseApp.SignIn.Current
			};

			var json = await BaseService.GetContent ("WeeklySheet", "GetPeriods", request);
			// The JSON is parsed to a dynamic object first and then converted to the typed
			// response.
			dynamic response = ((dynamic)JsonConvert.DeserializeObject(json)).ToObject<Solution.TimeSheet.Api.Response.WeeklySheetResponse>();
			return response;
		}

	}
}
