/*
 * Gives a timesheet page its server calls and its list-row layout. Every fetch builds a request
 * that carries the shared BaseApp.AuthToken and BaseApp.SignIn.Current. It passes that request to
 * BaseService.GetContent with two names, parses the returned JSON and converts it to a typed
 * response. OnAction sits above DoAction: it alerts the user with the server message and, on
 * success, refreshes and leaves the page when it was reached from the Dashboard. LoadDataTemplate
 * builds one list row in code and takes the page's handlers; it resolves its value converters
 * through StaticConverter.
 */
using Newtonsoft.Json;
using System.Threading.Tasks;
using System;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Params;
using System.Collections.Generic;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.Api.Request;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    /// <summary>
    /// Each constructor run changes the shared sign-in object, so the role and flow set here are
    /// what every later request in this class sends in its Current field.
    /// </summary>
    public class TimeSheetContentPage : BaseContentPage
    {
        public TimeSheetContentPage() : base()
        {
            // An empty or missing role falls back to "emp"; a role that is already set is kept as
            // it is.
            if (BaseApp.SignIn.Current != null && string.IsNullOrEmpty(BaseApp.SignIn.Current.Role))
                BaseApp.SignIn.Current.Role = "emp";
            // Every page that derives from this class marks the session's flow as "timesheet",
            // replacing whatever flow an earlier page set.
            BaseApp.SignIn.Current.FlowType = "timesheet";
        }

        /// <summary>
        /// An empty empNo is forwarded unchanged, so the default call and an explicit "" send the
        /// same request.
        /// </summary>
        public async Task<PageResponse> GetTimeSheetPageToken(string empNo = "")
        {
            var request = new TimeSheetRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, EmpNo= empNo };
            var json = await BaseService.GetContent("TimeSheetPage", "GetTimeSheet", request);
            // Parsing goes through an untyped JSON object first and then converts it to the
            // response type; the other fetch methods below use the same two-step pattern.
            dynamic obj = JsonConvert.DeserializeObject(json);
            PageResponse response = obj.ToObject<PageResponse>() as PageResponse;
            return response;
        }

        public async Task OnAction(ActionRequest request)
        {
            await OnAction(request.Action, request.Ids, request.Reason);
        }

        /// <summary>
        /// Returns true only when the server reports success; an empty id list, a failed result or
        /// any exception gives false.
        /// </summary>
        public async Task<bool> OnAction(string action, List<int> ids, string reason)
        {
            // Nothing is sent for an empty selection, and the user sees no alert in that case.
            if (ids.Count == 0)
                return false;
            try
            {
                var response = await DoAction(action, ids, reason);
                // The server's message is shown for both success and failure, so the user always
                // sees a result once the call returns.
                await DisplayAlert("Alert", response.Result.Message, "OK");
                if (response.Result.Ok)
                {
                    // The Dashboard refresh and the pop only happen when the page was opened from
                    // the Dashboard; from any other page the user stays here after a successful
                    // action.
                    if (PreviousPage != null && PreviousPage == typeof(Dashboard))
                    {
                        // Sends "BindData" with a fresh Dashboard as sender, so subscribers
                        // listening for that sender type and message can rebind before the page is
                        // popped back to them.
                        MessagingCenter.Send(new Dashboard(), "BindData", "");
                        await Navigation.PopAsync();
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Network, parsing and navigation failures all end here, reported with the
                // exception message, and the method then returns false.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            return false;
        }

        /// <summary>
        /// withAll is passed to the server as it is, and the code sent back is returned without any
        /// changes or filtering.
        /// </summary>
        public async Task<CodeResponse> GetWorkGroup(string empNo, string workGroup, bool withAll = false)
        {
            var prm = new WorkGroupRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = empNo,
                WorkGroup = workGroup,
                WithAll = withAll
            };
            var json = await BaseService.GetContent("Shift", "GetWorkGroup", prm);
            dynamic obj = JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<CodeResponse>();
            return response;
        }

        /// <summary>
        /// The date may be null; it is placed in the request unchanged along with the work group
        /// and shift filters.
        /// </summary>
        public async Task<CodeResponse> GetShift(string empNo, DateTime? date, string workGroup, string shift, bool withAll = false)
        {
            var prm = new ShiftRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = empNo,
                Date = date,
                WorkGroup = workGroup,
                Shift = shift,
                WithAll = withAll
            };
            var json = await BaseService.GetContent("Shift", "GetShift", prm);
            dynamic obj = JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<CodeResponse>();
            return response;
        }

        /// <summary>
        /// The parameter object is wrapped as it is, so any filtering and paging comes from the
        /// TimeSheetParam the caller fills in.
        /// </summary>
        public async Task<TimeSheetResponse> GetTimeSheet(TimeSheetParam prm)
        {
            var request = new TimeSheetRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, TimeSheetParam = prm };
            var json = await BaseService.GetContent("TimeSheet", "Get", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            TimeSheetResponse response = obj.ToObject<TimeSheetResponse>();
            return response;
        }

        public async Task<WeeklySheetResponse> GetWeeklySheet(WeeklySheetParam prm)
        {
            var request = new WeeklySheetRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, WeeklySheetParam = prm };
            var json = await BaseService.GetContent("WeeklySheet", "Get", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            WeeklySheetResponse response = obj.ToObject<WeeklySheetResponse>();
            return response;
        }

        public async Task<JournalResponse> GetJournal(JournalParam prm)
        {
            var request = new JournalRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, JournalParam = prm };
            var json = await BaseService.GetContent("Journal", "Get", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            JournalResponse response = obj.ToObject<JournalResponse>();
            return response;
        }

        /// <summary>
        /// The action string becomes the second name passed to GetContent, so each action goes to
        /// its own handler in the "TimeSheet" group; the request itself carries only the ids and
        /// the reason.
        /// </summary>
        public async Task<BaseResponse> DoAction(string action, List<int> ids, string reason = "")
        {
            var request = new ActionRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, Ids = ids, Reason = reason };
            var json = await BaseService.GetContent("TimeSheet", action, request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<BaseResponse>();
            return response;
        }

        /// <summary>
        /// The caller supplies the whole request, so the auth token and current sign-in are not
        /// filled in here as they are in the other methods.
        /// </summary>
        public async Task<ScanResponse> Scan(ScanRequest request)
        {
            var json = await BaseService.GetContent("Journal", "Scan", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            ScanResponse response = obj.ToObject<ScanResponse>() as ScanResponse;
            return response;
        }

        public async Task<CalendarResponse> GetCalendar(CalendarParam prm)
        {
            var request = new CalendarRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, CalendarParam = prm };
            var json = await BaseService.GetContent("Calendar", "Get", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            CalendarResponse response = obj.ToObject<CalendarResponse>();
            return response;
        }

        /// <summary>
        /// The edited calendar items travel in a DutyRequest rather than a CalendarRequest, under
        /// the "Calendar"/"Update" pair.
        /// </summary>
        public async Task<BaseResponse> UpdateCalendar(List<CalendarItem> itms)
        {
            var request = new DutyRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, Calendars = itms };
            var json = await BaseService.GetContent("Calendar", "Update", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<BaseResponse>();
            return response;
        }

        /// <summary>
        /// The page's own resources are searched first and the application's resources second, so a
        /// page can override a shared converter by using the same key. A missing key at the
        /// application level, or a resource that is not an IValueConverter, makes this throw.
        /// </summary>
        IValueConverter StaticConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (IValueConverter)value;
            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds one list row in code. A row has a checkbox, the employee name, a date bubble, the
        /// time, a status badge and the normal, late and overtime icons. It returns a ViewCell with
        /// its own name scope, so FindByName-style lookups on one row resolve only to that row's
        /// controls. The page passes its own row handlers.
        /// </summary>
        protected object LoadDataTemplate(EventHandler lvTimesheet_BindingContextChanged, EventHandler imgCheck_Clicked)
        {
            var cell = new ViewCell();
            // Without its own name scope, every row made from this template would register the
            // same names in one scope and clash.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            // The page handler runs when the list binds a data item to this row, after this method
            // has returned, by which point the names below are registered.
            cell.BindingContextChanged += lvTimesheet_BindingContextChanged;

            var imgCheck = new Button { StyleId = "imgCheck" };
            // The checkbox look is its image, so a change on either side of the item's
            // CheckBoxImageSource updates the other.
            imgCheck.SetBinding(Button.ImageProperty, new Binding("CheckBoxImageSource", BindingMode.TwoWay));
            imgCheck.Clicked += imgCheck_Clicked;
            imgCheck.SetBinding(VisualElement.IsVisibleProperty, new Binding("CheckBoxVisible"));
            imgCheck.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");

            var labelEmpName = new Label();
            labelEmpName.SetBinding(Label.TextProperty, new Binding("EmpName"));
            labelEmpName.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");

            var frameBubble = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            frameBubble.SetDynamicResource(VisualElement.StyleProperty, "frameBubble");
            // With all flags proportional and a width and height of 1, the bubble fills the
            // layout; the 0.2 position then has no effect, since x = 0.2 × (W − W) = 0.
            AbsoluteLayout.SetLayoutBounds(frameBubble, new Rectangle(0.2, 0.2, 1, 1));
            AbsoluteLayout.SetLayoutFlags(frameBubble, AbsoluteLayoutFlags.All);

            var lblTiming = new Label { StyleId = "lblTiming" };
            // "{0:dd}" shows only the two-digit day of the month, so the 7th shows as "07" inside
            // the bubble.
            lblTiming.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:dd}"));
            lblTiming.SetDynamicResource(VisualElement.StyleProperty, "labelBubble");
            // Proportional bounds centre the day label across the bubble at 80% of its size and
            // place it in the upper part, leaving room for the weekday label lower down.
            AbsoluteLayout.SetLayoutBounds(lblTiming, new Rectangle(0.5, 0.25, 0.8, 0.8));
            AbsoluteLayout.SetLayoutFlags(lblTiming, AbsoluteLayoutFlags.All);

            var labelWeekDay = new Label();
            labelWeekDay.SetBinding(Label.TextProperty, new Binding("WeekDay"));
            labelWeekDay.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleSub");
            AbsoluteLayout.SetLayoutBounds(labelWeekDay, new Rectangle(0.5, 0.8, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(labelWeekDay, AbsoluteLayoutFlags.All);

            // The hidden label keeps the row's Id inside the cell, where the registered name lets
            // the page's handlers read which record a row belongs to.
            var lblId = new Label { StyleId = "lblId", IsVisible = false };
            lblId.SetBinding(Label.TextProperty, new Binding("Id"));

            var labelTime = new Label();
            labelTime.SetBinding(Label.TextProperty, new Binding("TimeText"));

            var lblCheckLv = new Label { StyleId = "lblCheckLv", Text = "LV", IsVisible = false };

            var labelStatus = new Label();
            labelStatus.SetBinding(Label.TextProperty, new Binding("Status"));
            labelStatus.SetDynamicResource(VisualElement.StyleProperty, "labelListStatus");

            var frameStatus = new Frame();
            // The status frame's colour comes from the status text through the "cnvInvert"
            // converter, so the badge colour follows the status value.
            frameStatus.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Status", converter: StaticConverter("cnvInvert")));
            frameStatus.SetDynamicResource(VisualElement.StyleProperty, "frameListStatus");
            frameStatus.Content = labelStatus;

            var lblNM = new Label { StyleId = "lblNM", Text = "NM", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };
            var imageNM = new Image
            {
                Source = new FileImageSource { File = "hour_normal.png" },
                MinimumHeightRequest = 20,
                HeightRequest = 20
            };
            // All three icons bind to HourText through the same "cnvIcon" converter; the only
            // per-icon difference is the label passed as the parameter, which lets the converter
            // tell normal, late and overtime apart.
            imageNM.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: StaticConverter("cnvIcon"), converterParameter: lblNM));

            var lblLT = new Label { StyleId = "lblLT", Text = "LT", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };
            var imageLT = new Image
            {
                Source = new FileImageSource { File = "hour_late.png" },
                MinimumHeightRequest = 20,
                HeightRequest = 20
            };
            imageLT.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: StaticConverter("cnvIcon"), converterParameter: lblLT));

            var lblOT = new Label { StyleId = "lblOT", Text = "OT", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };
            var imageOT = new Image
            {
                Source = new FileImageSource { File = "hour_overtime.png" },
                MinimumHeightRequest = 20,
                HeightRequest = 20
            };
            imageOT.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: StaticConverter("cnvIcon"), converterParameter: lblOT));

            var boxSeparator = new BoxView();
            boxSeparator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");

            var rowEmpName = new RowDefinition();
            // The first row's height is bound through a converter, so the employee-name line can
            // change height or collapse row by row based on the item.
            rowEmpName.SetBinding(RowDefinition.HeightProperty, new Binding("EmpNameRowHeight", converter: StaticConverter("cnvInvertColWidth")));

            // The columns are 20 and 60 units fixed, and the rest is split 3 to 2.2; on a 300-wide
            // row the 220 left over gives about 127 and 93.
            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    rowEmpName,
                    new RowDefinition { Height = 30 },
                    new RowDefinition { Height = 30 },
                    new RowDefinition { Height = 10 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 20},
                    new ColumnDefinition { Width = 60},
                    new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength (2.2, GridUnitType.Star) }
                },
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            var stackMultiSelect = new StackLayout
            {
                Children = { imgCheck },
                VerticalOptions = LayoutOptions.Center
            };
            // Without a row or column set, the checkbox stack goes to row 0, column 0, next to the
            // employee name.
            mainGrid.Children.Add(stackMultiSelect);

            var stackEmpName = new StackLayout
            {
                Children = { labelEmpName },
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5)
            };
            Grid.SetRow(stackEmpName, 0);
            Grid.SetColumn(stackEmpName, 1);
            // The name spans columns 1 to 3, so it uses the full width beside the checkbox.
            Grid.SetColumnSpan(stackEmpName, 3);
            mainGrid.Children.Add(stackEmpName);

            var absoluteLayoutBubble = new AbsoluteLayout
            {
                Children = { frameBubble, lblTiming, labelWeekDay }
            };
            var stackBubble = new StackLayout
            {
                Children = { absoluteLayoutBubble },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackBubble, 1);
            Grid.SetColumn(stackBubble, 1);
            // The date bubble spans the two 30-unit rows, so it sits beside both the time line and
            // the icon line.
            Grid.SetRowSpan(stackBubble, 2);
            mainGrid.Children.Add(stackBubble);

            var slMultiSelect = new StackLayout
            {
                StyleId = "slMultiSelect",
                Children = { lblId, labelTime, lblCheckLv },
                Orientation = StackOrientation.Horizontal
            };
            // The time and the hidden id and "LV" labels sit in the wider star column of the first
            // 30-unit row.
            Grid.SetRow(slMultiSelect, 1);
            Grid.SetColumn(slMultiSelect, 2);
            mainGrid.Children.Add(slMultiSelect);

            var stackStatus = new StackLayout
            {
                Children = { frameStatus },
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 10, 0)
            };
            Grid.SetRow(stackStatus, 1);
            Grid.SetColumn(stackStatus, 3);
            mainGrid.Children.Add(stackStatus);

            var stackListNMLTOT = new StackLayout
            {
                Children = { imageNM, lblNM, imageLT, lblLT, imageOT, lblOT },
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackListNMLTOT, 2);
            Grid.SetColumn(stackListNMLTOT, 2);
            // The icon strip spans both star columns, so it can use the full width to the right of
            // the bubble.
            Grid.SetColumnSpan(stackListNMLTOT, 2);
            mainGrid.Children.Add(stackListNMLTOT);

            var stackSeparator = new StackLayout
            {
                Children = { boxSeparator },
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(stackSeparator, 3);
            Grid.SetColumn(stackSeparator, 0);
            // The separator spans all four columns in the last 10-unit row, drawing one line under
            // the whole row.
            Grid.SetColumnSpan(stackSeparator, 4);
            mainGrid.Children.Add(stackSeparator);

            var stackCell = new StackLayout
            {
                Children = { mainGrid }
            };
            stackCell.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");

            // Only the controls registered here can be found by name from a row; each name matches
            // the control's StyleId, and the time, status and image elements are not registered.
            nameScope.RegisterName("imgCheck", imgCheck);
            nameScope.RegisterName("lblTiming", lblTiming);
            nameScope.RegisterName("slMultiSelect", slMultiSelect);
            nameScope.RegisterName("lblId", lblId);
            nameScope.RegisterName("lblCheckLv", lblCheckLv);
            nameScope.RegisterName("lblNM", lblNM);
            nameScope.RegisterName("lblLT", lblLT);
            nameScope.RegisterName("lblOT", lblOT);

            cell.View = stackCell;
            return cell;
        }
    }
}
