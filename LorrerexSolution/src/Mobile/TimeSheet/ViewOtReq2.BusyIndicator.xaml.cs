/*
 * Runs when the overtime request page appears. It binds data on the first load and, outside the
 * inbox, checks a background task's status. When the task has succeeded, it builds a summary from
 * the task's type and parameters, removes the task, and shows a confirmation alert. It then calls
 * ReOrder with the employee number and BindCount under a busy indicator.
 */
using System.Net.Http;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Mobile.Shared.Class;
using Lorrerex.Solution.Mobile.Shared.Class.Request.Payroll;
using Lorrerex.Solution.Mobile.Shared.Class.Response.Payroll;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ViewOtReq2 : OtReqContentPage, System.ComponentModel.INotifyPropertyChanged {
        public ViewOtReq2 ()
        {
            InitializeComponent ();
            // The page is its own binding context, so XAML bindings resolve against this page's
            // properties.
            BindingContext = this;
        }

		
		protected async override void OnAppearing()
		{
			try
			{
				base.OnAppearing();

				BaseApp.ShowBusyIndicator($"Loading, please wait.");

				if (OnFirstLoad)
					await BindData();

				if (!IsInbox)
				{
					var task = await CheckTaskStatuses();
					string header = "Confirmation";
					string msg = "";
					bool ok = false;

					// An in-progress task only stops the offline timer and shows its message; it
					// is not removed and no summary is built.
					if (task.InProgress)
					{
						offlineTimer.Stop();
						await BaseApp.ShowInfoAsync("Info", task.Message);
					}
					else if (task.Success)
					{
						offlineTimer.Stop();
						string title = "";
						string startDate = "";
						string endDate = "";
						string sts = "";

						// Each task type sets a title, a date range and a status letter. For
						// example, a MangDayTask with Type "U" gives "MangDayBulk", "T" gives
						// "MangDayTB", and anything else gives "MangDay". A pointer of any other
						// type leaves all four values empty.
						if (task.Pointer is MangDayTask daytask)
						{
							title = (daytask.Type == "U") ? "MangDayBulk" : ((daytask.Type == "T") ? "MangDayTB" : "MangDay"); ;
							startDate = daytask.Parameter.StartDate;
							endDate = daytask.Parameter.EndDate;
							sts = daytask.Parameter.Status;
						}
						else if (task.Pointer is MangAnnualTask anntask)
						{
							title = (anntask.Type == "T") ? "MangAnuTB" : "MangAnnual";
							startDate = anntask.Parameter.StartDate;
							endDate = anntask.Parameter.EndDate;
							sts = anntask.Parameter.Status;
						}
						else if (task.Pointer is StepMangTask mgtask)
						{
							title = mgtask.Parameter.Type;
							startDate = mgtask.Parameter.StartDate;
							endDate = mgtask.Parameter.EndDate;
							sts = "";
						}
						else if (task.Pointer is LateNoAbsTask latetask)
						{
							title = "LNA";
							// These parameters are dates rather than strings, so they are
							// formatted here as dd-MM-yyyy.
							startDate = latetask.Parameter.StartDate.ToString("dd-MM-yyyy");
							endDate = latetask.Parameter.EndDate.ToString("dd-MM-yyyy");
							sts = latetask.Parameter.Status;
						}
						else if (task.Pointer is SetTimeTask settask)
						{
							title = "STC";
							startDate = settask.Parameter.StartDate;
							endDate = settask.Parameter.EndDate;
							sts = "";
						}
						else if (task.Pointer is MangOtTask ottask)
						{
							title = (ottask.Type == "U") ? "MangOTBulk" : ((ottask.Type == "T") ? "MangOTTB" : "MangOT");
							startDate = ottask.Parameter.StartDate;
							endDate = ottask.Parameter.EndDate;
							sts = ottask.Parameter.Status;
						}
						else if (task.Pointer is UnPaidLeaveTask unpaidtask)
						{
							title = (unpaidtask.Type == "U") ? "UnPaidBulk" : ((unpaidtask.Type == "T") ? "UnPaidTB" : "UnPaid");
							startDate = unpaidtask.Parameter.StartDate;
							endDate = unpaidtask.Parameter.EndDate;
							sts = unpaidtask.Parameter.Status;
						}

						// header still holds "Confirmation" at this point, so this branch runs for
						// every successful task.
						if (header == "Confirmation" || header == "Information")
						{
							// An STC or LNA start date containing ".197" returns before removal,
							// so no alert is shown.
							if ((title == "STC" || title == "LNA") && startDate.Contains(".197"))
							{
								return;
							}

							// If removal fails, the method returns without alerting.
							if (!(await BaseApp.Task.RemoveAsync(task.Pointer)))
							{
								return;
							}

							string dateved = Convert.ToDateTime(task.ModifiedDate).ToString("dd/MM/yyyy HH:mm:ss");
							msg = $"{title} request for date period {startDate} to {endDate} is successfully completed on {dateved}.";

							if (!string.IsNullOrEmpty(sts))
							{
								// The status letter maps as P to Pending., A to Approved., R to
								// Rejected., and any other non-empty letter to All.
								msg += " With status of " + (sts == "P" ? "Pending." : (sts == "A" ? "Approved." : (sts == "R" ? "Rejected." : "All.")));
							}

							await DisplayAlert(header, msg, "OK");
							header = "";
							title = "";
							startDate = "";
						}
					}
				}

				BaseApp.HideBusyIndicator();
				// The busy indicator is replaced with new text for the reorder and count steps.
				BaseApp.ShowBusyIndicator($"Loading, please wait..");

				ReOrder(this.EmpNo, OnFirstLoad);

				BindCount();

				// Clearing the flag afterwards means BindData and ReOrder see true only on the
				// first appearance.
				if (OnFirstLoad)
					OnFirstLoad = false;

				BaseApp.HideBusyIndicator();
			}
			catch (Exception ex)
			{
				// The exception message goes in the first argument, where the in-progress case
				// passes its header.
				await BaseApp.ShowInfoAsync(ex.Message, "Error");
			}
		}
    }
}
