/*
 * Lays out the request page in code: an employee filter, a hidden date-range filter with a search
 * button, the button bar with count bubbles, a hidden approve/reject bar, and a grouped,
 * pull-to-refresh list.
 */
using System.ComponentModel;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Xamarin.Forms;
using AppConverter = Lorrerex.Solution.Mobile.App.Converter;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    public partial class ViewOtReq : OtReqContentPage, INotifyPropertyChanged
    {
        private AbsoluteLayout alContent;
        private StackLayout slFilter, slData, slStatus, slApprove;
        private Label lblEmpName, lblEmpNo, lblStatus, valPendingCount, valCount, valResult;
        private Button btnEmp, btnSearch, imgCheckAll, btnView2, btnFilter, btnApprove, btnReject;
        private DatePickerBorderless dpFromDate, dpToDate;
        /// <summary>
        /// Grouping is on, so each group header comes from CreateListGroupTemplate and the
        /// jump-list label comes from each group's ShortTitle.
        /// </summary>
        private ListView lvOtReq;

        /// <summary>
        /// Builds the page in code; converters must be registered before bindings below reference
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "cnvIcon", new Converter.StringToIcon() },
                { "cnvInvert", new AppConverter.StringToColor() },
                { "cnvInvertString", new AppConverter.StringToString() },
                { "cnvInvertColWidth", new AppConverter.SizeToGridLength() }
            };
            var cnvInvertColWidth = (IValueConverter)Resources["cnvInvertColWidth"];

            // Employee filter
            var labelEmp = new Label { Text = "Emp:" };
            labelEmp.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");

            lblEmpName = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center
            };

            lblEmpNo = new Label { Text = "", IsVisible = false };

            btnEmp = new Button
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.End,
                Image = "next.png"
            };
            btnEmp.SetDynamicResource(VisualElement.StyleProperty, "ibtnInputControl");
            btnEmp.Clicked += btnEmp_Clicked;

            var stackEmp = new StackLayout { Children = { labelEmp, lblEmpName, lblEmpNo, btnEmp } };
            stackEmp.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            // Date range filter
            var labelDateRange = new Label { Text = "Date Range:" };
            labelDateRange.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");

            dpFromDate = new DatePickerBorderless
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var labelDash = new Label { Text = " - ", VerticalOptions = LayoutOptions.Center };

            dpToDate = new DatePickerBorderless
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var stackDateRange = new StackLayout { Children = { labelDateRange, dpFromDate, labelDash, dpToDate } };
            stackDateRange.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            // Status and search
            lblStatus = new Label { Text = "All", IsVisible = false };

            btnSearch = new Button { Text = "Search", HorizontalOptions = LayoutOptions.FillAndExpand };
            btnSearch.Clicked += btnSearch_Clicked;

            var stackSearch = new StackLayout { Children = { lblStatus, btnSearch } };
            stackSearch.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            slFilter = new StackLayout { IsVisible = false, Children = { stackDateRange, stackSearch } };
            slFilter.SetDynamicResource(VisualElement.StyleProperty, "stackFilterAdvance");

            var stackFilterMain = new StackLayout { Children = { stackEmp, slFilter } };
            stackFilterMain.SetDynamicResource(VisualElement.StyleProperty, "stackFilterMain");

            // Button bar
            var gridButtonBar = new Grid { Padding = new Thickness(15, 0, 10, 0) };
            gridButtonBar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            var colCheck = new ColumnDefinition();
            colCheck.SetBinding(ColumnDefinition.WidthProperty, new Binding("CheckColWidth", converter: cnvInvertColWidth));
            gridButtonBar.ColumnDefinitions.Add(colCheck);
            gridButtonBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var colInbox = new ColumnDefinition();
            colInbox.SetBinding(ColumnDefinition.WidthProperty, new Binding("InboxColWidth", converter: cnvInvertColWidth));
            gridButtonBar.ColumnDefinitions.Add(colInbox);

            var colFilter = new ColumnDefinition();
            colFilter.SetBinding(ColumnDefinition.WidthProperty, new Binding("FilterColWidth", converter: cnvInvertColWidth));
            gridButtonBar.ColumnDefinitions.Add(colFilter);
            gridButtonBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            imgCheckAll = new Button { Image = "checked_none.png" };
            imgCheckAll.Clicked += imgCheckAll_Clicked;
            imgCheckAll.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
            Grid.SetColumn(imgCheckAll, 0);
            gridButtonBar.Children.Add(imgCheckAll);

            btnView2 = new Button { IsVisible = true, Image = "lv_annu.png" };
            Grid.SetColumn(btnView2, 1);
            btnView2.Clicked += btnView2_Clicked;
            btnView2.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            gridButtonBar.Children.Add(btnView2);

            // Pending bubble
            var btnInbox = new Button { Image = "inbox.png" };
            btnInbox.Clicked += btnPending_Clicked;
            btnInbox.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            AbsoluteLayout.SetLayoutBounds(btnInbox, new Rectangle(0.1, 0.7, 0.7, 0.7));
            AbsoluteLayout.SetLayoutFlags(btnInbox, AbsoluteLayoutFlags.All);

            var framePending = new Frame();
            framePending.SetDynamicResource(VisualElement.StyleProperty, "frameBubbleButton");
            AbsoluteLayout.SetLayoutBounds(framePending, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(framePending, AbsoluteLayoutFlags.All);
            framePending.SetDynamicResource(VisualElement.BackgroundColorProperty, "bubbleNotifyColor");
            framePending.SetDynamicResource(Frame.OutlineColorProperty, "bubbleNotifyColor");

            valPendingCount = new Label
            {
                Text = "0",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(valPendingCount, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(valPendingCount, AbsoluteLayoutFlags.All);
            valPendingCount.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleButton");

            var alPending = new AbsoluteLayout();
            alPending.Children.Add(btnInbox);
            alPending.Children.Add(framePending);
            alPending.Children.Add(valPendingCount);

            var stackPending = new StackLayout { Children = { alPending } };
            Grid.SetColumn(stackPending, 2);
            stackPending.SetDynamicResource(VisualElement.StyleProperty, "stackBubbleButton");
            gridButtonBar.Children.Add(stackPending);

            // Status bubble
            var btnStatus = new Button { Image = "filter2.png" };
            btnStatus.Clicked += btnStatus_Clicked;
            btnStatus.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            AbsoluteLayout.SetLayoutBounds(btnStatus, new Rectangle(0.1, 0.7, 0.7, 0.7));
            AbsoluteLayout.SetLayoutFlags(btnStatus, AbsoluteLayoutFlags.All);

            var frameStatus = new Frame();
            frameStatus.SetDynamicResource(VisualElement.StyleProperty, "frameBubbleButton");
            AbsoluteLayout.SetLayoutBounds(frameStatus, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(frameStatus, AbsoluteLayoutFlags.All);
            frameStatus.SetDynamicResource(VisualElement.BackgroundColorProperty, "bubbleNormalColor");
            frameStatus.SetDynamicResource(Frame.OutlineColorProperty, "bubbleNormalColor");

            valCount = new Label
            {
                Text = "0",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            valCount.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleButton");
            AbsoluteLayout.SetLayoutBounds(valCount, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(valCount, AbsoluteLayoutFlags.All);

            var alStatus = new AbsoluteLayout();
            alStatus.Children.Add(btnStatus);
            alStatus.Children.Add(frameStatus);
            alStatus.Children.Add(valCount);

            slStatus = new StackLayout { Children = { alStatus } };
            slStatus.SetDynamicResource(VisualElement.StyleProperty, "stackBubbleButton");
            Grid.SetColumn(slStatus, 3);
            gridButtonBar.Children.Add(slStatus);

            btnFilter = new Button { HorizontalOptions = LayoutOptions.EndAndExpand, Image = "search.png" };
            Grid.SetColumn(btnFilter, 4);
            btnFilter.Clicked += btnFilter_Clicked;
            btnFilter.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            gridButtonBar.Children.Add(btnFilter);

            var stackButtonBar = new StackLayout { Children = { gridButtonBar } };
            stackButtonBar.SetDynamicResource(VisualElement.StyleProperty, "stackButtonBarMain");

            var boxLine = new BoxView { Margin = new Thickness(0) };
            boxLine.SetDynamicResource(VisualElement.StyleProperty, "boxLine");

            // Approve / reject
            btnApprove = new Button { Text = "APPROVE" };
            btnApprove.Clicked += btnApprove_Clicked;
            btnApprove.SetDynamicResource(VisualElement.StyleProperty, "buttonApprove");

            btnReject = new Button { Text = "REJECT" };
            btnReject.Clicked += btnReject_Clicked;
            btnReject.SetDynamicResource(VisualElement.StyleProperty, "buttonReject");

            slApprove = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                Children = { btnApprove, btnReject }
            };
            slApprove.SetDynamicResource(VisualElement.StyleProperty, "stackConfirmAction");

            // Request list
            lvOtReq = new ListView
            {
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                GroupShortNameBinding = new Binding("ShortTitle"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(lvOtReq, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(lvOtReq, AbsoluteLayoutFlags.All);
            lvOtReq.Refreshing += lvOtReq_Refreshing;
            lvOtReq.GroupHeaderTemplate = CreateListGroupTemplate();
            lvOtReq.ItemTemplate = new DataTemplate(() => CreateOtReqCell(lvOtReq_BindingContextChanged, imgCheck_Clicked));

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

            var alData = new AbsoluteLayout();
            alData.SetDynamicResource(VisualElement.StyleProperty, "alData");
            alData.Children.Add(lvOtReq);
            alData.Children.Add(valResult);

            slData = new StackLayout { Children = { stackButtonBar, boxLine, slApprove, alData } };
            slData.SetDynamicResource(VisualElement.StyleProperty, "stackData");

            var stackMain = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { stackFilterMain, slData }
            };
            AbsoluteLayout.SetLayoutBounds(stackMain, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackMain, AbsoluteLayoutFlags.All);

            alContent = new AbsoluteLayout();
            alContent.Children.Add(stackMain);

            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            foreach (var (name, element) in new (string, Element)[] { ("alContent", alContent), ("lblEmpName", lblEmpName), ("lblEmpNo", lblEmpNo),
                ("btnEmp", btnEmp), ("dpFromDate", dpFromDate), ("dpToDate", dpToDate), ("lblStatus", lblStatus), ("btnSearch", btnSearch),
                ("slFilter", slFilter), ("imgCheckAll", imgCheckAll), ("btnView2", btnView2), ("valPendingCount", valPendingCount),
                ("valCount", valCount), ("slStatus", slStatus), ("btnFilter", btnFilter), ("btnApprove", btnApprove), ("btnReject", btnReject),
                ("slApprove", slApprove), ("lvOtReq", lvOtReq), ("valResult", valResult), ("slData", slData) })
                nameScope.RegisterName(name, element);

            Content = alContent;
        }
    }
}
