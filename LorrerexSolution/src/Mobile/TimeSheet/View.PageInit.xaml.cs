/*
 * Runs a page that loads the signed-in employee and their timesheets for a date range, shows them
 * in a grouped list, and lets the user pick rows to approve or reject. When the page loads,
 * LoadData wires the button commands and fetches the employee, and its callback then calls
 * btnFilter_Clicked. That method posts a request with the chosen date range to the main thread.
 * Replies come back as MessageResult objects to _service_dbCompleted, which dispatches on the
 * lower-cased method name. The list is filled there, and approve or reject replies trigger a
 * reload. The IsSelectEmployee and IsMyApproveTs flags, reset in LoadData, decide whether rows
 * stay in their groups or are merged into one filtered group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Lorrerex.Core.Utility;
using Lorrerex.DataObject;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.App.CustomRenderer.Loader;
using Lorrerex.Solution.Mobile.App.Message.Result.Timesheet;
using Lorrerex.Solution.Mobile.TimeSheet.Converter;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Mobile.Shared.Function;
using Lorrerex.Solution.Mobile.Shared.Message.Result.Lanugage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.TimeSheet.Message.Request;
using Lorrerex.Solution.Mobile.TimeSheet.Message.Result;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : TimeSheetContentPage, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Builds the page with both header buttons shown. The visibility flags are set before
        /// InitializeComponent, so the XAML sees them while it is built.
        /// </summary>
        public View()
        {
            LeftButtonVisibility = true;
            RightButtonVisibility = true;

            this.InitializeComponent();
        }

        #region Override Page
        /// <summary>
        /// Runs the base page initialisation first, then marks the page as initialized.
        /// </summary>
        protected override void Page_Init(object sender, EventArgs e)
        {
            base.Page_Init(sender, e);

            this.Initialized = true;
        }

        /// <summary>
        /// Holds the rights string passed to GetUserRights in Page_Loaded.
        /// </summary>
        private string _pageRights = null;

        /// <summary>
        /// Shows the refresh indicator and makes this page its own binding source. It then loads
        /// data; the callback fills the employee labels and starts the first timesheet query.
        /// </summary>
        protected override void Page_Loaded(object sender, EventArgs e)
        {
            base.Page_Loaded(sender, e);
            this.IsRefreshing = true;
            // With the page as BindingContext, XAML bindings resolve against ResultEmployee,
            // ResultTimeSheet, EmpName and the other properties declared on this class.
            this.BindingContext = this;
            _pageRights.GetUserRights(this.User_Role_, MenuRights.ListView);
            LoadData(() =>
            {
                // Only the first employee in the list is used for the labels and for every later
                // ownership check on the page.
                if (ResultEmployee != null && ResultEmployee.EmployeeList.Count > 0)
                {
                    lblEmpNo.Text = ResultEmployee.EmployeeList[0].EMP_NO;
                    lblEmpName.Text = ResultEmployee.EmployeeList[0].EMP_NAME;
                    // Passing null sender and args reuses the filter logic to run the first query
                    // with the dates LoadData put in the pickers.
                    btnFilter_Clicked(null, null);
                }
            });
        }
        #endregion

        #region Properties
        /// <summary>
        /// Starts as an empty result rather than null, so the null check in btnFilter_Clicked
        /// passes before GetEmployee has returned.
        /// </summary>
        private ResultTimesheetEmp _resultEmployee = new ResultTimesheetEmp();
        /// <summary>
        /// Holds the last completed timesheet reply; it stays null until a "timesheetgetdata" reply
        /// has IsComplete set.
        /// </summary>
        private ResultTimeSheet _resultTimeSheet = null;

        /// <summary>
        /// Employee result shared by the label fill, the ownership tests on each row and the
        /// approve filters. Setting it raises PropertyChanged with "ResultEmployee" through
        /// CallerMemberName.
        /// </summary>
        public ResultTimesheetEmp ResultEmployee
        {
            get { return _resultEmployee; }
            set
            {
                _resultEmployee = value;
                NotifyPropertyChanged();
            }
        }
        public ResultTimeSheet ResultTimeSheet
        {
            get { return _resultTimeSheet; }
            set
            {
                _resultTimeSheet = value;
                NotifyPropertyChanged();
            }
        }
        private string _empName;
        public string EmpName
        {
            get { return _empName; }
            set
            {
                _empName = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Handles every service reply for this page. It picks a branch by MethodName and does
        /// nothing on a null result. Each known branch first turns off the refresh indicator. If
        /// the reply is an error, the branch clears IsError, shows the message and stops. Any
        /// exception thrown while building the UI is caught and shown as an error message.
        /// </summary>
        private void _service_dbCompleted(Lorrerex.CrossCutting.MessageResult obj)
        {
            try
            {
                if (obj == null)
                {
                    return;
                }

                // The comparison is case-insensitive on the incoming side; for example
                // "TimesheetGetData" becomes "timesheetgetdata" and matches the second branch.
                string methodname = obj.MethodName.ToLower();
                if (methodname == "employeebylogin")
                {
                    this.IsRefreshing = false;
                    if (obj.IsError == true)
                    {
                        // IsError is reset on the shared result object before the message is
                        // shown.
                        obj.IsError = false;
                        ShowMessageError(obj.Message);
                        return;
                    }
                    // An employee reply only updates the labels. It does not assign
                    // ResultEmployee, so the ownership checks keep using whatever GetEmployee
                    // delivered.
                    ResultTimesheetEmp result = obj.ConvertTo<ResultTimesheetEmp>();
                    if (result.IsComplete)
                    {
                        // A complete reply with a null or empty list is reported as "no data"
                        // rather than as a failure.
                        if (result.EmployeeList == null || result.EmployeeList.Count < 1)
                        {
                            ShowMessageError(AppVersion.TranslateMessageError(AppResource.MESSAGE_ERROR_NO_DATA));
                        }
                        else
                        {
                            lblEmpNo.Text = result.EmployeeList[0].EMP_NO;
                            lblEmpName.Text = result.EmployeeList[0].EMP_NAME;
                        }
                    }
                    else
                    {
                        ShowMessageError(result, AppResource.MESSAGE_FEEDBACK_NO01);
                    }
                }
                else if (methodname == "timesheetgetdata")
                {
                    this.IsRefreshing = false;
                    if (obj.IsError == true)
                    {
                        obj.IsError = false;
                        ShowMessageError(obj.Message);
                        return;
                    }
                    // Timesheet reply path: it builds a tSheet wrapper per row, groups the
                    // wrappers, and then either shows all groups or one filtered group depending
                    // on the mode flags.
                    ResultTimeSheet result = obj.ConvertTo<ResultTimeSheet>();
                    if (result.IsComplete)
                    {
                        // The reply is stored before the emptiness check, so ResultTimeSheet
                        // reflects even an empty result.
                        ResultTimeSheet = result;
                        if (result.TimesheetList != null && result.TimesheetList.Count() > 0)
                        {
                            // The count label shows the raw number of rows in the reply. In
                            // filtered mode it is later set to "0" if nothing survives the filter.
                            valCount.Text = result.TimesheetList.Count().ToString();
                            ObservableCollection<tSheet> listTimesheet = new ObservableCollection<tSheet>();

                            // Rows are sorted by date ascending before wrapping, so the list and
                            // the grouping see them in date order.
                            foreach (tTimeSheet item in result.TimesheetList.OrderBy(i => i.dDATE))
                            {
                                tSheet itemNew = new tSheet();
                                itemNew.objTimesheet = item;
                                // A row counts as the user's own only when the employee list has
                                // at least one entry and the row's EMP_NO equals the first entry's
                                // EMP_NO.
                                bool isMyTS = false;
                                if (ResultEmployee != null && ResultEmployee.EmployeeList != null && ResultEmployee.EmployeeList.Count > 0)
                                {
                                    if (item.EMP_NO == ResultEmployee.EmployeeList[0].EMP_NO)
                                    {
                                        isMyTS = true;
                                        valPendingCount.SetDynamicResource(Label.StyleProperty, "labelListGroup");
                                    }
                                    else
                                    {
                                        valPendingCount.SetDynamicResource(Label.StyleProperty, "labelListGroup");
                                    }
                                }
                                // The selection checkbox is shown only on the user's own rows
                                // whose IS_APPROVE string equals ApproveStatus.No. Approved or
                                // rejected rows, and other people's rows, stay unselectable here.
                                itemNew.VisibleChoice = isMyTS && (item.IS_APPROVE == ApproveStatus.No + "");
                                listTimesheet.Add(itemNew);
                            }

                            // Second pass that sets each row's background colour from its STATUS,
                            // compared against the group descriptions of DayWork.Weekend and
                            // DayWork.Holiday.
                            for (int i = 0; i < listTimesheet.Count; i++)
                            {
                                if (listTimesheet[i].objTimesheet.STATUS == DayWork.Weekend.GetGroupDescription() + "")
                                    listTimesheet[i].BackGroundColorList = App.Const.GROUP_COLOR_4;
                                else if (listTimesheet[i].objTimesheet.STATUS == DayWork.Holiday.GetGroupDescription() + "")
                                    listTimesheet[i].BackGroundColorList = App.Const.GROUP_COLOR_4;
                                else
                                    listTimesheet[i].BackGroundColorList = App.Const.GROUP_COLOR_4;
                            }

                            // A single title map entry drives the grouping, so CreateGroup
                            // receives one group name and one title.
                            List<ImageCircle.Forms.Plugin.Abstractions.TMSMapModel> listTitleMap = new List<ImageCircle.Forms.Plugin.Abstractions.TMSMapModel>();
                            listTitleMap.Add(new ImageCircle.Forms.Plugin.Abstractions.TMSMapModel(ApprovalListDataGroupTimeSheet.GropName, ApprovalListDataGroupTimeSheet.Title, false));
                            // If grouping yields nothing, the list is cleared and "no data" is
                            // shown, even though the reply itself had rows.
                            List<GroupApprovalListDataTimeSheet<tSheet>> listGroup = GroupApprovalListDataTimeSheet<tSheet>.CreateGroup(listTimesheet, listTitleMap, true);

                            if (listGroup != null && listGroup.Count > 0)
                            {
                                // Default mode shows the groups as built, with a custom group
                                // header template.
                                if (!IsSelectEmployee && !IsMyApproveTs)
                                {
                                    lvTimeSheet.GroupHeaderTemplate = this.CreateStackListGroup();
                                    lvTimeSheet.IsGroupingEnabled = true;
                                    lvTimeSheet.ItemsSource = new ObservableCollection<GroupApprovalListDataTimeSheet<tSheet>>(listGroup);
                                }
                                else
                                {
                                    // Filtered modes flatten every group into one new group with
                                    // the same name and title.
                                    ObservableCollection<GroupApprovalListDataTimeSheet<tSheet>> listGroupTSNew = new ObservableCollection<GroupApprovalListDataTimeSheet<tSheet>>();
                                    GroupApprovalListDataTimeSheet<tSheet> groupApproveTSNew = new GroupApprovalListDataTimeSheet<tSheet>(ApprovalListDataGroupTimeSheet.GropName, ApprovalListDataGroupTimeSheet.Title);

                                    foreach (var itemSheet in listGroup)
                                    {
                                        foreach (var itemSub in itemSheet)
                                        {
                                            // In IsSelectEmployee mode only the user's own rows
                                            // are kept and they get GROUP_COLOR_2. If both flags
                                            // are true, this branch wins.
                                            if (IsSelectEmployee)
                                            {
                                                // The null-conditional stops at ResultEmployee only;
                                                // a null EmployeeList still reaches the indexer.
                                                if (itemSub.objTimesheet.EMP_NO == ResultEmployee?.EmployeeList[0].EMP_NO)
                                                {
                                                    itemSub.BackGroundColorList = Const.GROUP_COLOR_2;
                                                    groupApproveTSNew.Add(itemSub);
                                                }
                                            }
                                            else if (IsMyApproveTs)
                                            {
                                                // In IsMyApproveTs mode only other employees' rows
                                                // are kept, and each is made selectable regardless
                                                // of its approval state. The colour here is set on
                                                // the group, not on the row.
                                                if (itemSub.objTimesheet.EMP_NO != ResultEmployee?.EmployeeList[0].EMP_NO)
                                                {
                                                    if (itemSub.objTimesheet.STATUS == DayWork.Weekend.GetGroupDescription() + "")
                                                        groupApproveTSNew.BackGroundColorList = App.Const.GROUP_COLOR_4;
                                                    else if (itemSub.objTimesheet.STATUS == DayWork.Holiday.GetGroupDescription() + "")
                                                        groupApproveTSNew.BackGroundColorList = App.Const.GROUP_COLOR_4;
                                                    else
                                                        groupApproveTSNew.BackGroundColorList = App.Const.GROUP_COLOR_4;

                                                    itemSub.VisibleChoice = true;
                                                    groupApproveTSNew.Add(itemSub);
                                                }
                                            }
                                        }
                                    }
                                    // When the filter keeps at least one row, grouping stays on
                                    // and the single merged group is bound.
                                    if (groupApproveTSNew.Count > 0)
                                    {
                                        listGroupTSNew.Add(groupApproveTSNew);
                                        lvTimeSheet.IsGroupingEnabled = true;
                                        lvTimeSheet.ItemsSource = listGroupTSNew;
                                    }
                                    else
                                    {
                                        // An empty filter result clears the list, shows a zero
                                        // count and hides the data panel.
                                        lvTimeSheet.ItemsSource = null;
                                        valCount.Text = "0";
                                        slData.IsVisible = false;
                                    }
                                }
                                // Clears any selection carried over from the previous ItemsSource.
                                lvTimeSheet.SelectedItem = null;
                            }
                            else
                            {
                                lvTimeSheet.ItemsSource = null;
                                ShowMessageError(AppVersion.TranslateMessageError(AppResource.MESSAGE_ERROR_NO_DATA));
                            }
                        }
                        else
                        {
                            ShowMessageError(AppVersion.TranslateMessageError(AppResource.MESSAGE_ERROR_NO_DATA));

                            // With no rows at all, the list is cleared and every total property is
                            // re-announced so bound totals refresh. The count shows "-" rather
                            // than "0".
                            lvTimeSheet.ItemsSource = null;
                            NotifyPropertyChanged("Total");
                            NotifyPropertyChanged("TotalDetail");
                            NotifyPropertyChanged("TotalApprove");
                            NotifyPropertyChanged("TotalWaitingApprove");
                            NotifyPropertyChanged("TotalReject");
                            NotifyPropertyChanged("TotalLate");
                            NotifyPropertyChanged("TotalAbsence");

                            valCount.Text = "-";
                        }
                    }
                    else
                    {
                        ShowMessageError(result, AppResource.MESSAGE_FEEDBACK_NO01);
                    }
                }
                else if (methodname == "timesheetapprove" || methodname == "timesheetreject")
                {
                    // Approve and reject replies share one path: on success the server message is
                    // shown and the list is reloaded through btnFilter_Clicked with the current
                    // picker dates.
                    this.IsRefreshing = false;

                    if (obj.IsError == true)
                    {
                        obj.IsError = false;
                        ShowMessageError(obj.Message);
                        return;
                    }

                    ResultTimeSheet result = obj.ConvertTo<ResultTimeSheet>();

                    if (result.IsComplete)
                    {
                        ShowMessageInfo(result.Message);
                        btnFilter_Clicked(null, null);
                    }
                    else
                    {
                        ShowMessageError(result, AppResource.MESSAGE_FEEDBACK_NO01);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
        #endregion

        #region Private MEthod
        /// <summary>
        /// Prepares the page and wires its commands. It returns early without wiring anything when
        /// the cached language list is empty or has no entry whose LANG_ID equals Language. The
        /// optional callback is passed to GetEmployee and is also invoked directly later in this
        /// method. Exceptions are shown as error messages.
        /// </summary>
        private void LoadData(Action callback = null)
        {
            try
            {
                if (App.workingStorage.LanguageList == null || App.workingStorage.LanguageList.Count < 1)
                {
                    return;
                }

                Language obj = App.workingStorage.LanguageList.FirstOrDefault(i => i.LANG_ID == Language);
                if (obj == null)
                {
                    return;
                }

                // The status label is set to a fixed English text, not a translated one.
                lblStatus.Text = "Status";

                // Both pickers start on the stored SelectDate, so the first query covers a single
                // day.
                dpFromDate.Date = App.workingStorage.SelectDate;

                dpToDate.Date = App.workingStorage.SelectDate;

                // Every load resets to the default grouped mode.
                IsSelectEmployee = false;
                IsMyApproveTs = false;

                // Add opens ViewDetail in Create mode. The page passes itself as objPage to the
                // detail view.
                btnAdd.Command = new Command((obj1) =>
                {
                    try
                    {
                        var topage = new ViewDetail();
                        topage.Rqst = new RequestApprovalTimeSheet { PageMode = PageMode.Create };
                        topage.objPage = this;
                        Navigation.PushAsync(topage);
                    }
                    catch (Exception ex)
                    {
                        ShowMessageError(ex);
                    }
                });

                // Approve collects the chosen rows, takes the first one's TS_IDNO and date, builds
                // an approval XML of the chosen dates, and opens ViewDetail in EditData mode with
                // RightStatus set to ApproveStatus.Yes. It does nothing when no list is bound or
                // nothing is chosen.
                btnApprove.Command = new Command((obj1) =>
                {
                    if (lvTimeSheet == null || lvTimeSheet.ItemsSource == null) return;

                    tTimeSheet timesheet = null;
                    string xml = "";
                    // In filtered modes the choices are read from Items; in grouped mode they are
                    // read from the bound groups.
                    if (IsSelectEmployee || IsMyApproveTs)
                    {
                        if (Items != null && Items.Where(x => x.IsChoice).Count() > 0)
                        {
                            timesheet = Items.ToList().Where(x => x.IsChoice).FirstOrDefault().objTimesheet;

                            // Chosen rows are grouped by EMP_NO, and each group's dates, formatted
                            // with DATE_TIME_FORMAT_YYYYMMDD, are joined with commas. For two
                            // chosen rows of employee E1 on two days, DATES_LOG becomes
                            // "day1,day2". Only the first employee's serialized ApprovalXML is
                            // kept by FirstOrDefault.
                            xml = Items.ToList().Where(x => x.IsChoice).ToList().GroupBy(g => g.objTimesheet.EMP_NO).
                                Select(us =>
                                new ApprovalXML
                                {
                                    EMP_NO = us.Key,
                                    DATES_LOG = us.Select(x => x.objTimesheet.dDATE.GetGroupDescription(App.Const.DATE_TIME_FORMAT_YYYYMMDD)).Aggregate((t, y) => t + "," + y)
                                }.Serialize()).FirstOrDefault();
                        }
                    }
                    else
                    {
                        // Each group with a chosen row overwrites timesheet and xml, so after the
                        // loop they come from the last such group.
                        foreach (var item in ((ObservableCollection<GroupApprovalListDataTimeSheet<tSheet>>)lvTimeSheet.ItemsSource))
                        {
                            if (item != null && item.Where(x => x.IsChoice).Count() > 0)
                            {
                                timesheet = item.ToList().Where(x => x.IsChoice).FirstOrDefault().objTimesheet;

                                xml = item.ToList().Where(x => x.IsChoice).ToList().GroupBy(g => g.objTimesheet.EMP_NO).
                                Select(us =>
                                new ApprovalXML
                                {
                                    EMP_NO = us.Key,
                                    DATES_LOG = us.Select(x => x.objTimesheet.dDATE.GetGroupDescription(App.Const.DATE_TIME_FORMAT_YYYYMMDD)).Aggregate((t, y) => t + "," + y)
                                }.Serialize()).FirstOrDefault();
                            }
                        }
                    }

                    // Nothing chosen means no navigation.
                    if (timesheet == null) return;

                    var topage = new ViewDetail();
                    // The same XML is sent as both the new and the old date log.
                    topage.Rqst = new RequestApprovalTimeSheet { PageMode = PageMode.EditData, TS_IDNO = timesheet.TS_IDNO, OLD_DATE = timesheet.dDATE, DATE_LOG = xml, OLD_DATE_LOG = xml, RightStatus = ApproveStatus.Yes + "" };
                    topage.Rqst.ListIndex = Items.ToList().Where(x => x.IsChoice).Count();
                    // Both sides of the fraction are the chosen count; for three chosen rows the
                    // text is "3/3".
                    topage.Rqst.TempListIndexAndStatus = Items.ToList().Where(x => x.IsChoice).Count() + "/" + Items.ToList().Where(x => x.IsChoice).Count();
                    topage.objPage = this;
                    Navigation.PushAsync(topage);
                    // Choices are cleared after navigation starts, so returning to the page shows
                    // no row still ticked.
                    if (Items != null)
                        Items.ToList().ForEach(i => i.IsChoice = false);
                });

                // Reject follows the same selection rules as approve but builds no XML. It passes
                // the chosen count as rejectCount and sets RightStatus to ApproveStatus.Reject.
                btnReject.Command = new Command((obj1) =>
                {
                    if (lvTimeSheet == null || lvTimeSheet.ItemsSource == null) return;
                    tTimeSheet timesheet = null;

                    if (IsSelectEmployee || IsMyApproveTs)
                    {
                        if (Items != null && Items.Where(x => x.IsChoice).Count() > 0)
                        {
                            timesheet = Items.ToList().Where(x => x.IsChoice).FirstOrDefault().objTimesheet;


                        }
                    }
                    else
                    {
                        foreach (var item in ((ObservableCollection<GroupApprovalListDataTimeSheet<tSheet>>)lvTimeSheet.ItemsSource))
                        {
                            if (item != null && item.Where(x => x.IsChoice).Count() > 0)
                            {
                                timesheet = item.ToList().Where(x => x.IsChoice).FirstOrDefault().objTimesheet;

                            }
                        }

                    }

                    if (timesheet == null) return;

                    var topage = new ViewDetail();
                    topage.Rqst = new RequestApprovalTimeSheet { PageMode = PageMode.EditData, TS_IDNO = timesheet.TS_IDNO, OLD_DATE = timesheet.dDATE, RightStatus = ApproveStatus.Reject + "" };
                    topage.rejectCount = Items.ToList().Where(x => x.IsChoice).Count();
                    topage.objPage = this;
                    Navigation.PushAsync(topage);
                    if (Items != null)
                        Items.ToList().ForEach(i => i.IsChoice = false);
                });

                // Select-all toggles AllChecked and applies it only to rows whose IS_APPROVE
                // equals ApproveStatus.No and whose async value is 0. Already processed rows and
                // rows with a non-zero async value keep their state.
                imgCheckAll.Command = new Command((obj1) =>
                {
                    if (lvTimeSheet != null)
                    {
                        if (lvTimeSheet.ItemsSource != null)
                        {
                            if (IsSelectEmployee || IsMyApproveTs)
                            {
                                AllChecked = !AllChecked;
                                Items.ToList().FindAll(i => i.objTimesheet.IS_APPROVE == ApproveStatus.No + "" && i.async == 0).ForEach(i => i.IsChoice = AllChecked);
                                // The source is reassigned after the change so the list view picks
                                // up the new choice flags.
                                lvTimeSheet.ItemsSource = Items;
                            }

                            else
                            {
                                AllChecked = !AllChecked;
                                foreach (var item in ((ObservableCollection<GroupApprovalListDataTimeSheet<tSheet>>)lvTimeSheet.ItemsSource))
                                {
                                    item?.ToList().FindAll(i => i.objTimesheet.IS_APPROVE == ApproveStatus.No + "" && i.async == 0).ForEach(i => i.IsChoice = AllChecked);
                                }
                                lvTimeSheet.ItemsSource = ((ObservableCollection<GroupApprovalListDataTimeSheet<tSheet>>)lvTimeSheet.ItemsSource);

                            }
                        }
                    }
                });

                // Fetches the employee through the base page. Its result is stored in
                // ResultEmployee before the callback runs, so the callback can read it.
                base.GetEmployee((resultEmp) =>
                {
                    this.ResultEmployee = resultEmp;
                    if (callback != null)
                        callback();
                }, false);

                // The callback also runs here, right after GetEmployee is called. It then sees
                // whatever ResultEmployee holds at that moment, which starts as the empty initial
                // result.
                if (callback != null)
                    callback();

                // Filter saves the from-date as the working date before querying, so the next page
                // load starts on it.
                btnFilter.Command = new Command((obj1) =>
                {
                    App.workingStorage.SelectDate = dpFromDate.Date;
                    btnFilter_Clicked(null, null);
                });

                // Clears the timesheet collection and re-announces every total, so bound summary
                // labels reset on each load.
                this.ListTimeSheet.Clear();
                NotifyPropertyChanged("Total");
                NotifyPropertyChanged("TotalDetail");
                NotifyPropertyChanged("TotalApprove");
                NotifyPropertyChanged("TotalWaitingApprove");
                NotifyPropertyChanged("TotalReject");
                NotifyPropertyChanged("TotalLate");
                NotifyPropertyChanged("TotalAbsence");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Runs a timesheet query for the picker range. The work is started on a task, but the body
        /// is posted to the main thread because it reads pickers and sets UI state. The await ends
        /// once the body is posted, not once the query finishes.
        /// </summary>
        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        Device.InvokeOnMainThreadAsync(() =>
                        {
                            if (ResultEmployee == null)
                            {
                                return;
                            }

                            // Only the date parts are compared, so the same day with different
                            // times passes; a from-date after the to-date shows an error and sends
                            // nothing.
                            if (dpFromDate.Date.Date > dpToDate.Date.Date)
                            {
                                ShowMessageError(AppVersion.TranslateMessageError("STR_MESSAGE_DATE_COMPARE_ERROR"));
                                return;
                            }

                            App.workingStorage.SelectDate = dpFromDate.Date.Date;

                            // A stored employee result, serialized as XML, acts as a gate. If its
                            // first EMP_NO differs from the page's current employee, the query is
                            // skipped and refreshing is turned off.
                            string resultEmpTest = App.workingStorage.TimeSheetResultEmp;
                            ResultTimesheetEmp resultEmpTemp = null;
                            if (string.IsNullOrEmpty(resultEmpTest) == false)
                            {
                                resultEmpTemp = Utils.DeserializeFromXml<ResultTimesheetEmp>(resultEmpTest);
                                if (resultEmpTemp != null && resultEmpTemp.EmployeeList != null)
                                {
                                    // This check indexes element 0 of both lists without testing
                                    // their counts.
                                    if (ResultEmployee.EmployeeList[0].EMP_NO != resultEmpTemp.EmployeeList[0].EMP_NO)
                                    {
                                        this.IsRefreshing = false;
                                        return;
                                    }
                                }
                            }

                            // The indicator is turned on here and turned off by the reply branch
                            // in _service_dbCompleted.
                            this.IsRefreshing = true;

                            // Both bounds are truncated to midnight and sent as text in the
                            // YYYYMMDD date format, so the range covers whole days.
                            tTimeSheetDetail argument = new tTimeSheetDetail();
                            argument.START_DATE = Utils.TruncTime(dpFromDate.Date).ToString(App.Const.DATE_TIME_FORMAT_YYYYMMDD);
                            argument.STOP_DATE = Utils.TruncTime(dpToDate.Date).ToString(App.Const.DATE_TIME_FORMAT_YYYYMMDD);

                            GetTimesheet(argument);
                        });
                    }
                    catch (Exception ex)
                    {
                        ShowMessageError(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        // The event that Xamarin Forms listens for in order to find out that the value of a property has changed.
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name. CallerMemberName fills in the calling
        /// property's name when no name is passed, while the total properties are announced by
        /// explicit strings. With no subscribers nothing is raised.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
