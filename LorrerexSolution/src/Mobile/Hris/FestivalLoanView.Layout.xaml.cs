/*
 * Builds the festival loan page entirely in code: a header, an employee filter with a hidden
 * search panel, a top bar with check-all, inbox and filter buttons, approve and reject buttons,
 * and a grouped, pull-to-refresh list. InitializeComponent puts the converters into the page
 * Resources first; the row template reads them back through FindStaticResource later, when the
 * list creates cells. Every named control, on the page and in each row, goes through
 * RegisterCellName so FindByName works. Groups must expose Title and ShortTitle, as
 * DashboardGroupItem does.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Solution.Mobile.App.Converter;
using Lorrerex.Solution.Mobile.App.Model;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Hris
{
    public partial class FestivalLoanView : BaseContentPage
    {
        /// <summary>
        /// Root layout that becomes the page's Content; it is also the first name registered in the
        /// page's name scope.
        /// </summary>
        AbsoluteLayout alContent;
        /// <summary>
        /// slHeader, slFilter, slTopBar, slFilterBtn and slApprove are built hidden, and nothing in
        /// the layout shows them, so they stay hidden until some handler sets IsVisible.
        /// </summary>
        StackLayout slHeader, slEmpMain, slFilter, slData, slTopBar, slFilterBtn, slApprove;
        /// <summary>
        /// lblEmpNo is hidden and empty and sits beside lblEmpName in the filter; valInboxCount
        /// starts at "0", and valResult starts hidden with a text that begins with a space.
        /// </summary>
        Label lblViewFestivalLoan, lblEmp, lblEmpName, lblEmpNo, valInboxCount, valResult;
        /// <summary>
        /// Each button's Clicked handler is attached exactly once while the layout is built;
        /// imgCheckAll starts with the checked_none.png image.
        /// </summary>
        Button btnEmp, btnSearch, imgCheckAll, ibtnFilter, btnApprove, btnReject;
        /// <summary>
        /// Grouped list with uneven rows and pull-to-refresh; its ItemsSource is not set during
        /// layout, so it starts empty.
        /// </summary>
        ListView lvFestivalLoan;

        /// <summary>
        /// Builds the page in code; element names must stay assigned here because click and refresh
        /// handlers reference these fields.
        /// </summary>
        private void InitializeComponent()
        {
            var statusToColor = new Converter.StatusToColor();
            var stringToString = new StringToString();
            var sizeToGridLength = new SizeToGridLength();

            Resources = new ResourceDictionary
            {
                { "cnvInvert", statusToColor },
                { "cnvInvertString", stringToString },
                { "cnvInvertColWidth", sizeToGridLength }
            };

            alContent = new AbsoluteLayout();

            var slMain = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(slMain, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(slMain, AbsoluteLayoutFlags.All);
            slMain.SetDynamicResource(VisualElement.StyleProperty, "stackGrayMain");

            // Header
            slHeader = new StackLayout { IsVisible = false };
            slHeader.SetDynamicResource(VisualElement.StyleProperty, "stackHeader");
            lblViewFestivalLoan = new Label { Text = "View Festival Loan" };
            lblViewFestivalLoan.SetDynamicResource(VisualElement.StyleProperty, "labelHeader");
            slHeader.Children.Add(lblViewFestivalLoan);
            slMain.Children.Add(slHeader);

            // Filter
            var slFilterMain = new StackLayout();
            slFilterMain.SetDynamicResource(VisualElement.StyleProperty, "stackFilterMain");

            slEmpMain = new StackLayout();
            slEmpMain.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            lblEmp = new Label { Text = "Emp:" };
            lblEmp.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            slEmpMain.Children.Add(lblEmp);

            lblEmpName = new Label { Text = "" };
            lblEmpName.SetDynamicResource(VisualElement.StyleProperty, "valueFilter");
            slEmpMain.Children.Add(lblEmpName);

            lblEmpNo = new Label { Text = "", IsVisible = false };
            lblEmpNo.SetDynamicResource(VisualElement.StyleProperty, "valueFilter");
            slEmpMain.Children.Add(lblEmpNo);

            btnEmp = new Button { Image = "next.png" };
            btnEmp.Clicked += btnEmp_Clicked;
            btnEmp.SetDynamicResource(VisualElement.StyleProperty, "ibtnInputControl");
            btnEmp.HorizontalOptions = LayoutOptions.End;
            slEmpMain.Children.Add(btnEmp);

            slFilterMain.Children.Add(slEmpMain);

            slFilter = new StackLayout { IsVisible = false };
            slFilter.SetDynamicResource(VisualElement.StyleProperty, "stackFilterAdvance");

            var slSearch = new StackLayout();
            slSearch.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");
            btnSearch = new Button { Text = "SEARCH" };
            btnSearch.Clicked += btnSearch_Clicked;
            btnSearch.HorizontalOptions = LayoutOptions.FillAndExpand;
            slSearch.Children.Add(btnSearch);
            slFilter.Children.Add(slSearch);

            slFilterMain.Children.Add(slFilter);
            slMain.Children.Add(slFilterMain);

            // Data
            slData = new StackLayout();
            slData.SetDynamicResource(VisualElement.StyleProperty, "stackData");

            slTopBar = new StackLayout();
            slTopBar.SetDynamicResource(VisualElement.StyleProperty, "stackButtonBarMain");
            slTopBar.IsVisible = false;

            var grdTopBar = new Grid { Padding = new Thickness(15, 0, 10, 0) };
            grdTopBar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            var checkColumn = new ColumnDefinition();
            checkColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("CheckColWidth", converter: sizeToGridLength));
            grdTopBar.ColumnDefinitions.Add(checkColumn);

            var inboxColumn = new ColumnDefinition();
            inboxColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("InboxColWidth", converter: sizeToGridLength));
            grdTopBar.ColumnDefinitions.Add(inboxColumn);

            var filterColumn = new ColumnDefinition();
            filterColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("FilterColWidth", converter: sizeToGridLength));
            grdTopBar.ColumnDefinitions.Add(filterColumn);

            imgCheckAll = new Button { Image = "checked_none.png" };
            imgCheckAll.Clicked += imgCheckAll_Clicked;
            imgCheckAll.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
            Grid.SetColumn(imgCheckAll, 0);
            grdTopBar.Children.Add(imgCheckAll);

            var slInbox = new StackLayout();
            slInbox.SetDynamicResource(VisualElement.StyleProperty, "stackBubbleButton");
            Grid.SetColumn(slInbox, 1);
            slInbox.IsVisible = false;

            var alInbox = new AbsoluteLayout();

            var btnPending = new Button { Image = "task2.png" };
            btnPending.Clicked += btnPending_Clicked;
            btnPending.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            AbsoluteLayout.SetLayoutBounds(btnPending, new Rectangle(0.1, 0.7, 0.7, 0.7));
            AbsoluteLayout.SetLayoutFlags(btnPending, AbsoluteLayoutFlags.All);
            alInbox.Children.Add(btnPending);

            var frmInboxCount = new Frame();
            frmInboxCount.SetDynamicResource(VisualElement.StyleProperty, "frameBubbleButton");
            AbsoluteLayout.SetLayoutBounds(frmInboxCount, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(frmInboxCount, AbsoluteLayoutFlags.All);
            frmInboxCount.SetDynamicResource(VisualElement.BackgroundColorProperty, "bubbleNotifyColor");
            frmInboxCount.SetDynamicResource(Frame.OutlineColorProperty, "bubbleNotifyColor");
            alInbox.Children.Add(frmInboxCount);

            valInboxCount = new Label { Text = "0" };
            AbsoluteLayout.SetLayoutBounds(valInboxCount, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(valInboxCount, AbsoluteLayoutFlags.All);
            valInboxCount.HorizontalOptions = LayoutOptions.FillAndExpand;
            valInboxCount.VerticalOptions = LayoutOptions.FillAndExpand;
            valInboxCount.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleButton");
            alInbox.Children.Add(valInboxCount);

            slInbox.Children.Add(alInbox);
            grdTopBar.Children.Add(slInbox);

            slFilterBtn = new StackLayout();
            Grid.SetColumn(slFilterBtn, 2);
            slFilterBtn.IsVisible = false;

            var alFilter = new AbsoluteLayout { HorizontalOptions = LayoutOptions.End };
            ibtnFilter = new Button { Image = "search.png" };
            ibtnFilter.Clicked += ibtnFilter_Clicked;
            ibtnFilter.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            AbsoluteLayout.SetLayoutBounds(ibtnFilter, new Rectangle(0.1, 0.7, 0.7, 0.7));
            AbsoluteLayout.SetLayoutFlags(ibtnFilter, AbsoluteLayoutFlags.All);
            alFilter.Children.Add(ibtnFilter);
            slFilterBtn.Children.Add(alFilter);
            grdTopBar.Children.Add(slFilterBtn);

            slTopBar.Children.Add(grdTopBar);
            slData.Children.Add(slTopBar);

            var boxLine = new BoxView { Margin = new Thickness(0) };
            boxLine.SetDynamicResource(VisualElement.StyleProperty, "boxLine");
            slData.Children.Add(boxLine);

            var slDataSub = new StackLayout();
            slDataSub.SetDynamicResource(VisualElement.StyleProperty, "stackDataSub");

            // Approve / reject
            slApprove = new StackLayout { IsVisible = false };

            var slConfirmAction = new StackLayout();
            slConfirmAction.SetDynamicResource(VisualElement.StyleProperty, "stackConfirmAction");
            slConfirmAction.Orientation = StackOrientation.Horizontal;

            btnApprove = new Button { Text = "APPROVE" };
            btnApprove.Clicked += btnApprove_Clicked;
            btnApprove.SetDynamicResource(VisualElement.StyleProperty, "buttonApprove");
            slConfirmAction.Children.Add(btnApprove);

            btnReject = new Button { Text = "REJECT" };
            btnReject.Clicked += btnReject_Clicked;
            btnReject.SetDynamicResource(VisualElement.StyleProperty, "buttonReject");
            slConfirmAction.Children.Add(btnReject);

            slApprove.Children.Add(slConfirmAction);
            slDataSub.Children.Add(slApprove);

            // List
            var alData = new AbsoluteLayout();
            alData.SetDynamicResource(VisualElement.StyleProperty, "alData");

            lvFestivalLoan = new ListView();
            AbsoluteLayout.SetLayoutBounds(lvFestivalLoan, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(lvFestivalLoan, AbsoluteLayoutFlags.All);
            lvFestivalLoan.IsPullToRefreshEnabled = true;
            lvFestivalLoan.Refreshing += lvFestivalLoan_Refreshing;
            lvFestivalLoan.SeparatorVisibility = SeparatorVisibility.None;
            lvFestivalLoan.IsGroupingEnabled = true;
            lvFestivalLoan.GroupShortNameBinding = new Binding("ShortTitle");
            lvFestivalLoan.HasUnevenRows = true;
            lvFestivalLoan.HorizontalOptions = LayoutOptions.FillAndExpand;
            lvFestivalLoan.VerticalOptions = LayoutOptions.FillAndExpand;

            lvFestivalLoan.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            lvFestivalLoan.ItemTemplate = new DataTemplate(CreateFestivalLoanCell);

            alData.Children.Add(lvFestivalLoan);

            valResult = new Label { Text = " records not found.", IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(valResult, new Rectangle(0.2, 0.4, 1, 1));
            AbsoluteLayout.SetLayoutFlags(valResult, AbsoluteLayoutFlags.All);
            valResult.HorizontalOptions = LayoutOptions.FillAndExpand;
            valResult.VerticalOptions = LayoutOptions.StartAndExpand;
            valResult.Margin = new Thickness(10);
            alData.Children.Add(valResult);

            slDataSub.Children.Add(alData);
            slData.Children.Add(slDataSub);
            slMain.Children.Add(slData);
            alContent.Children.Add(slMain);

            Content = alContent;

            // The page's names, so that FindByName finds them (BaseContentPage looks up "alContent").
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            foreach (var named in new (string Name, Element Element)[] {
                (nameof(alContent), alContent), (nameof(slHeader), slHeader), (nameof(lblViewFestivalLoan), lblViewFestivalLoan),
                (nameof(slEmpMain), slEmpMain), (nameof(lblEmp), lblEmp), (nameof(lblEmpName), lblEmpName), (nameof(lblEmpNo), lblEmpNo),
                (nameof(btnEmp), btnEmp), (nameof(slFilter), slFilter), (nameof(btnSearch), btnSearch), (nameof(slData), slData),
                (nameof(slTopBar), slTopBar), (nameof(imgCheckAll), imgCheckAll), (nameof(valInboxCount), valInboxCount),
                (nameof(slFilterBtn), slFilterBtn), (nameof(ibtnFilter), ibtnFilter), (nameof(slApprove), slApprove),
                (nameof(btnApprove), btnApprove), (nameof(btnReject), btnReject), (nameof(lvFestivalLoan), lvFestivalLoan),
                (nameof(valResult), valResult) })
            {
                RegisterCellName(nameScope, named.Name, named.Element);
            }
        }

        /// <summary>
        /// Static because the header uses no converter or page state; the short name for the list's
        /// group index comes from GroupShortNameBinding on ShortTitle, while this header shows
        /// Title.
        /// </summary>
        private static DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory lambda runs once per group header, so each header gets its own
            // StackLayout and Label and no view is shared between rows.
            return new DataTemplate(() =>
            {
                var slGroup = new StackLayout();
                // Dynamic resources let the header follow style changes made to the resource
                // dictionary at runtime.
                slGroup.SetDynamicResource(VisualElement.StyleProperty, "stackListGroup");

                var lblTitle = new Label();
                // Binds to a Title property on each group object.
                lblTitle.SetBinding(Label.TextProperty, "Title");
                lblTitle.SetDynamicResource(VisualElement.StyleProperty, "labelListGroup");

                slGroup.Children.Add(lblTitle);

                // A ListView template must produce a Cell, so the layout is wrapped in a ViewCell.
                return new ViewCell { View = slGroup };
            });
        }

        /// <summary>
        /// Builds one row. The grid has five rows: four of 20 units each for the text lines, and a
        /// last row of 10 units for the separator. The first column's width is bound per row, so
        /// the check box column can be collapsed.
        /// </summary>
        private ViewCell CreateFestivalLoanCell()
        {
            var viewCell = new ViewCell();
            var nameScope = new NameScope();
            // Each cell gets its own name scope so that FindByName on one cell finds that cell's
            // controls and not another row's, even though every cell uses the same names.
            NameScope.SetNameScope(viewCell, nameScope);
            // The handler runs when a new or reused cell receives a row object; by then the view
            // and the names below are already in place, since the cell is returned fully built.
            viewCell.BindingContextChanged += lvFestivalLoan_OnBindingContextChanged;

            var stackCell = new StackLayout();
            stackCell.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Together the five rows are 20 × 4 + 10 = 90 units tall; HasUnevenRows on the list
            // lets each cell keep that height.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });

            var checkColumn = new ColumnDefinition();
            // The width passes through the "cnvInvertColWidth" converter. If that key is missing,
            // FindStaticResource returns null and the raw CheckDtlColWidth value is bound as it
            // is.
            checkColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("CheckDtlColWidth", converter: (IValueConverter)FindStaticResource("cnvInvertColWidth")));
            // Column 0 must be added first because stackCheck sets no column and so lands in
            // column 0.
            grid.ColumnDefinitions.Add(checkColumn);
            // The two star columns split what the check column leaves: with 300 units of width and
            // a 40-unit check column, each gets 130.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Check box
            var imgCheck = new Button();
            // TwoWay lets an image set on the button flow back into the row's CheckBoxImageSource
            // wherever the row object supports it.
            imgCheck.SetBinding(Button.ImageProperty, "CheckBoxImageSource", BindingMode.TwoWay);
            // The handler's sender is this button, whose BindingContext is the row object the
            // click belongs to.
            imgCheck.Clicked += imgCheck_Clicked;
            // Visibility comes from CheckBoxVisible, independently of the column width bound
            // above.
            imgCheck.SetBinding(VisualElement.IsVisibleProperty, "CheckBoxVisible");
            imgCheck.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
            RegisterCellName(nameScope, "imgCheck", imgCheck);

            var stackCheck = new StackLayout { VerticalOptions = LayoutOptions.Center };
            stackCheck.Children.Add(imgCheck);
            // With no Grid.SetRow or SetColumn, stackCheck sits in row 0, column 0, so the check
            // box is centred within that first 20-unit row.
            grid.Children.Add(stackCheck);

            // Employee number
            var stackEmpNo = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackEmpNo, 0);
            // Row 0, column 1: the first text line, to the right of the check box.
            Grid.SetColumn(stackEmpNo, 1);

            var lblEmpNoCaption = new Label { Text = "EmpNo : " };
            lblEmpNoCaption.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
            stackEmpNo.Children.Add(lblEmpNoCaption);

            var lblEmpNo = new Label();
            lblEmpNo.SetBinding(Label.TextProperty, "EmpNo");
            lblEmpNo.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
            // Shares its name with the page's lblEmpNo field; because the cell has its own name
            // scope, a lookup on the page never returns this label.
            RegisterCellName(nameScope, "lblEmpNo", lblEmpNo);
            stackEmpNo.Children.Add(lblEmpNo);
            grid.Children.Add(stackEmpNo);

            // Employee name
            var stackEmpName = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackEmpName, 1);
            // Row 1 holds the name in column 1 and the status badge in column 2.
            Grid.SetColumn(stackEmpName, 1);

            var lblEmpName = new Label();
            lblEmpName.SetBinding(Label.TextProperty, "EmpName");
            lblEmpName.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
            stackEmpName.Children.Add(lblEmpName);
            grid.Children.Add(stackEmpName);

            // Status badge
            var stackStatus = new StackLayout { HorizontalOptions = LayoutOptions.End };
            Grid.SetRow(stackStatus, 1);
            Grid.SetColumn(stackStatus, 2);

            var frameStatus = new Frame();
            // The badge colour is derived from the status text through the "cnvInvert" converter,
            // so a new status value needs a matching entry there.
            frameStatus.SetBinding(VisualElement.BackgroundColorProperty, "StatusText", converter: (IValueConverter)FindStaticResource("cnvInvert"));
            frameStatus.SetDynamicResource(VisualElement.StyleProperty, "frameListStatus");

            var lblStatus = new Label();
            // Bound to the same StatusText as the frame colour, so the text and its colour change
            // together.
            lblStatus.SetBinding(Label.TextProperty, "StatusText");
            lblStatus.SetDynamicResource(VisualElement.StyleProperty, "labelListStatus");
            frameStatus.Content = lblStatus;

            stackStatus.Children.Add(frameStatus);
            grid.Children.Add(stackStatus);

            // Allowance code and hidden record data
            var stackAllowCode = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackAllowCode, 2);
            // Row 2 holds the allowance code; the hidden labels share its stack and, being
            // invisible, take no space.
            Grid.SetColumn(stackAllowCode, 1);

            var lblAllowCode = new Label();
            lblAllowCode.SetBinding(Label.TextProperty, "AllowCode");
            lblAllowCode.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
            stackAllowCode.Children.Add(lblAllowCode);

            // Action, RecordId and EStatus are hidden labels registered by name so the row's
            // record data can be read from the cell's controls.
            var lblAction = new Label { IsVisible = false };
            lblAction.SetBinding(Label.TextProperty, "Action");
            RegisterCellName(nameScope, "lblAction", lblAction);
            stackAllowCode.Children.Add(lblAction);

            var lblRecordId = new Label { IsVisible = false };
            lblRecordId.SetBinding(Label.TextProperty, "RecordId");
            RegisterCellName(nameScope, "lblRecordId", lblRecordId);
            stackAllowCode.Children.Add(lblRecordId);

            var lblEStatus = new Label { IsVisible = false };
            lblEStatus.SetBinding(Label.TextProperty, "EStatus");
            RegisterCellName(nameScope, "lblEStatus", lblEStatus);
            stackAllowCode.Children.Add(lblEStatus);
            grid.Children.Add(stackAllowCode);

            // Total amount
            var stackTotalAmount = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackTotalAmount, 3);
            Grid.SetColumn(stackTotalAmount, 1);

            var lblTotalAmountCaption = new Label { Text = "Total Amount: " };
            lblTotalAmountCaption.SetDynamicResource(VisualElement.StyleProperty, "labelListSub");
            stackTotalAmount.Children.Add(lblTotalAmountCaption);

            var lblTotalAmount = new Label();
            // No converter or format is applied, so TotalAmount shows in whatever string form the
            // binding produces.
            lblTotalAmount.SetBinding(Label.TextProperty, "TotalAmount");
            lblTotalAmount.SetDynamicResource(VisualElement.StyleProperty, "labelListSub");
            stackTotalAmount.Children.Add(lblTotalAmount);
            grid.Children.Add(stackTotalAmount);

            // Separator
            var stackSeparator = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            // Row 4 is the 10-unit row reserved for the separator.
            Grid.SetRow(stackSeparator, 4);
            // The separator spans all three columns so that the line runs under the check box
            // column as well.
            Grid.SetColumn(stackSeparator, 0);
            Grid.SetColumnSpan(stackSeparator, 3);

            var boxSeparator = new BoxView();
            boxSeparator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
            stackSeparator.Children.Add(boxSeparator);
            grid.Children.Add(stackSeparator);

            stackCell.Children.Add(grid);
            viewCell.View = stackCell;

            // A new cell is built on every call, since the DataTemplate calls this method each
            // time the list needs a cell.
            return viewCell;
        }

        /// <summary>
        /// Registers the control in the cell's name scope. StyleId is filled only when empty, so a
        /// value that was set earlier is kept.
        /// </summary>
        private static void RegisterCellName(INameScope nameScope, string name, Element element)
        {
            // NameScope.RegisterName throws when the same name is registered twice in one scope,
            // so each name may appear only once per page and once per cell.
            nameScope.RegisterName(name, element);
            // Only a null StyleId is replaced; any non-null value set before registration stays as
            // it is.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Looks first in the page's resources and then in the application's. It returns null when
        /// neither holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page key such as cnvInvert hides an
            // application key of the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The ?. covers a null Application.Current, which then counts as a miss.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // Both binding sites cast this result to IValueConverter, which works for null but
            // throws InvalidCastException if the key holds something that is not a converter.
            return null;
        }
    }
}
