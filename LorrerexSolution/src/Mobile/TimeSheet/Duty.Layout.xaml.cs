/*
 * Builds the duty timesheet page in code and registers its converters in Resources before any
 * binding reads them. A filter area holds the employee row, a shift picker with an Update Shift
 * button, and a hidden panel of work group, date range and Search. The data area's button bar
 * binds its first, third and fourth column widths through cnvInvertColWidth to CheckColWidth,
 * InboxColWidth and FilterColWidth. Below the bar, a grouped pull-to-refresh calendar list draws
 * headers with CreateCalendarCell and rows with CreateDutyCell, and a hidden not-found label lies
 * over it. The page and every duty cell each get their own name scope, so views can be found by
 * name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using Permissions = Plugin.Permissions.CrossPermissions;
using GeolocatorPerm = Plugin.Permissions.Abstractions.Permission;
using GeolocatorResult = Plugin.Permissions.Abstractions.PermissionStatus;
using Plugin.Geolocator;

using Lorrerex.Solution.Mobile.TimeSheet.Converter;
using Lorrerex.Solution.Mobile.App.Converter;
using Lorrerex.Solution.Mobile.App.CustomRenderer;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    public partial class Duty : TimeSheetContentPage, INotifyPropertyChanged
    {
        private AbsoluteLayout alContent;
        /// <summary>
        /// slFilter is built hidden and holds the work group, date range and search controls.
        /// </summary>
        private StackLayout slShift, slSave, slFilter, slData;
        /// <summary>
        /// valResult is a hidden " records not found." label laid over the calendar list; lblEmpNo
        /// and lblStatus are also hidden.
        /// </summary>
        private Label lblEmpName, lblEmpNo, lblShift, lblWorkGroup, lblStatus, valResult;
        /// <summary>
        /// btnEmp and btnDuty2 start hidden; imgCheckAll sits in the button bar's first column and
        /// btnFilter in its fifth.
        /// </summary>
        private Button btnEmp, btnSave, btnSearch, imgCheckAll, btnDuty2, btnFilter;
        private PickerBorderless ddlShift, ddlWorkGroup;
        private DatePickerBorderless dpFromDate, dpToDate;
        /// <summary>
        /// lvCalendar is grouped: CreateCalendarCell builds each group header and CreateDutyCell
        /// each row.
        /// </summary>
        private ListView lvCalendar;

        /// <summary>
        /// Builds the page in code; converters go into Resources first because the column-width
        /// bindings below look up "cnvInvertColWidth" from this dictionary.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("cnvIcon", new StringToIcon());
            Resources.Add("cnvInvert", new StringToColor());
            Resources.Add("cnvInvertString", new StringToString());
            Resources.Add("cnvInvertColWidth", new SizeToGridLength());

            alContent = new AbsoluteLayout();

            var stackMain = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            AbsoluteLayout.SetLayoutBounds(stackMain, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackMain, AbsoluteLayoutFlags.All);

            // Filter area
            var stackFilterMain = new StackLayout();
            stackFilterMain.SetDynamicResource(VisualElement.StyleProperty, "stackFilterMain");

            var stackEmp = new StackLayout();
            stackEmp.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");
            var lblEmp = new Label { Text = "Emp:" };
            lblEmp.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            stackEmp.Children.Add(lblEmp);
            lblEmpName = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center
            };
            stackEmp.Children.Add(lblEmpName);
            lblEmpNo = new Label { Text = "", IsVisible = false };
            stackEmp.Children.Add(lblEmpNo);
            btnEmp = new Button { IsVisible = false };
            btnEmp.SetDynamicResource(VisualElement.StyleProperty, "ibtnInputControl");
            btnEmp.HorizontalOptions = LayoutOptions.End;
            btnEmp.Image = "next.png";
            btnEmp.Clicked += btnEmp_Clicked;
            stackEmp.Children.Add(btnEmp);
            stackFilterMain.Children.Add(stackEmp);

            slShift = new StackLayout();
            slShift.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");
            lblShift = new Label { Text = "Shift:" };
            lblShift.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            slShift.Children.Add(lblShift);
            ddlShift = new PickerBorderless();
            ddlShift.SetBinding(Picker.ItemsSourceProperty, new Binding("."));
            ddlShift.ItemDisplayBinding = new Binding("Text");
            ddlShift.SetDynamicResource(VisualElement.StyleProperty, "pickerFilter");
            slShift.Children.Add(ddlShift);
            stackFilterMain.Children.Add(slShift);

            slSave = new StackLayout();
            slSave.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");
            btnSave = new Button { Text = "Update Shift" };
            btnSave.Clicked += btnSave_Clicked;
            btnSave.HorizontalOptions = LayoutOptions.FillAndExpand;
            slSave.Children.Add(btnSave);
            stackFilterMain.Children.Add(slSave);

            slFilter = new StackLayout { IsVisible = false, Spacing = 1 };

            var stackWorkGroup = new StackLayout();
            stackWorkGroup.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");
            lblWorkGroup = new Label { Text = "WorkGroup:" };
            lblWorkGroup.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            stackWorkGroup.Children.Add(lblWorkGroup);
            ddlWorkGroup = new PickerBorderless();
            ddlWorkGroup.SetBinding(Picker.ItemsSourceProperty, new Binding("."));
            ddlWorkGroup.ItemDisplayBinding = new Binding("Text");
            ddlWorkGroup.SetDynamicResource(VisualElement.StyleProperty, "pickerFilter");
            ddlWorkGroup.SelectedIndexChanged += ddlWorkGroup_SelectedIndexChanged;
            stackWorkGroup.Children.Add(ddlWorkGroup);
            slFilter.Children.Add(stackWorkGroup);

            var stackDateRange = new StackLayout();
            stackDateRange.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");
            var lblDateRange = new Label { Text = "Date Range:" };
            lblDateRange.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            stackDateRange.Children.Add(lblDateRange);
            dpFromDate = new DatePickerBorderless
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            stackDateRange.Children.Add(dpFromDate);
            stackDateRange.Children.Add(new Label { Text = " - ", VerticalOptions = LayoutOptions.Center });
            dpToDate = new DatePickerBorderless
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            stackDateRange.Children.Add(dpToDate);
            slFilter.Children.Add(stackDateRange);

            var stackSearch = new StackLayout();
            stackSearch.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");
            lblStatus = new Label { Text = "All", IsVisible = false };
            stackSearch.Children.Add(lblStatus);
            btnSearch = new Button { Text = "Search" };
            btnSearch.Clicked += btnSearch_Clicked;
            btnSearch.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackSearch.Children.Add(btnSearch);
            slFilter.Children.Add(stackSearch);

            stackFilterMain.Children.Add(slFilter);
            stackMain.Children.Add(stackFilterMain);

            // Data area
            slData = new StackLayout();
            slData.SetDynamicResource(VisualElement.StyleProperty, "stackData");

            var stackButtonBar = new StackLayout();
            stackButtonBar.SetDynamicResource(VisualElement.StyleProperty, "stackButtonBarMain");

            var gridButtonBar = new Grid { Padding = new Thickness(15, 0, 10, 0) };
            gridButtonBar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            var colWidthConverter = (IValueConverter)Resources["cnvInvertColWidth"];
            var colCheck = new ColumnDefinition();
            colCheck.SetBinding(ColumnDefinition.WidthProperty, new Binding("CheckColWidth", converter: colWidthConverter));
            gridButtonBar.ColumnDefinitions.Add(colCheck);
            gridButtonBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var colInbox = new ColumnDefinition();
            colInbox.SetBinding(ColumnDefinition.WidthProperty, new Binding("InboxColWidth", converter: colWidthConverter));
            gridButtonBar.ColumnDefinitions.Add(colInbox);
            var colFilter = new ColumnDefinition();
            colFilter.SetBinding(ColumnDefinition.WidthProperty, new Binding("FilterColWidth", converter: colWidthConverter));
            gridButtonBar.ColumnDefinitions.Add(colFilter);
            gridButtonBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            imgCheckAll = new Button { Image = "checked_none.png" };
            imgCheckAll.Clicked += imgCheckAll_Clicked;
            imgCheckAll.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
            Grid.SetColumn(imgCheckAll, 0);
            gridButtonBar.Children.Add(imgCheckAll);

            btnDuty2 = new Button { IsVisible = false };
            Grid.SetColumn(btnDuty2, 1);
            btnDuty2.Clicked += btnDuty2_Clicked;
            btnDuty2.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            btnDuty2.Image = "lv_annu.png";
            gridButtonBar.Children.Add(btnDuty2);

            btnFilter = new Button();
            Grid.SetColumn(btnFilter, 4);
            btnFilter.Clicked += btnFilter_Clicked;
            btnFilter.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            btnFilter.HorizontalOptions = LayoutOptions.EndAndExpand;
            btnFilter.Image = "search.png";
            gridButtonBar.Children.Add(btnFilter);

            stackButtonBar.Children.Add(gridButtonBar);
            slData.Children.Add(stackButtonBar);

            var boxLine = new BoxView { Margin = new Thickness(0) };
            boxLine.SetDynamicResource(VisualElement.StyleProperty, "boxLine");
            slData.Children.Add(boxLine);

            var alData = new AbsoluteLayout();

            lvCalendar = new ListView();
            AbsoluteLayout.SetLayoutBounds(lvCalendar, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(lvCalendar, AbsoluteLayoutFlags.All);
            lvCalendar.IsPullToRefreshEnabled = true;
            lvCalendar.Refreshing += lvCalendar_Refreshing;
            lvCalendar.SeparatorVisibility = SeparatorVisibility.None;
            lvCalendar.HasUnevenRows = true;
            lvCalendar.IsGroupingEnabled = true;
            lvCalendar.GroupShortNameBinding = new Binding("ShortTitle");
            lvCalendar.HorizontalOptions = LayoutOptions.FillAndExpand;
            lvCalendar.VerticalOptions = LayoutOptions.FillAndExpand;

            lvCalendar.GroupHeaderTemplate = new DataTemplate(CreateCalendarCell);
            lvCalendar.ItemTemplate = new DataTemplate(CreateDutyCell);

            alData.Children.Add(lvCalendar);

            valResult = new Label
            {
                Text = " records not found.",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10)
            };
            AbsoluteLayout.SetLayoutBounds(valResult, new Rectangle(0.2, 0.4, 1, 1));
            AbsoluteLayout.SetLayoutFlags(valResult, AbsoluteLayoutFlags.All);
            alData.Children.Add(valResult);

            slData.Children.Add(alData);
            stackMain.Children.Add(slData);

            alContent.Children.Add(stackMain);

            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            foreach (var (name, element) in new (string, Element)[] { ("alContent", alContent), ("lblEmpName", lblEmpName), ("lblEmpNo", lblEmpNo),
                ("btnEmp", btnEmp), ("slShift", slShift), ("lblShift", lblShift), ("ddlShift", ddlShift), ("slSave", slSave), ("btnSave", btnSave),
                ("slFilter", slFilter), ("lblWorkGroup", lblWorkGroup), ("ddlWorkGroup", ddlWorkGroup), ("dpFromDate", dpFromDate),
                ("dpToDate", dpToDate), ("lblStatus", lblStatus), ("btnSearch", btnSearch), ("slData", slData), ("imgCheckAll", imgCheckAll),
                ("btnDuty2", btnDuty2), ("btnFilter", btnFilter), ("lvCalendar", lvCalendar), ("valResult", valResult) })
                nameScope.RegisterName(name, element);
            Content = alContent;
        }

        /// <summary>
        /// Builds a group header cell that shows the group's Title, while the list's
        /// GroupShortNameBinding reads ShortTitle from the same group object.
        /// </summary>
        private ViewCell CreateCalendarCell()
        {
            Label titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, "Title");
            // Label.StyleProperty names the same bindable property as the
            // VisualElement.StyleProperty used elsewhere.
            titleLabel.SetDynamicResource(Label.StyleProperty, "labelListGroup");

            StackLayout stackListGroup = new StackLayout
            {
                Children = {titleLabel}
            };
            stackListGroup.SetDynamicResource(StackLayout.StyleProperty, "stackListGroup");

            return new ViewCell { View = stackListGroup };
        }

        //==================================== LIST ROW TEMPLATE ==================================
        ViewCell CreateDutyCell()
        {
            // The template runs once for each cell the list creates, so every cell gets its own
            // views and handlers.
            var cell = new ViewCell();
            // The handler runs when the list gives the cell its item, which happens after this
            // method has returned and after the cell's name scope below is registered.
            cell.BindingContextChanged += lvCalendar_BindingContextChanged;

            var row = new StackLayout { StyleId = "Row" };
            row.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");
            // One tap anywhere on the row raises Row_Tapped.
            var rowTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            rowTap.Tapped += Row_Tapped;
            row.GestureRecognizers.Add(rowTap);

            var grid = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };

            // Declared as object because ResourceDictionary.TryGetValue returns its value through
            // an object out parameter. InitializeComponent adds this key to the page's Resources,
            // so the application lookup serves only as a fallback.
            object rowHeightConverter;
            // Looks in the page's resources first, then the application's. If neither has the key,
            // the converter stays null and the binding passes EmpNameRowHeight through
            // unconverted.
            if (!Resources.TryGetValue("cnvInvertColWidth", out rowHeightConverter) && Application.Current != null)
                Application.Current.Resources.TryGetValue("cnvInvertColWidth", out rowHeightConverter);
            var nameRow = new RowDefinition();
            // The name row has no fixed height. It follows the item's EmpNameRowHeight through the
            // converter, while the shift, time and separator rows stay at 30, 30 and 10.
            nameRow.SetBinding(RowDefinition.HeightProperty, new Binding("EmpNameRowHeight", converter: rowHeightConverter as IValueConverter));
            grid.RowDefinitions.Add(nameRow);
            grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 10 });
            // The first fixed column holds the check button and the second holds the date bubble.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });
            // The two star columns share the width left after the fixed 20 and 60. For example,
            // 300 left over gives 180 and 120.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            // check button
            var checkStack = new StackLayout { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(checkStack, 0);
            Grid.SetColumn(checkStack, 0);
            // Spans the name row and the shift row, so the check button sits beside both.
            Grid.SetRowSpan(checkStack, 2);
            // The StyleId and the scope name registered below are both imgCheck, so FindByName on
            // the cell returns this button.
            var imgCheck = new Button { StyleId = "imgCheck" };
            // Resolves against the cell's bound item, not the page. The page's CheckBoxImageSource
            // is used only if the item exposes the same name.
            imgCheck.SetBinding(Button.ImageProperty, new Binding("CheckBoxImageSource", BindingMode.TwoWay));
            imgCheck.Clicked += imgCheck_Clicked;
            // Visibility follows the item's CheckBoxVisible, so a row can hide its check button.
            imgCheck.SetBinding(VisualElement.IsVisibleProperty, new Binding("CheckBoxVisible"));
            imgCheck.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
            checkStack.Children.Add(imgCheck);
            grid.Children.Add(checkStack);

            // date bubble
            var dateStack = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            // The date bubble covers the shift and time rows in the 60-wide column, so it sits
            // beside both lines.
            Grid.SetRow(dateStack, 1);
            Grid.SetColumn(dateStack, 1);
            Grid.SetRowSpan(dateStack, 2);
            var bubble = new AbsoluteLayout();

            var bubbleFrame = new Frame { Margin = new Thickness(0), Padding = new Thickness(0) };
            bubbleFrame.SetDynamicResource(VisualElement.StyleProperty, "frameBubble");
            // With AbsoluteLayoutFlags.All, every value is proportional. The frame is full size,
            // offset a fifth of the leftover space.
            AbsoluteLayout.SetLayoutBounds(bubbleFrame, new Rectangle(0.2, 0.2, 1, 1));
            AbsoluteLayout.SetLayoutFlags(bubbleFrame, AbsoluteLayoutFlags.All);
            bubble.Children.Add(bubbleFrame);

            // lblTiming shows the item's day of the month and is also registered by name in the
            // cell's scope.
            var lblTiming = new Label { StyleId = "lblTiming" };
            // "dd" always gives two digits, so day 5 shows as "05".
            lblTiming.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:dd}"));
            lblTiming.SetDynamicResource(VisualElement.StyleProperty, "labelBubble");
            // All values are proportional, so in a 60-wide bubble the label is 48 wide and starts
            // at (60 - 48) × 0.5 = 6.
            AbsoluteLayout.SetLayoutBounds(lblTiming, new Rectangle(0.5, 0.25, 0.8, 0.8));
            AbsoluteLayout.SetLayoutFlags(lblTiming, AbsoluteLayoutFlags.All);
            bubble.Children.Add(lblTiming);

            var lblWeekDay = new Label();
            lblWeekDay.SetBinding(Label.TextProperty, new Binding("WeekDay"));
            lblWeekDay.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleSub");
            // The weekday caption is half the bubble's size and placed low: in a 60-high bubble it
            // is 30 high, with its top at (60 - 30) × 0.8 = 24.
            AbsoluteLayout.SetLayoutBounds(lblWeekDay, new Rectangle(0.5, 0.8, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(lblWeekDay, AbsoluteLayoutFlags.All);
            bubble.Children.Add(lblWeekDay);

            dateStack.Children.Add(bubble);
            grid.Children.Add(dateStack);

            // shift
            var shiftStack = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
            // The shift text spans both star columns, so it gets all the width left after the
            // check and date columns.
            Grid.SetRow(shiftStack, 1);
            Grid.SetColumn(shiftStack, 2);
            Grid.SetColumnSpan(shiftStack, 2);
            // Hidden, but named in the cell's scope so the row's Id can be read back from the
            // view.
            var lblId = new Label { StyleId = "lblId", IsVisible = false };
            lblId.SetBinding(Label.TextProperty, new Binding("Id"));
            shiftStack.Children.Add(lblId);
            var lblShift = new Label();
            lblShift.SetBinding(Label.TextProperty, new Binding("Shift"));
            shiftStack.Children.Add(lblShift);
            grid.Children.Add(shiftStack);

            // time
            var timeStack = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center };
            // The time text uses row 2 across the same two star columns as the shift.
            Grid.SetRow(timeStack, 2);
            Grid.SetColumn(timeStack, 2);
            Grid.SetColumnSpan(timeStack, 2);
            var lblTime = new Label();
            lblTime.SetBinding(Label.TextProperty, new Binding("TimeText"));
            timeStack.Children.Add(lblTime);
            grid.Children.Add(timeStack);

            // separator
            var separatorStack = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            Grid.SetRow(separatorStack, 3);
            // Starts at column 0 and spans all four columns, so the separator line runs the full
            // width of the row.
            Grid.SetColumn(separatorStack, 0);
            Grid.SetColumnSpan(separatorStack, 4);
            var separator = new BoxView();
            separator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
            separatorStack.Children.Add(separator);
            grid.Children.Add(separatorStack);

            row.Children.Add(grid);
            // The styled row stack is the cell's whole view, so the tap recognizer on it covers
            // the grid inside.
            cell.View = row;

            // Each cell gets its own name scope so names stay unique per row.
            // lvCalendar_BindingContextChanged relies on this to find "imgCheck" with FindByName
            // on the cell it was given.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            // Each name is registered once per cell, since NameScope rejects a repeated name
            // within one scope.
            nameScope.RegisterName("Row", row);
            nameScope.RegisterName("imgCheck", imgCheck);
            nameScope.RegisterName("lblTiming", lblTiming);
            nameScope.RegisterName("lblId", lblId);

            return cell;
        }
    }
}
