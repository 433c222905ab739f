/*
 * Builds the page's view tree in code: a date filter, a button bar with pending and status count
 * bubbles, a hidden approve/reject bar, and a pull-to-refresh list whose rows come from
 * LoadDataTemplate.
 */
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.Converter;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    public partial class View2 : TimeSheetContentPage, INotifyPropertyChanged
    {
        AbsoluteLayout alContent;
        StackLayout stackContent;
        DatePickerBorderless dpDate;
        Label lblStatus;
        StackLayout slData;
        Button imgCheckAll;
        Button btnView;
        Label valPendingCount;
        StackLayout slStatus;
        Label valCount;
        StackLayout slApprove;
        Button btnApprove;
        Button btnReject;
        ListView lvTimeSheet;
        Label valResult;

        /// <summary>
        /// Column widths bind to CheckColWidth, InboxColWidth and FilterColWidth through
        /// SizeToGridLength, and each field is registered by name in the page's name scope.
        /// </summary>
        private void InitializeComponent()
        {
            var cnvInvertColWidth = new SizeToGridLength();
            Resources = new ResourceDictionary
            {
                { "cnvIcon", new Converter.StringToIcon() },
                { "cnvInvert", new StringToColor() },
                { "cnvInvertString", new StringToString() },
                { "cnvInvertColWidth", cnvInvertColWidth }
            };

            alContent = new AbsoluteLayout();

            stackContent = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            AbsoluteLayout.SetLayoutBounds(stackContent, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackContent, AbsoluteLayoutFlags.All);

            var stackFilterMain = new StackLayout();
            stackFilterMain.SetDynamicResource(VisualElement.StyleProperty, "stackFilterMain");

            var stackFilter = new StackLayout();
            stackFilter.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            var lblDate = new Label { Text = "Date:" };
            lblDate.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            stackFilter.Children.Add(lblDate);

            dpDate = new DatePickerBorderless();
            dpDate.DateSelected += dpDate_DateSelected;
            dpDate.SetDynamicResource(VisualElement.StyleProperty, "datePickerFilter");
            stackFilter.Children.Add(dpDate);

            lblStatus = new Label { Text = "All", IsVisible = false };
            stackFilter.Children.Add(lblStatus);

            stackFilterMain.Children.Add(stackFilter);
            stackContent.Children.Add(stackFilterMain);

            slData = new StackLayout();
            slData.SetDynamicResource(VisualElement.StyleProperty, "stackData");

            var stackButtonBar = new StackLayout();
            stackButtonBar.SetDynamicResource(VisualElement.StyleProperty, "stackButtonBarMain");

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

            btnView = new Button();
            Grid.SetColumn(btnView, 1);
            btnView.Clicked += btnView_Clicked;
            btnView.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            btnView.Image = "user.png";
            gridButtonBar.Children.Add(btnView);

            var stackPending = new StackLayout();
            Grid.SetColumn(stackPending, 2);
            stackPending.SetDynamicResource(VisualElement.StyleProperty, "stackBubbleButton");

            var alPending = new AbsoluteLayout();

            var btnPending = new Button { Image = "inbox.png" };
            btnPending.Clicked += btnPending_Clicked;
            btnPending.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            AbsoluteLayout.SetLayoutBounds(btnPending, new Rectangle(0.1, 0.7, 0.7, 0.7));
            AbsoluteLayout.SetLayoutFlags(btnPending, AbsoluteLayoutFlags.All);
            alPending.Children.Add(btnPending);

            var framePending = new Frame();
            framePending.SetDynamicResource(VisualElement.StyleProperty, "frameBubbleButton");
            AbsoluteLayout.SetLayoutBounds(framePending, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(framePending, AbsoluteLayoutFlags.All);
            framePending.SetDynamicResource(VisualElement.BackgroundColorProperty, "bubbleNotifyColor");
            framePending.SetDynamicResource(Frame.OutlineColorProperty, "bubbleNotifyColor");
            alPending.Children.Add(framePending);

            valPendingCount = new Label
            {
                Text = "0",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(valPendingCount, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(valPendingCount, AbsoluteLayoutFlags.All);
            valPendingCount.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleButton");
            alPending.Children.Add(valPendingCount);

            stackPending.Children.Add(alPending);
            gridButtonBar.Children.Add(stackPending);

            slStatus = new StackLayout();
            slStatus.SetDynamicResource(VisualElement.StyleProperty, "stackBubbleButton");
            Grid.SetColumn(slStatus, 3);

            var alStatus = new AbsoluteLayout();

            var btnStatus = new Button { Image = "filter2.png" };
            btnStatus.Clicked += btnStatus_Clicked;
            btnStatus.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            AbsoluteLayout.SetLayoutBounds(btnStatus, new Rectangle(0.1, 0.7, 0.7, 0.7));
            AbsoluteLayout.SetLayoutFlags(btnStatus, AbsoluteLayoutFlags.All);
            alStatus.Children.Add(btnStatus);

            var frameStatus = new Frame();
            frameStatus.SetDynamicResource(VisualElement.StyleProperty, "frameBubbleButton");
            AbsoluteLayout.SetLayoutBounds(frameStatus, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(frameStatus, AbsoluteLayoutFlags.All);
            frameStatus.SetDynamicResource(VisualElement.BackgroundColorProperty, "bubbleNormalColor");
            frameStatus.SetDynamicResource(Frame.OutlineColorProperty, "bubbleNormalColor");
            alStatus.Children.Add(frameStatus);

            valCount = new Label
            {
                Text = "0",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            valCount.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleButton");
            AbsoluteLayout.SetLayoutBounds(valCount, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(valCount, AbsoluteLayoutFlags.All);
            alStatus.Children.Add(valCount);

            slStatus.Children.Add(alStatus);
            gridButtonBar.Children.Add(slStatus);

            stackButtonBar.Children.Add(gridButtonBar);
            slData.Children.Add(stackButtonBar);

            var boxLine = new BoxView { Margin = new Thickness(0) };
            boxLine.SetDynamicResource(VisualElement.StyleProperty, "boxLine");
            slData.Children.Add(boxLine);

            slApprove = new StackLayout { Orientation = StackOrientation.Horizontal, IsVisible = false };
            slApprove.SetDynamicResource(VisualElement.StyleProperty, "stackConfirmAction");

            btnApprove = new Button { Text = "APPROVE" };
            btnApprove.Clicked += btnApprove_Clicked;
            btnApprove.SetDynamicResource(VisualElement.StyleProperty, "buttonApprove");
            slApprove.Children.Add(btnApprove);

            btnReject = new Button { Text = "REJECT" };
            btnReject.Clicked += btnReject_Clicked;
            btnReject.SetDynamicResource(VisualElement.StyleProperty, "buttonReject");
            slApprove.Children.Add(btnReject);

            slData.Children.Add(slApprove);

            var alData = new AbsoluteLayout();
            alData.SetDynamicResource(VisualElement.StyleProperty, "alData");

            lvTimeSheet = new ListView
            {
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(lvTimeSheet, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(lvTimeSheet, AbsoluteLayoutFlags.All);
            lvTimeSheet.Refreshing += lvTimesheet_Refreshing;
            lvTimeSheet.ItemTemplate = new DataTemplate(() => LoadDataTemplate(lvTimesheet_BindingContextChanged, imgCheck_Clicked));
            alData.Children.Add(lvTimeSheet);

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
            stackContent.Children.Add(slData);
            alContent.Children.Add(stackContent);

            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            foreach (var (name, element) in new (string, Element)[] { ("alContent", alContent), ("stackContent", stackContent), ("dpDate", dpDate),
                ("lblStatus", lblStatus), ("slData", slData), ("imgCheckAll", imgCheckAll), ("btnView", btnView), ("valPendingCount", valPendingCount),
                ("slStatus", slStatus), ("valCount", valCount), ("slApprove", slApprove), ("btnApprove", btnApprove), ("btnReject", btnReject),
                ("lvTimeSheet", lvTimeSheet), ("valResult", valResult) })
                nameScope.RegisterName(name, element);

            Content = alContent;
        }
    }
}
