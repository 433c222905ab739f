/*
 * Shows overtime requests for one day in a grouped list and lets supervisors and HR approve,
 * reject or delete them, either one row at a time from the row's context menu or in bulk from a
 * checkbox selection. BindData loads the day chosen in dpDate, with the single-letter status
 * filter kept in lblStatus.Text, and rebuilds both the flat and grouped collections. The inherited
 * Ids list holds the selected request ids and is shared by the check handlers, the bulk approve
 * and reject buttons, and CheckIt. CheckIt keeps the check-all image and the approve bar in step
 * with Ids. Every action ends by reloading through BindData and clearing the selection UI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Shared;
using Lorrerex.Solution.TimeSheet.Api;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ExtMisc = Lorrerex.Misc.Extensions;
using ExtMobile = Lorrerex.Solution.Mobile.Shared.Extensions;
using MenuItem = Xamarin.Forms.MenuItem;
using Resource = Lorrerex.Solution.Shared.Resource;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewOtReq2 : OtReqContentPage, INotifyPropertyChanged
	{
		/// <summary>
		/// Grouped copy of the loaded rows that the list view shows; null until BindData first
		/// succeeds.
		/// </summary>
		public ObservableCollection<OtReqGroupItem> _otReqGroup;
		/// <summary>
		/// Flat copy of the loaded rows, used for the counts; it starts empty so BindCount works
		/// before any load.
		/// </summary>
		public ObservableCollection<OtReqItem> _otReq = new ObservableCollection<OtReqItem>();

		private string _showBtnAdd { get; set; }
		private string _checkBoxColWidth = "*";
		/// <summary>
		/// Width given to each row's CheckDtlColWidth when its cell is bound; the setter returns
		/// early on an unchanged value so no change notice is raised.
		/// </summary>
		public string CheckBoxColWidth
		{
			get
			{
				return _checkBoxColWidth;
			}
			set
			{
				if (this._checkBoxColWidth == value)
					return;

				this._checkBoxColWidth = value;
				this.OnPropertyChanged();
				this.OnPropertyChanged(nameof(CheckBoxColWidth));
			}
		}

		private string _filterColWidth = "*";
		/// <summary>
		/// Width of the filter column; InitControls sets it to an empty string in inbox mode.
		/// </summary>
		public string FilterColWidth
		{
			get
			{
				return _filterColWidth;
			}
			set
			{
				if (this._filterColWidth == value)
					return;

				this._filterColWidth = value;
				this.OnPropertyChanged();
				this.OnPropertyChanged(nameof(FilterColWidth));
			}
		}

		/// <summary>
		/// Filled by Init only when a date range is passed; otherwise both stay null.
		/// </summary>
		public DateTime? StartDate = null;
		public DateTime? EndDate = null;

		public ViewOtReq2() 
		{
			Init(false, "");
		}

		public ViewOtReq2(string empNo)
		{
			Init(false, empNo);
		}		

		public ViewOtReq2(System.Type page, string dateRange)
		{
			Init(false, "", page, dateRange);
		}

		public ViewOtReq2(bool isInBox, System.Type page)
		{
			Init(isInBox, "", page);
		}
		
		/// <summary>
		/// Shared by all constructors, so every page is built the same way; OnFirstLoad is set here
		/// for code that runs on first appearance.
		/// </summary>
		private void Init(bool isInBox, string empNo, System.Type page = null, string dateRange = "")
		{
			InitializeComponent();

			this.IsInbox = isInBox;
			this.EmpNo = empNo;

			PreviousPage = page;
			OnFirstLoad = true;

			// dateRange has the form "start - end", both parts in dd/MM/yyyy. The empty default
			// splits into one part, so the dates stay null. Text that has a dash but does not
			// match the format makes ParseExact throw here.
			string[] parsed = dateRange.Split('-');
			if (parsed.Count() > 1)
			{
				this.StartDate = DateTime.ParseExact(parsed[0].ToTrim(), "dd/MM/yyyy", null);
				this.EndDate = DateTime.ParseExact(parsed[1].ToTrim(), "dd/MM/yyyy", null);
			}
		}
	
		private void ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
		    if (e.SelectedItem is OtReqItem val)
			{
				OnDetails = true;
				// A row with no Id has not been saved yet, so the detail page opens in add mode.
				bool isAdd = !val.Id.HasValue;
				RecordOtReq detailView = new RecordOtReq((OtReqItem)val, this.GetType(), isAdd);
				// After the detail page saves, the list is reloaded and the check-all image and
				// approve bar are reset, because the reload replaces the rows.
				detailView.Succeeded += async (empNo, re) =>
				{
					await BindData();
					imgCheckAll.ImageSource = "checked_none.png";
					slApprove.IsVisible = false;
				};
				Navigation.PushAsync(detailView);
			}
			
			// Clearing the selection lets a second tap on the same row open it again; the null
			// selection event this raises is ignored by the pattern check above.
			lvOtReq.SelectedItem = null;
		}

		private void lvOtReq_BindingContextChanged(object sender, EventArgs e)
		{
			OnBindingContextChanged();

			if (BindingContext == null || lvOtReq.ItemsSource == null)
				return;

			// The event comes from each row's ViewCell, so sender and its BindingContext are the
			// cell and its OtReqItem.
			var viewCell = (ViewCell)sender;
			var itm = (OtReqItem)viewCell.BindingContext;
			if (itm == null)
				return;

			// handling lessLessDetail checkbox width
			itm.EmpNameRowHeight = "28";
			viewCell.Height = 120;
			itm.CheckDtlColWidth = CheckBoxColWidth;

			// Cells are rebound as the list scrolls, so the menu items are cleared first to stop
			// them piling up; outside the inbox a row has no menu.
			viewCell.ContextActions.Clear();
			if (!IsInbox)
				return;

			// Menus depend on role and status: HR always gets DELETE; a pending or blank status
			// gets APPROVE and REJECT; a status containing Approved gets only REJECT; one
			// containing Rejected gets only APPROVE.
			if (BaseApp.SignIn.Current.Role.Equals("sup") || BaseApp.SignIn.Current.Role.Equals("hr"))
			{
				if (BaseApp.SignIn.Current.Role.Equals("hr"))
				{
					MenuItem deleteMI = new MenuItem { Text = "DELETE" };
					// An empty Binding makes the command parameter the row's own OtReqItem, which
					// the tap handlers read back from CommandParameter.
					deleteMI.SetBinding(MenuItem.CommandParameterProperty, new Binding());
					deleteMI.Clicked += OnDeleteTapped;
					viewCell.ContextActions.Add(deleteMI);
				}

				if (String.IsNullOrEmpty(itm.Status) || itm.Status.Equals("Pending"))
				{
					MenuItem approveMI = new MenuItem { Text = "APPROVE" };
					approveMI.SetBinding(MenuItem.CommandParameterProperty, new Binding());
					approveMI.Clicked += OnApproveTapped;
					viewCell.ContextActions.Add(approveMI);

					MenuItem rejectMI = new MenuItem { Text = "REJECT", IsDestructive = true };
					rejectMI.SetBinding(MenuItem.CommandParameterProperty, new Binding());
					rejectMI.Clicked += OnRejectTapped;
					viewCell.ContextActions.Add(rejectMI);
				}
				else if (itm.Status.Contains("Approved"))
				{
					MenuItem rejectMI = new MenuItem { Text = "REJECT", IsDestructive = true };
					rejectMI.SetBinding(MenuItem.CommandParameterProperty, new Binding());
					rejectMI.Clicked += OnRejectTapped;
					viewCell.ContextActions.Add(rejectMI);
				}
				else if (itm.Status.Contains("Rejected"))
				{
					MenuItem approveMI = new MenuItem { Text = "APPROVE" };
					approveMI.SetBinding(MenuItem.CommandParameterProperty, new Binding());
					approveMI.Clicked += OnApproveTapped;
					viewCell.ContextActions.Add(approveMI);
				}
			}
		}

		private async void lvOtReq_Refreshing(object sender, EventArgs e)
		{
			await BindData();
			lvOtReq.EndRefresh();
		}

		public void imgCheckAll_Clicked(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
			// If the button already shows checked.png this click clears everything; otherwise it
			// selects.
			bool toCheck = btn.ImageSource.ToTrim().Contain("checked.png");
			toCheck = !toCheck;
			// Ids is rebuilt from scratch, so a partial selection made by hand is replaced rather
			// than added to.
			Ids.Clear();
			foreach (var group in _otReqGroup)
			{
				foreach (var otReq in group)
				{
					if (toCheck)
					{
						// A supervisor selects rejected rows and only those pending rows where
						// they are the current approver; HR selects every rejected or pending row;
						// any other role selects every row.
						if (BaseApp.SignIn.Current.Role == "sup")
						{
							if (otReq.Status == Resource.ApprovalStatusText["R"] ||
								(otReq.Status == Resource.ApprovalStatusText["P"] && otReq.CurrentApprover == BaseApp.SignIn.EmpNo))
							{
								Ids.Add(otReq.Id.ToInt());
								otReq.CheckBoxVisible = true;
								otReq.CheckBoxImageSource = "checked.png";
							}
							else
							{
								otReq.CheckBoxVisible = false;
								otReq.CheckBoxImageSource = "checked_none.png";
							}
						}
						else if (BaseApp.SignIn.Current.Role == "hr")
						{
							if (otReq.Status == Resource.ApprovalStatusText["R"] ||
								(otReq.Status == Resource.ApprovalStatusText["P"]))
							{
								Ids.Add(otReq.Id.ToInt());
								otReq.CheckBoxVisible = true;
								otReq.CheckBoxImageSource = "checked.png";
							}
							else
							{
								otReq.CheckBoxVisible = false;
								otReq.CheckBoxImageSource = "checked_none.png";
							}
						}
						else
						{
							Ids.Add(otReq.Id.ToInt());
							otReq.CheckBoxVisible = true;
							otReq.CheckBoxImageSource = "checked.png";
						}
					}
					else
					{
						otReq.CheckBoxVisible = false;
						otReq.CheckBoxImageSource = "checked_none.png";
					}
				}
			}

			CheckIt();
		}

		private void imgCheck_Clicked(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
			// The request id is read from the lblId label in the same row as the button.
			Label lbl = btn.Parent.FindByName<Label>("lblId");
			if (btn.ImageSource.ToTrim().Contain("checked_none.png"))
			{
				btn.ImageSource = "checked.png";
				// The check guards against adding the same id twice if the image and Ids ever
				// disagree.
				if (!Ids.Contains(lbl.Text.ToInt()))
					Ids.Add(lbl.Text.ToInt());
			}
			else if (btn.ImageSource.ToTrim().Contain("checked.png"))
			{
				btn.ImageSource = "checked_none.png";
				Ids.Remove(lbl.Text.ToInt());
			}

			CheckIt();
		}

		private async void btnView2_Clicked(object sender, EventArgs e)
		{
			bool result = await this.DisplayAlert("Alert",
				$"Switch to Emp mode?", "Confirm", "Cancel");
			if (result)
			{
				var menu = new Lorrerex.Solution.Api.Items.MenuItem
				{
					Role = BaseApp.SignIn.Current.Role,
					Tag = "OTReq",
					ItemName = "OT Req"
				};
				// Asks the app to switch to the employee OT Req menu by sending "MenuItemTapped"
				// with Index as the sender type; whatever subscribes to that message does the
				// switch.
				MessagingCenter.Send<Lorrerex.Solution.Mobile.App.Index, Lorrerex.Solution.Api.Items.MenuItem>(new Lorrerex.Solution.Mobile.App.Index(), "MenuItemTapped", menu);
			}
		}

		private async void btnPending_Clicked(object sender, EventArgs e)
		{
			// Sets the filter to the pending code before reloading, so only pending rows come
			// back.
			lblStatus.Text = "P";
			await BindData();
		}

		private async void btnApprove_Clicked(object sender, EventArgs e)
		{
			this.IsLoading = true;
			// Approves every selected id in one request.
			await DoActionOtReq("Approve", this.Ids);
			await DisplayAlert("Alert", "Record approved.", "OK");

			await BindData();
			imgCheckAll.ImageSource = "checked_none.png";
			Ids.Clear();
			slApprove.IsVisible = false;
			this.IsLoading = false;
		}

		private async void btnReject_Clicked(object sender, EventArgs e)
		{
			// The Reason page collects the rejection reason and raises OnAction with the built
			// ActionRequest, which is then sent through OnAction.
			Reason page = new Reason("Reject", this.Ids);
			page.OnAction += async (s, re) =>
			{
				this.IsLoading = true;
				await OnAction((ActionRequest)s);

				await BindData();
				imgCheckAll.ImageSource = "checked_none.png";
				Ids.Clear();
				slApprove.IsVisible = false;
				this.IsLoading = false;
			};
			await Navigation.PushAsync(page);
		}

		private async void btnStatus_Clicked(object sender, EventArgs e)
		{
			string[] status = new string[] { "All", "Pending", "Rejected", "Approved" };

			var action = await DisplayActionSheet("Filter by Status",
					"Close", null, status);
			// The sheet labels are mapped to the one-letter codes that BindData sends as
			// Query.Status; "All" clears the code. Close, or a dismissed sheet that returns null,
			// keeps the current filter.
			switch (action)
			{
				case "All": //all
					this.lblStatus.Text = "";
					await BindData();
					break;
				case "Close":
					break;
				default:
					if (!String.IsNullOrEmpty(action))
					{
						var actionText = "";
						switch (action)
						{
							case "Pending":
								actionText = "P";
								break;
							case "Approved":
								actionText = "A";
								break;
							case "Rejected":
								actionText = "R";
								break;
						}
						this.lblStatus.Text = actionText;
						await BindData();
					}
					break;
			}
			await BindData();
		}

		private async void OnAddTapped(object sender, EventArgs e)
		{
			// This handler expects a TimeSheetItem as the command parameter and opens the Record
			// page in add mode for it.
			var itm = (sender as MenuItem).CommandParameter as TimeSheetItem;

			Record page = new Record(itm, this.GetType(), true);
			page.Succeeded += async (empNo, re) => 
			{
				this.IsLoading = true;
				await BindData();
				imgCheckAll.ImageSource = "checked_none.png";
				slApprove.IsVisible = false;
				this.IsLoading = false;
			};
			await Navigation.PushAsync(page);
		}

		private async void OnApproveTapped(object sender, EventArgs e)
		{
			this.IsLoading = true;
			var itm = (sender as MenuItem).CommandParameter as OtReqItem;
			// A single-row approve sends a one-item list through the same call as the bulk
			// approve.
			await DoActionOtReq("Approve", new List<int>() { itm.Id.ToInt() });
			await DisplayAlert("Alert", "Record approved.", "OK");

			await BindData();
			imgCheckAll.ImageSource = "checked_none.png";
			slApprove.IsVisible = false;
			this.IsLoading = false;
		}

		private async void OnDeleteTapped(object sender, EventArgs e)
		{
			this.IsLoading = true;
			var itm = (sender as MenuItem).CommandParameter as OtReqItem;
			await DoActionOtReq("Delete", new List<int>() { itm.Id.ToInt() });
			await DisplayAlert("Alert", "Record deleted.", "OK");

			await BindData();
			imgCheckAll.ImageSource = "checked_none.png";
			slApprove.IsVisible = false;
			this.IsLoading = false;
		}

		private async void OnRejectTapped(object sender, EventArgs e)
		{
			var itm = (sender as MenuItem).CommandParameter as OtReqItem;
			Reason page = new Reason("Reject", new List<int>() { itm.Id.ToInt() });
			page.OnAction += async (s, re) =>
			{
				this.IsLoading = true;
				await OnAction((ActionRequest)s);

				await BindData();
				imgCheckAll.ImageSource = "checked_none.png";
				slApprove.IsVisible = false;
				this.IsLoading = false;
			};
			await Navigation.PushAsync(page);
		}

	    private async void dpDate_DateSelected(object sender, DateChangedEventArgs e)
	    {
	        await BindData();
	    }
		#region View 
		/// <summary>
		/// Sets up the page: it hides the filter controls in inbox mode, sets the date picker to
		/// the first day of the signed-in period's month and binds the page to itself. It also
		/// subscribes ItemSelected, so calling it twice would open the detail page twice per tap.
		/// </summary>
		public void InitControls()
		{
			#region IsInbox
			if (IsInbox)
			{
				this.FilterColWidth = "";
				slStatus.IsVisible = false;
				btnView2.IsVisible = false;
			}
			#endregion

			var now = new DateTime(Lorrerex.Misc.Extensions.ToInt(BaseApp.SignIn.Period.Year), Lorrerex.Misc.Extensions.ToInt(BaseApp.SignIn.Period.Month), 1);
			dpDate.Date = now;
			BindingContext = this;
			lvOtReq.ItemSelected += ItemSelected;
			// The switch-mode button is hidden when the page was opened from the Dashboard or by
			// an employee.
			if ((PreviousPage != null && PreviousPage == typeof(Dashboard)) || BaseApp.SignIn.Current.Role.Equals("emp"))
				btnView2.IsVisible = false;
			this.imgCheckAll.IsVisible = (BaseApp.SignIn.Current.Role == "sup" || BaseApp.SignIn.Current.Role == "hr");
		}

		public void BindCount()
		{
			valCount.Text = _otReq.Count.ToString();
			// Only an exact "Pending" status is counted, so rows with a blank status are not
			// included.
			valPendingCount.Text = _otReq.Count(t => t.Status == "Pending").ToString();
			valResult.IsVisible = _otReq.Count < 1;
			// Shows the active filter code in the empty-list message; for example, a filter of P
			// gives "No record found. (P)".
			var stat = !String.IsNullOrEmpty(lblStatus.Text) ? "(" + lblStatus.Text + ")" : lblStatus.Text;
			valResult.Text = $"No record found. {stat}";
		}
		#endregion 

		#region Method
		public async Task BindData()
		{
			this.IsLoading = true;
			try
			{
				// Both date bounds are the picked date, so exactly one day is queried.
				var prm = new Solution.TimeSheet.Api.Params.OtReqParam
				{
					OrderBy = OtReqParam.OrderBys.Date,
					Query = new OtReqParam.Querys
					{
						GreaterEqualDate = dpDate.Date,
						LesserEqualDate = dpDate.Date,
						Status = lblStatus.Text
					}
				};

				var otreq = await GetOtReq(prm);
				// A failed response leaves the rows from the previous load on screen.
				if (!otreq.Result.Ok)
				{
					await DisplayAlert("Alert", otreq.Result.Message, "OK");
					this.IsLoading = false;
					return;
				}

				foreach (var itm in otreq.OtReq)
				{
					// Approved, Pending (a blank Status counts as pending) and unsaved (no Id) rows get a checkbox only for HR, or
					// for a supervisor who is the current approver of a pending row; all other
					// statuses keep a visible checkbox.
					if (string.IsNullOrEmpty(itm.Status) || itm.Status.Equals("Approved") || itm.Status.Equals("Pending") || !itm.Id.HasValue)
					{
						if (((string.IsNullOrEmpty(itm.Status) || itm.Status.Equals("Pending")) && BaseApp.SignIn.Current.Role.Equals("sup") && itm.CurrentApprover == BaseApp.SignIn.EmpNo)
								|| BaseApp.SignIn.Current.Role.Equals("hr"))
						{
							itm.CheckBoxVisible = true;
							itm.CheckBoxImageSource = "checked_none.png";
						}
						else
						{
							itm.CheckBoxVisible = false;
						}
					}
					else
					{
						itm.CheckBoxVisible = true;
					}
				}

				if (IsInbox)
				{
					// The inbox filter runs after the checkbox setup, so it only removes rows
					// whose current approver is not the signed-in employee.
					otreq.OtReq = otreq.OtReq.AsEnumerable().Where(x => x.CurrentApprover == BaseApp.SignIn.EmpNo)
						.ToList().ToObservableCollection();
				}
				// _otReq keeps the flat list for counting, while the grouped copy feeds the list
				// view; both must be replaced together so BindCount matches what is shown. A selection
				// made before the reload is cleared with them.
				Ids.Clear();
				CheckIt();
				_otReq = otreq.OtReq;
				_otReqGroup = otreq.OtReq.ToGroup<OtReqItem, OtReqGroupItem>();
				lvOtReq.ItemsSource = _otReqGroup;

				BindCount();
			}
			catch (Exception ex)
			{
				// Any exception from the load is shown as an alert, and the loading flag is still
				// cleared below.
				await DisplayAlert("Alert", ex.Message, "OK");
			}
			this.IsLoading = false;
		}
		#endregion

		#region Help Method
		private void CheckIt()
		{
			// The check-all image and the approve bar both follow whether anything is selected.
			imgCheckAll.ImageSource = (Ids.Any()) ? "checked.png" : "checked_none.png";
			slApprove.IsVisible = Ids.Any();
		}
		#endregion
	}
}
