/*
 * Builds the weekly sheet page in code: a period picker, a button bar with pending and status
 * count bubbles, and a pull-to-refresh list with a hidden no-records label laid over it. It has no
 * check-all button or approve/reject bar, but the check column width is still bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.App;
using System.ComponentModel;
using Lorrerex.Solution.Mobile.Shared;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
	public partial class ViewWeek2 : TimeSheetContentPage, INotifyPropertyChanged
    {
        private AbsoluteLayout alContent;
        private StackLayout slData, slStatus;
        private Label lblStatus, valPendingCount, valCount, valResult;
        private Button btnViewWeek;
        /// <summary>
        /// A picker, not a date picker, yet it takes the datePickerFilter style.
        /// </summary>
        private Lorrerex.Solution.Mobile.App.CustomRenderer.PickerBorderless dpPeriod;
        /// <summary>
        /// Rows are built by a WeeklySheetCellTemplate that is given this page as its root.
        /// </summary>
        private ListView lvWeeklySheet;

        /// <summary>
        /// Builds the page in code; bindings resolve against the page, so it must expose
        /// CheckColWidth, InboxColWidth and FilterColWidth.
        /// </summary>
        private void InitializeComponent()
        {
            var cnvIcon = new Converter.StringToIcon();
            var cnvInvert = new Lorrerex.Solution.Mobile.App.Converter.StringToColor();
            var cnvInvertString = new Lorrerex.Solution.Mobile.App.Converter.StringToString();
            var cnvInvertColWidth = new Lorrerex.Solution.Mobile.App.Converter.SizeToGridLength();

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("cnvIcon", cnvIcon);
            resources.Add("cnvInvert", cnvInvert);
            resources.Add("cnvInvertString", cnvInvertString);
            resources.Add("cnvInvertColWidth", cnvInvertColWidth);

            alContent = new AbsoluteLayout();

            var stackMain = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(stackMain, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(stackMain, AbsoluteLayoutFlags.All);

            // Filter area
            var stackEntry = new StackLayout();
            stackEntry.SetDynamicResource(VisualElement.StyleProperty, "stackEntryWithIcon");

            var stackFilterMain = new StackLayout();
            stackFilterMain.SetDynamicResource(VisualElement.StyleProperty, "stackFilterMain");

            var stackFilter = new StackLayout();
            stackFilter.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            var lblPeriod = new Label { Text = "Period:" };
            lblPeriod.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            stackFilter.Children.Add(lblPeriod);

            dpPeriod = new Lorrerex.Solution.Mobile.App.CustomRenderer.PickerBorderless();
            dpPeriod.SetDynamicResource(VisualElement.StyleProperty, "datePickerFilter");
            stackFilter.Children.Add(dpPeriod);

            lblStatus = new Label
            {
                Text = "All",
                IsVisible = false
            };
            stackFilter.Children.Add(lblStatus);

            stackFilterMain.Children.Add(stackFilter);
            stackEntry.Children.Add(stackFilterMain);
            stackMain.Children.Add(stackEntry);

            // Data area
            slData = new StackLayout();
            slData.SetDynamicResource(VisualElement.StyleProperty, "stackData");

            var stackButtonBar = new StackLayout();
            stackButtonBar.SetDynamicResource(VisualElement.StyleProperty, "stackButtonBarMain");

            var gridButtonBar = new Grid
            {
                Padding = new Thickness(15d, 0d, 10d, 0d)
            };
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

            btnViewWeek = new Button();
            Grid.SetColumn(btnViewWeek, 1);
            btnViewWeek.Clicked += btnViewWeek_Clicked;
            btnViewWeek.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            btnViewWeek.Image = "user.png";
            gridButtonBar.Children.Add(btnViewWeek);

            // Pending bubble button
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

            // Status bubble button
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

            valCount = new Label { Text = "0" };
            valCount.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleButton");
            AbsoluteLayout.SetLayoutBounds(valCount, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(valCount, AbsoluteLayoutFlags.All);
            valCount.HorizontalOptions = LayoutOptions.FillAndExpand;
            valCount.VerticalOptions = LayoutOptions.FillAndExpand;
            alStatus.Children.Add(valCount);

            slStatus.Children.Add(alStatus);
            gridButtonBar.Children.Add(slStatus);

            stackButtonBar.Children.Add(gridButtonBar);
            slData.Children.Add(stackButtonBar);

            var boxLine = new BoxView { Margin = new Thickness(0d) };
            boxLine.SetDynamicResource(VisualElement.StyleProperty, "boxLine");
            slData.Children.Add(boxLine);

            // List area
            var alData = new AbsoluteLayout();
            alData.SetDynamicResource(VisualElement.StyleProperty, "alData");

            lvWeeklySheet = new ListView
            {
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(lvWeeklySheet, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(lvWeeklySheet, AbsoluteLayoutFlags.All);
            lvWeeklySheet.Refreshing += lvWeeklySheet_Refreshing;
            var weeklySheetTemplate = new WeeklySheetCellTemplate { root = this };
            lvWeeklySheet.ItemTemplate = new DataTemplate(weeklySheetTemplate.LoadDataTemplate);
            alData.Children.Add(lvWeeklySheet);

            valResult = new Label
            {
                Text = " records not found.",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10d)
            };
            AbsoluteLayout.SetLayoutBounds(valResult, new Rectangle(0.2, 0.4, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(valResult, AbsoluteLayoutFlags.All);
            alData.Children.Add(valResult);

            slData.Children.Add(alData);
            stackMain.Children.Add(slData);
            alContent.Children.Add(stackMain);

            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            foreach (var (name, element) in new (string, Element)[] { ("alContent", alContent), ("dpPeriod", dpPeriod), ("lblStatus", lblStatus),
                ("slData", slData), ("btnViewWeek", btnViewWeek), ("valPendingCount", valPendingCount), ("slStatus", slStatus),
                ("valCount", valCount), ("lvWeeklySheet", lvWeeklySheet), ("valResult", valResult) })
                nameScope.RegisterName(name, element);

            Content = alContent;
        }
    }
}
