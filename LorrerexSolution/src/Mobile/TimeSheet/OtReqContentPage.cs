/*
 * Base page for overtime-request screens. The constructor stamps the signed-in context with a
 * role, a module and the "otreq" flow type. Each service method wraps its arguments with
 * BaseApp.AuthToken and that context, then calls BaseService.GetContent with a controller and
 * action name. It parses the returned JSON into an untyped JSON.NET token and maps it onto the
 * expected response type. OnAction layers an alert and a dashboard refresh on top of
 * DoActionOtReq. CreateOtReqCell builds the list row in code, and the deriving page supplies the
 * row event handlers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    /// <summary>
    /// Meant to be derived: CreateOtReqCell is protected and takes its row handlers from the
    /// subclass.
    /// </summary>
    public class OtReqContentPage : BaseContentPage
    {
        /// <summary>
        /// Fills Role and Module only when they are empty, so values that are already set survive,
        /// but FlowType is overwritten every time. When nobody is signed in (Current is null),
        /// nothing is set and later requests carry a null Current.
        /// </summary>
        public OtReqContentPage()
        {
            if(BaseApp.SignIn.Current != null)
            {
                if(string.IsNullOrEmpty(BaseApp.SignIn.Current.Role))
                    BaseApp.SignIn.Current.Role = "emp";

                if(string.IsNullOrEmpty(BaseApp.SignIn.Current.Module))
                    BaseApp.SignIn.Current.Module = "TimeSheet";

                BaseApp.SignIn.Current.FlowType = "otreq";
            }
        }
        /// <summary>
        /// Posts to TimeSheetPage/GetTimeSheet. DeserializeObject without a type argument returns a
        /// JSON.NET token, and ToObject then maps its properties onto PageResponse.
        /// </summary>
        public async Task<PageResponse> GetTimeSheetPageToken()
        {
            var request = new TimeSheetRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current
            };
            
            string json = await BaseService.GetContent("TimeSheetPage", "GetTimeSheet", request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<PageResponse>() as PageResponse;
            return response;
        }
        
        /// <summary>
        /// Forwards the request's Action, Ids and Reason to the overload below and discards its
        /// success flag.
        /// </summary>
        public async Task OnAction(ActionRequest request)
        {
            await OnAction(request.Action, request.Ids, request.Reason);
        }
        /// <summary>
        /// Returns true only when the server reports Ok. An empty id list returns false without any
        /// server call. The count check runs before the try, so a null list throws to the caller
        /// instead of raising an alert.
        /// </summary>
        public async Task<bool> OnAction(string action, List<int> ids, string reason)
        {
            if(ids.Count == 0 ) return false;
            try {
                BaseResponse response = await DoActionOtReq(action, ids, reason);
                // The server's message is shown whether or not the action succeeded. If Result is
                // missing, the resulting exception is caught below and its message is shown
                // instead.
                await DisplayAlert("Alert", response.Result.Message, "OK");
                if(response.Result.Ok)
                {
                    // PreviousPage holds a Type, so this checks whether the page was opened from
                    // the Dashboard.
                    if(PreviousPage != null && PreviousPage == typeof(Dashboard))
                    {
                        // Publishes "BindData" with a fresh Dashboard instance as the sender and
                        // an empty string as the argument, so subscribers registered for Dashboard
                        // senders rebind their data.
                        MessagingCenter.Send(new Dashboard(), "BindData", "");
                    }
                    return true;
                }
            } catch(System.Exception ex) {
                // Every failure, whether network, parsing or a missing field, ends here and makes
                // the method return false.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            return false;
        }
        
        /// <summary>
        /// Loads overtime requests matching the filter in prm through the OtReq/Get action.
        /// </summary>
        public async Task<OtReqResponse> GetOtReq(OtReqParam prm)
        {
            var request = new OtReqRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                OtReqParam = prm
            };
            
            string json = await BaseService.GetContent("OtReq", "Get", request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<OtReqResponse>();
            return response;
        }
        /// <summary>
        /// Same request shape as GetOtReq but calls OtReq/GetInbox, so only the action name
        /// differs.
        /// </summary>
        public async Task<OtReqResponse> GetInbox(OtReqParam prm)
        {
            var request = new OtReqRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                OtReqParam = prm
            };
            
            string json = await BaseService.GetContent("OtReq", "GetInbox", request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<OtReqResponse>();
            return response;
        }
        /// <summary>
        /// The action string becomes the server action name under the OtReq controller verbatim, so
        /// a caller passing "X" reaches OtReq/X. The reason defaults to empty for actions that need
        /// none.
        /// </summary>
        public async Task<BaseResponse> DoActionOtReq(string action, List<int> ids, string reason = "")
        {
            var request = new ActionRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Ids = ids,
                Reason = reason
            };
            
            string json = await BaseService.GetContent("OtReq", action, request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<BaseResponse>();
            return response;
        }
        /// <summary>
        /// Fetches calendar data for the filter in prm from Calendar/Get.
        /// </summary>
        public async Task<CalendarResponse> GetCalendar(CalendarParam prm)
        {
            var request = new CalendarRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                CalendarParam = prm
            };

            string json = await BaseService.GetContent("Calendar", "Get", request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<CalendarResponse>();
            return response;
        }
        /// <summary>
        /// Sends the edited calendar items inside a DutyRequest to Calendar/Update and returns the
        /// server's result.
        /// </summary>
        public async Task<BaseResponse> UpdateCalendar(List<CalendarItem> itms)
        {
            var request = new DutyRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Calendars = itms
            };
            
            string json = await BaseService.GetContent("Calendar", "Update", request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<BaseResponse>();
            return response;
        }

        /// <summary>
        /// Looks a key up in the page's own resources first, then in the application's, and returns
        /// null if neither has it. Callers cast the result to IValueConverter, so a missing key
        /// gives a binding with no converter.
        /// </summary>
        private object FindStaticResource (string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue (key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
                return value;
            return null;
        }

        // Item template of the overtime request list; the page passes its own row handlers
        protected ViewCell CreateOtReqCell (EventHandler lvOtReq_BindingContextChanged, EventHandler imgCheck_Clicked)
        {
            var cell = new ViewCell ();
            // Gives the cell its own name scope so the handlers can find this row's controls by
            // the names registered at the end.
            var nameScope = new Xamarin.Forms.Internals.NameScope ();
            Xamarin.Forms.Internals.NameScope.SetNameScope (cell, nameScope);

            var stackCell = new StackLayout ();
            // A dynamic resource reference, so the style is re-applied if the resource dictionary
            // entry changes.
            stackCell.SetDynamicResource (VisualElement.StyleProperty, "stackListViewCell");

            var grid = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };

            var rowEmpName = new RowDefinition ();
            // Row 0's height comes from the item's EmpNameRowHeight passed through the
            // cnvInvertColWidth converter, which lets the employee-name row vary per item.
            rowEmpName.SetBinding (RowDefinition.HeightProperty, new Binding ("EmpNameRowHeight", converter: (IValueConverter)FindStaticResource ("cnvInvertColWidth")));
            grid.RowDefinitions.Add (rowEmpName);
            // Fixed rows of 30, 34 and 10 units follow: time/status, hours, and separator.
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (30) });
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (34) });
            grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (10) });

            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (20) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (60) });
            // After the fixed 20 and 60 columns, the remaining width splits 3:2. For example, a
            // 300-wide cell leaves 220, giving 132 and 88.
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });

            // Check box
            var slCheck = new StackLayout { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow (slCheck, 0);
            Grid.SetColumn (slCheck, 0);
            // The check button spans rows 0 and 1, so it sits beside both the name and the time.
            Grid.SetRowSpan (slCheck, 2);
            var imgCheck = new Button ();
            // The icon is bound OneWay from CheckBoxImageSource, so the Clicked handler must
            // change the item's property to change the image.
            imgCheck.SetBinding (Button.ImageProperty, new Binding ("CheckBoxImageSource", BindingMode.OneWay));
            imgCheck.Clicked += imgCheck_Clicked;
            imgCheck.SetBinding (VisualElement.IsVisibleProperty, new Binding ("CheckBoxVisible"));
            imgCheck.SetDynamicResource (VisualElement.StyleProperty, "imageCheck");
            Grid.SetColumn (imgCheck, 0);
            slCheck.Children.Add (imgCheck);
            grid.Children.Add (slCheck);

            // Employee name
            var stackEmpName = new StackLayout {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness (5)
            };
            Grid.SetRow (stackEmpName, 0);
            Grid.SetColumn (stackEmpName, 1);
            Grid.SetColumnSpan (stackEmpName, 3);
            // The entry is disabled, so the name is display-only.
            var entryEmpName = new EntryBorderless { IsEnabled = false };
            entryEmpName.SetBinding (Entry.TextProperty, new Binding ("EmpName"));
            stackEmpName.Children.Add (entryEmpName);
            grid.Children.Add (stackEmpName);

            // Date bubble
            var stackBubble = new StackLayout {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow (stackBubble, 1);
            Grid.SetColumn (stackBubble, 1);
            Grid.SetRowSpan (stackBubble, 2);
            var absBubble = new AbsoluteLayout ();

            var frameBubble = new Frame {
                Margin = new Thickness (0),
                Padding = new Thickness (0)
            };
            frameBubble.SetDynamicResource (VisualElement.StyleProperty, "frameBubble");
            // With AbsoluteLayoutFlags.All every value is proportional: the frame fills the bubble
            // and is anchored at 20% along both axes.
            AbsoluteLayout.SetLayoutBounds (frameBubble, new Rectangle (0.2, 0.2, 1, 1));
            AbsoluteLayout.SetLayoutFlags (frameBubble, AbsoluteLayoutFlags.All);
            absBubble.Children.Add (frameBubble);

            var lblTiming = new Label ();
            // The "dd" format shows the day of Date as two digits, for example 05 for the fifth.
            lblTiming.SetBinding (Label.TextProperty, new Binding ("Date", stringFormat: "{0:dd}"));
            lblTiming.SetDynamicResource (VisualElement.StyleProperty, "labelBubble");
            AbsoluteLayout.SetLayoutBounds (lblTiming, new Rectangle (0.5, 0.25, 0.8, 0.8));
            AbsoluteLayout.SetLayoutFlags (lblTiming, AbsoluteLayoutFlags.All);
            absBubble.Children.Add (lblTiming);

            var lblWeekDay = new Label ();
            lblWeekDay.SetBinding (Label.TextProperty, new Binding ("WeekDay"));
            lblWeekDay.SetDynamicResource (VisualElement.StyleProperty, "labelBubbleSub");
            AbsoluteLayout.SetLayoutBounds (lblWeekDay, new Rectangle (0.5, 0.8, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags (lblWeekDay, AbsoluteLayoutFlags.All);
            absBubble.Children.Add (lblWeekDay);

            stackBubble.Children.Add (absBubble);
            grid.Children.Add (stackBubble);

            // Time
            var stackTime = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow (stackTime, 1);
            Grid.SetColumn (stackTime, 2);
            // Hidden label that carries the item's Id so a handler can read it through the
            // registered name lblId.
            var lblId = new Label { IsVisible = false };
            lblId.SetBinding (Label.TextProperty, new Binding ("Id"));
            stackTime.Children.Add (lblId);
            var lblTimeText = new Label ();
            lblTimeText.SetBinding (Label.TextProperty, new Binding ("TimeText"));
            stackTime.Children.Add (lblTimeText);
            // Static "LV" marker that starts hidden. It has no binding, so only code that looks it
            // up by name can show it.
            var lblCheckLv = new Label { Text = "LV", IsVisible = false };
            stackTime.Children.Add (lblCheckLv);
            grid.Children.Add (stackTime);

            // Status
            var stackStatus = new StackLayout { HorizontalOptions = LayoutOptions.End };
            Grid.SetRow (stackStatus, 1);
            Grid.SetColumn (stackStatus, 3);
            var frameStatus = new Frame ();
            // The status badge's background colour is derived from the Status text by the
            // cnvInvert converter.
            frameStatus.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("Status", converter: (IValueConverter)FindStaticResource ("cnvInvert")));
            frameStatus.SetDynamicResource (VisualElement.StyleProperty, "frameListStatus");
            var lblStatus = new Label ();
            lblStatus.SetBinding (Label.TextProperty, new Binding ("Status"));
            lblStatus.SetDynamicResource (VisualElement.StyleProperty, "labelListStatus");
            frameStatus.Content = lblStatus;
            stackStatus.Children.Add (frameStatus);
            grid.Children.Add (stackStatus);

            // Hours
            var stackHours = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow (stackHours, 2);
            Grid.SetColumn (stackHours, 2);
            Grid.SetColumnSpan (stackHours, 2);

            // These hidden labels are never added as visible content on their own terms. Each is
            // passed as the converterParameter of the icon binding next to it.
            var lblREQ_HRS = new Label {
                Text = "REQ_HRS",
                IsVisible = false,
                VerticalTextAlignment = TextAlignment.Center
            };
            var lblBK_HRS = new Label {
                Text = "BK_HRS",
                IsVisible = false,
                VerticalTextAlignment = TextAlignment.Center
            };

            var imgOvertime = new Image {
                Source = ImageSource.FromFile ("hour_overtime.png"),
                MinimumHeightRequest = 20,
                HeightRequest = 20
            };
            // The overtime icon's visibility comes from HourText through cnvIcon, with lblREQ_HRS
            // as the parameter.
            imgOvertime.SetBinding (VisualElement.IsVisibleProperty, new Binding ("HourText", converter: (IValueConverter)FindStaticResource ("cnvIcon"), converterParameter: lblREQ_HRS));
            stackHours.Children.Add (imgOvertime);
            stackHours.Children.Add (lblREQ_HRS);

            var imgNormal = new Image {
                Source = ImageSource.FromFile ("hour_normal.png"),
                MinimumHeightRequest = 20,
                HeightRequest = 20
            };
            // Same binding as the overtime icon, but lblBK_HRS is the parameter, so cnvIcon can
            // decide each icon separately from the same HourText.
            imgNormal.SetBinding (VisualElement.IsVisibleProperty, new Binding ("HourText", converter: (IValueConverter)FindStaticResource ("cnvIcon"), converterParameter: lblBK_HRS));
            stackHours.Children.Add (imgNormal);
            stackHours.Children.Add (lblBK_HRS);
            grid.Children.Add (stackHours);

            // Separator
            var stackSeperator = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            // The separator occupies the 10-unit last row and spans all four columns.
            Grid.SetRow (stackSeperator, 3);
            Grid.SetColumn (stackSeperator, 0);
            Grid.SetColumnSpan (stackSeperator, 4);
            var boxSeperator = new BoxView ();
            boxSeperator.SetDynamicResource (VisualElement.StyleProperty, "boxListSeperator");
            stackSeperator.Children.Add (boxSeperator);
            grid.Children.Add (stackSeperator);

            stackCell.Children.Add (grid);

            // Registers the controls that handlers need to reach by name. StyleId is set only when
            // none was assigned, giving each control a stable identifier.
            var scope = (Xamarin.Forms.Internals.INameScope)nameScope;
            scope.RegisterName ("slCheck", slCheck);
            if (slCheck.StyleId == null) slCheck.StyleId = "slCheck";
            scope.RegisterName ("imgCheck", imgCheck);
            if (imgCheck.StyleId == null) imgCheck.StyleId = "imgCheck";
            scope.RegisterName ("lblTiming", lblTiming);
            if (lblTiming.StyleId == null) lblTiming.StyleId = "lblTiming";
            scope.RegisterName ("lblId", lblId);
            if (lblId.StyleId == null) lblId.StyleId = "lblId";
            scope.RegisterName ("lblCheckLv", lblCheckLv);
            if (lblCheckLv.StyleId == null) lblCheckLv.StyleId = "lblCheckLv";
            scope.RegisterName ("lblREQ_HRS", lblREQ_HRS);
            if (lblREQ_HRS.StyleId == null) lblREQ_HRS.StyleId = "lblREQ_HRS";
            scope.RegisterName ("lblBK_HRS", lblBK_HRS);
            if (lblBK_HRS.StyleId == null) lblBK_HRS.StyleId = "lblBK_HRS";

            // The page's handler runs whenever the cell receives or changes its item, which is
            // when per-row adjustments can be applied.
            cell.BindingContextChanged += lvOtReq_BindingContextChanged;
            cell.View = stackCell;
            return cell;
        }
    }
}
