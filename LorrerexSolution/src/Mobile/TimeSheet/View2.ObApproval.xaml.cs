/*
 * Shows one day's timesheet entries in a list for approval or rejection, driven by a date picker
 * and a status label. The constructor starts LoadTimeSheetAsync. In slip mode that method hides
 * the status, search and action controls, removes the second page of the navigation stack and
 * loads the date copied from InboxPage; otherwise LoadDateAsync bounds the picker by the earliest
 * returned date and today. GetByDate is the shared refresh: it fetches entries for the picked
 * date, filters them by the status label and reports the count. Approve and Reject turn the
 * selected rows into attendance records and send them to the server, then refresh or show the
 * server's reply before ShowResult shows a timed message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Solution.Mobile.App.Converter;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.App.Helper;
using Lorrerex.Solution.Mobile.App.Manager;
using Lorrerex.Solution.Mobile.App.Resources;
using Lorrerex.Solution.Mobile.Shared.Manager;
using Lorrerex.Solution.Mobile.Shared.Model;
using Lorrerex.Solution.Mobile.Shared.Repository;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View2 : TimeSheetContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Used here only for the account's activation date, which decides whether the loading
        /// popup is pushed.
        /// </summary>
        AccountRepository aRep = new AccountRepository();

        /// <summary>
        /// One popup instance is pushed modally during the first load, and the finally block there
        /// pops it only while it is still on the modal stack.
        /// </summary>
        LoadingPopupPage loading = new LoadingPopupPage();

        TimeSheetManager timeSheetManager = new TimeSheetManager();

        /// <summary>
        /// Its StaffCategoryDescription picks the dialog mode after a date is chosen.
        /// </summary>
        StaffModel filterStaffModel = new StaffModel();

        /// <summary>
        /// Holds the last GetSearchDateFilter2 result and is replaced on the first load and on each
        /// date change. Both callers read element 0 without a count check, so the service must
        /// return at least one entry.
        /// </summary>
        List<TimeSheetModel> listItems = new List<TimeSheetModel>();

        List<TimeSheetModel> listAll = new List<TimeSheetModel>();

        string result;


        /// <summary>
        /// Message text for ShowResult. The setter raises PropertyChanged so bindings update, and
        /// Approve and Reject set it before their finally blocks show it.
        /// </summary>
        public string Result
        {
            get { return result; }
            set
            {
                result = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only an exception whose message is exactly the service-URL text is handled, by opening
        /// the LMS dialog on the main thread. Any other exception caught here is dropped.
        /// </summary>
        public View2()
        {
            try
            {
                InitializeComponent();

                LoadAllData();


            }
            catch(Exception ex)
            {
                if(ex.Message == "Not found for Service Url")
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                        await AlertDialogHelper.LoadLMS();


                    });
                }
            }
         
        }

        /// <summary>
        /// Being async void lets the constructor start loading without waiting. Exceptions thrown
        /// after the first await do not come back to the constructor's catch.
        /// </summary>
        async void LoadAllData()
        {
            await LoadTimeSheetAsync();
        }

        async Task LoadTimeSheetAsync()
        {
            var iam = new IamDrawerManager();
            // The log manager is built before the try so the catch can record a failure with the
            // account's token.
            LogMobileManager logMobileManager = new LogMobileManager(iam.AccountModel.AccessToken);

            try
            {
                // In slip mode the page opens on a fixed date, so it hides status, search, the
                // pending count and both action buttons, and removes the page beneath it from the
                // stack.
                if(PageHelper.fromSlip)
                {
                    stackStatus.IsVisible = false;
                    stackSearch.IsVisible = false;
                    valPendingCount.IsVisible = false;  // reject tag
                    btnApprove.IsVisible = false;
                    btnReject.IsVisible = false;
                    Navigation.RemovePage(Navigation.NavigationStack[1]);
                }
                else
                {
                    // LoadDateAsync later compares this text with "00".
                    valPendingCount.Text = lvTimeSheet.getReject().ToString();  // get reject rows
                }

                // The loading popup is pushed only once the activation date has passed.
                if (DateTime.Now > aRep.getActivationDate(iam.AccountModel.AccessToken))
                    await Navigation.PushModalAsync(loading, false);



                if (PageHelper.fromSlip)
                {
                    dpDate.Date = InboxPage.date;
                    await GetByDate();
                }
                else
                {
                    await LoadDateAsync();
                }
            }
            catch
            {
                // Any failure during loading is logged as an error and reported with the same
                // pending-date message.
                await logMobileManager.SaveLog(LogTransModel.LogSendFeedback, LogTransModel.StatusError, LogTransModel.GetTimesheetList + ' '
                + Translation.ViewPendingDate);
                await Shared.Shared.DisplayAlert(Translation.LabelError, Translation.ViewPendingDate, Translation.ButtonOK);
            }
            finally
            {
                // Checking the modal stack first means that when the popup was never pushed, no
                // other modal page gets popped.
                if (Navigation.ModalStack.Contains(loading))
                    await Navigation.PopModalAsync(false);
            }
        }

        /// <summary>
        /// The body runs on the UI scheduler so ItemsSource is set on the UI thread. StartNew
        /// returns a Task&lt;Task&gt; that is not unwrapped here, so awaiting this method waits
        /// only for the body to start. Entries are removed unless their status text equals the
        /// label text, and that filter runs when the label is hidden.
        /// </summary>
        async Task LoadListViewAsync_with_filter()
        {
            var iam = new IamDrawerManager();
            await Task.Factory.StartNew(async () => {
                var items = await timeSheetManager.GetTimeSheetByDateAsync(iam.EmployeeID, dpDate.Date);

                if(!lblStatus.IsVisible)
                {
                    items.RemoveAll(x => x.TimeSheetStatus.ToString() != lblStatus.Text);
                }

                lvTimeSheet.ItemsSource = items;
            }, new System.Threading.CancellationToken(), TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        async Task LoadDateAsync()
        {
            // The double await unwraps the Task<Task> from StartNew, so callers wait for the whole
            // body. The body runs on the UI context because it sets the picker.
            await await Task.Factory.StartNew(async () =>
            {

                // The request carries the access token in EmployeeID and sets no date.
                TimeSheetModel model = new TimeSheetModel
                {
                    EmployeeID = new IamDrawerManager().AccountModel.AccessToken
                };

                listItems = await timeSheetManager.GetSearchDateFilter2(model);

                TimeSheetModel timeSheetModel = listItems[0];
                DateTime min = (DateTime)timeSheetModel.ObDisplayDate;

                foreach (TimeSheetModel item in listItems)
                {
                    DateTime pendingDate = (DateTime)item.ObDisplayDate;

                    // This replaces min whenever the entry is earlier, so the loop ends holding the
                    // earliest date. For 3, 7 and 5 May it gives 3 May.
                    if (DateTime.Compare(min, pendingDate) == 1)
                    {
                        min = pendingDate;
                    }
                }
                // The picker range runs from the earliest returned date up to now.
                dpDate.MinimumDate = min;
                dpDate.MaximumDate = DateTime.Now;

                if(valPendingCount.Text != "00") // check date only have Rejected and greater than today.
                {
                    // With min on 3 May and today 10 May, this gives 123 - 130 = -7, so today is
                    // chosen. Min is kept only when it falls later in the year than today. When
                    // the count text is "00", the earliest date is always used.
                    if((min.DayOfYear - DateTime.Now.DayOfYear) <= 0)
                    {
                        dpDate.Date = DateTime.Now;
                    }
                    else
                    {
                        dpDate.Date = min;
                    }
                }
                else
                {
                    dpDate.Date = min;
                }


            }, new System.Threading.CancellationToken(), TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// The handler awaits only the start of the UI-scheduled body, so it returns before the
        /// fetch finishes. Here the request also carries the picked date.
        /// </summary>
        async void dpDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            await Task.Factory.StartNew(async () =>
            {

                TimeSheetModel model = new TimeSheetModel
                {
                    EmployeeID = new IamDrawerManager().AccountModel.AccessToken,
                    ObDisplayDate = dpDate.Date
                };

                listItems = await timeSheetManager.GetSearchDateFilter2(model);

                TimeSheetModel timeSheetModel = listItems[0];
                DateTime min = (DateTime)timeSheetModel.ObDisplayDate;

                foreach (TimeSheetModel item in listItems)
                {
                    DateTime pendingDate = (DateTime)item.ObDisplayDate;

                    // Compare returns -1 when min is earlier, so this loop leaves min at the
                    // latest returned date.
                    if (DateTime.Compare(min, pendingDate) == -1)
                    {
                        min = pendingDate;
                    }
                }

                // The list is refreshed before the dialog opens.
                await GetByDate();

                // Only the exact text "ADJUSTED FLEXITIME" opens the dialog with true; any other
                // category, including none, passes false.
                if (filterStaffModel.StaffCategoryDescription == "ADJUSTED FLEXITIME")
                {
                    await ShowTimeSheetDialogAsync(true);
                }
                else
                {
                    await ShowTimeSheetDialogAsync(false);
                }


            }, new System.Threading.CancellationToken(), TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            // The return value of SelectAll picks the all or none icon. The "Dark" setting maps to
            // the light images, and every other value maps to the dark ones.
            if (lvTimeSheet.SelectAll())
            {
                imgCheckAll.Image = PageHelper.checkColor == "Dark" ? "checked_all_light.png" : "checked_all_dark.png";
                OnPropertyChanged("imgCheckAll.Image");
            }
            else
            {
                imgCheckAll.Image = PageHelper.checkColor == "Dark" ? "checked_none_light.png" : "checked_none_dark.png";
                OnPropertyChanged("imgCheckAll.Image");
            }
        }

        async void GetByDateFromDB()
        {
            await Task.Factory.StartNew(async () => {

                await GetByDate();

            }, new System.Threading.CancellationToken(), TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        async void btnView_Clicked(object sender, EventArgs e)
        {
            await GetByDate();
        }

        /// <summary>
        /// The pending button hides the status row and the status button shows it. Both refresh
        /// through GetByDate, which filters on the status label's text.
        /// </summary>
        async void btnPending_Clicked(object sender, EventArgs e)
        {
            stackStatus.IsVisible = false;
            await GetByDate();
        }

        async void btnStatus_Clicked(object sender, EventArgs e)
        {
            stackStatus.IsVisible = true;
            await GetByDate();
        }

        /// <summary>
        /// Approve runs only after a Yes answer. It is started on the UI scheduler because it
        /// updates controls, while Reject is awaited directly.
        /// </summary>
        async void btnApprove_Clicked(object sender, EventArgs e)
        {
            var result = await DisplayAlert(Translation.TitleApproveTimesheet, Translation.MsgApproveTimesheet, Translation.ButtonYes, Translation.ButtonNo);
            if (result)
            {
                await Task.Factory.StartNew(async () =>
                {
                    await Approve();
                }, new System.Threading.CancellationToken(), TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        async void btnReject_Clicked(object sender, EventArgs e)
        {
            var result = await DisplayAlert(Translation.TitleRejectTimesheet, Translation.MsgRejectTimesheet, Translation.ButtonYes, Translation.ButtonNo);
            if (result)
            {
                await Reject();
            }
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs after the base handler and hands the list view to the manager as the page
            // leaves.
            await timeSheetManager.DisappearingAsync(lvTimeSheet);
        }

        async void lvTimesheet_Refreshing(object sender, EventArgs e)
        {
            // Pull-to-refresh reloads the picked date without GetByDate's status filter, then ends
            // the refresh spinner.
            lvTimeSheet.ItemsSource = await timeSheetManager.GetTimeSheetByDateAsync(new IamDrawerManager().EmployeeID, dpDate.Date);
            lvTimeSheet.EndRefresh();
        }

        async Task LoadValueReject(EmbeddedUser embeddedUser)
        {
            valPendingCount.Text = lvTimeSheet.getReject().ToString();  // get reject rows

            // Only the exact role text "EmployeeType_Supervisor" shows the status row.
            if (embeddedUser.AccessRoleType == "EmployeeType_Supervisor")
            {   
                slStatus.IsVisible = true;
            }
            else
            {
                slStatus.IsVisible = false;
            }

            await GetByDate();
        }

        /// <summary>
        /// The content is disabled during the fetch. The finally block re-enables it even when the
        /// fetch throws, and the exception still reaches the caller.
        /// </summary>
        async Task GetByDate()
        {
            try
            {
                var iam = new IamDrawerManager();
                dpDate.Unfocus();
                alContent.IsEnabled = false;

                var result = await timeSheetManager.GetTimeSheetByDateAsync(iam.EmployeeID, dpDate.Date);

                // An empty label or "All" keeps every entry. "Pending" maps to 0, "Approved" to 1
                // and any other text to 2, so "Rejected" or an unknown label keeps only status 2.
                if (!String.IsNullOrEmpty(lblStatus.Text) && lblStatus.Text != "All")
                {
                    int StatusInt;
                    if (lblStatus.Text == "Pending")
                    {
                        StatusInt = 0;
                    }
                    else if (lblStatus.Text == "Approved")
                    {
                        StatusInt = 1;
                    }
                    else
                    {
                        StatusInt = 2;
                    }
                    result.RemoveAll(x => x.TimeSheetStatus != StatusInt);
                }
                lvTimeSheet.ItemsSource = result;

                // ShowValResult waits 3.5 seconds in its finally block, so GetByDate finishes only
                // after that delay.
                await ShowValResult(result.Count, Translation.Record);

            }
            finally
            {
                alContent.IsEnabled = true;
            }
        }

        /// <summary>
        /// The selected rows go through two manager steps: first their attendance IDs, then records
        /// with start and end times. An empty record list returns early, and the finally block
        /// still re-enables the page and shows Result.
        /// </summary>
        async Task Approve()
        {
            alContent.IsEnabled = false;
            try
            {
                var listSelectedItemServer = await timeSheetManager.GetSelectedTimeSheet(lvTimeSheet); //ServerItems
                var iam = new IamDrawerManager();

                var listAttObserver = await timeSheetManager.GetListObAttendanceID(listSelectedItemServer); //listObAttID
                var result = await timeSheetManager.GetList_AttendanceID_StartDateTime_EndDateTime(listAttObserver);
                if (result.Count <= 0)
                {
                    return;
                }

                // The first selected entry's employee decides the staff category for the whole
                // batch.
                StaffModel staffModel = await timeSheetManager.GetStaffAccess(Convert.ToInt32(listSelectedItemServer[0].EmployeeID));

                if (staffModel.StaffCategoryDescription == "SPECIAL FLEXITIME")
                {
                    List<TimeSheetModel> listSpecialFlexiApprove = await timeSheetManager.GetSpecialFlexiMarkIn(Convert.ToInt32(listSelectedItemServer[0].EmployeeID));
                    // For this type ID the approval ends with an error alert before the
                    // server is called. The finally block still runs.
                    if (listSpecialFlexiApprove[0].TimeSheetTypeID == 9104) // if MarkIn
                    {
                        await DisplayAlert(Translation.LabelError, Translation.MsgApprovalMarkout + Translation.MsgApprovalMarkout, Translation.ButtonOK);
                        return;
                    }
                }

                var resultMessage = await timeSheetManager.ObApproveAsync(result, iam.AccountModel.AccessToken); //resultMessage

                // A reply of "OBSERVEREXTENDED" counts as success and refreshes the list. Any
                // other reply is shown through ShowValResult with a count of 0.
                if (resultMessage == "OBSERVEREXTENDED")
                {
                    Result = Translation.ResultSuccess;
                    await GetByDate();
                }
                else
                {
                    Result = Translation.ResultApproved;
                    await ShowValResult(0, resultMessage);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the chain is shown to the user as the raw exception message.
                await DisplayAlert("", ex.Message, Translation.ButtonOK);
            }
            finally
            {
                alContent.IsEnabled = true;
                await ShowResult();
            }
        }

        /// <summary>
        /// Follows Approve's path without the special flexitime check and calls the reject service.
        /// Success and other replies are handled as in Approve, with the same Result texts.
        /// </summary>
        async Task Reject()
        {
            try
            {
                alContent.IsEnabled = false;

                var listSelectedItemServer = await timeSheetManager.GetSelectedTimeSheet(lvTimeSheet); //ServerItems
                var iam = new IamDrawerManager();

                var listAttObserver = await timeSheetManager.GetListObAttendanceID(listSelectedItemServer); //listObAttID
                var result = await timeSheetManager.GetList_AttendanceID_StartDateTime_EndDateTime(listAttObserver);
                if (result.Count <= 0)
                {
                    return;
                }
                else
                {
                    var resultMessage = await timeSheetManager.ObRejectAsync(result, iam.AccountModel.AccessToken);
                    if (resultMessage == "OBSERVEREXTENDED")
                    {
                        Result = Translation.ResultSuccess;
                        await GetByDate();
                    }
                    else
                    {
                        Result = Translation.ResultApproved;
                        await ShowValResult(0, resultMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("", ex.Message, Translation.ButtonOK);
            }
            finally
            {
                alContent.IsEnabled = true;
                await ShowResult();
            }
        }

        async Task ShowValResult(int count, string text)
        {
            try
            {
                // The text is the count, then a space and the given text; when the text is empty,
                // the Record translation follows the count with no space. A count of 0 with
                // "records" gives "0 records".
                valResult.Text = count + (!String.IsNullOrEmpty(text) ? ' ' + text : Translation.Record);

                // The message shows only when the count is zero; the data area always shows.
                valResult.IsVisible = count > 0 ? false : true;
                slData.IsVisible = true;

                await Task.CompletedTask;

            }
            finally
            {
                // The 3.5-second delay holds up every caller, GetByDate included, and hides
                // nothing afterwards.
                await Task.Delay(3500);
            }
        }

        async Task ShowResult()
        {
            try
            {
                // When Result is set, the text is Result, a space, then Result again. When Result
                // is empty, the text is just the Result translation.
                valResult.Text = Result + (!String.IsNullOrEmpty(Result) ? ' ' + Result : Translation.Result);

                valResult.IsVisible = slData.IsVisible = true;

                await Task.CompletedTask;

            }
            finally
            {
                // This is the same "00" text that LoadDateAsync tests before choosing the picker
                // date.
                if (valPendingCount.Text == "00")  // no reject record
                {
                    stackStatus.IsVisible = false;  //reject_tag
                }

                // The message stays up for 3.5 seconds and is then hidden.
                await Task.Delay(3500);

                valResult.IsVisible = false;
            }
        }

    }
}
