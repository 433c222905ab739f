using System;
using System.Collections.Generic;
using Lorrerex.Solution.Mobile.App.Converter;
using Lorrerex.Solution.Mobile.App.Model;
using Lorrerex.Solution.Mobile.Shared.Model;
using Lorrerex.Solution.Mobile.Shared.Model.MenuObject;
using Lorrerex.Solution.Mobile.Shared.Service;
using Lorrerex.Solution.Mobile.Shared.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Hris
{
    public partial class FestivalLoanView : BaseContentPage
    {
        /// <summary>
        /// Builds the page in code; element names must stay assigned here because click and refresh
        /// handlers reference these fields.
        /// </summary>
        private void InitializeComponent()
        {
            var statusToColor = new Converter.StatusToColor();
            var stringToString = new StringToString();
            var statusToVisibility = new StatusToVisibility();

            Resources = new ResourceDictionary
            {
                { "cnvInvert", statusToColor },
                { "cnvInvertString", stringToString },
                { "cnvInvertColWidth", statusToVisibility }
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
            checkColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("CheckColWidth", converter: statusToVisibility));
            grdTopBar.ColumnDefinitions.Add(checkColumn);

            var inboxColumn = new ColumnDefinition();
            inboxColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("InboxColWidth", converter: statusToVisibility));
            grdTopBar.ColumnDefinitions.Add(inboxColumn);

            var filterColumn = new ColumnDefinition();
            filterColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("FilterColWidth", converter: statusToVisibility));
            grdTopBar.ColumnDefinitions.Add(filterColumn);

            imgCheckAll = new Button { Image = "checked_none.png" };
            imgCheckAll.Clicked += imgCheckAll_Clicked;
            imgCheckAll.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
            Grid.SetColumn(imgCheckAll, 0);
            grdTopBar.Children.Add(imgCheckAll);

            var slInbox = new StackLayout();
            slInbox.SetDynamicResource(VisualElement.StyleProperty, "stackBubbleButton");
            Grid.SetColumn(slInbox, 2);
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
            Grid.SetColumn(slFilterBtn, 3);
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

            var groupHeaderTemplate = new DataTemplate();
            var groupHeaderLoader = new GroupHeaderTemplateLoader
            {
                parentValues = new object[] { groupHeaderTemplate, lvFestivalLoan, alData, slDataSub, slData, slMain, alContent, this },
                root = this
            };
            ((IDataTemplate)groupHeaderTemplate).LoadTemplate = groupHeaderLoader.LoadDataTemplate;
            lvFestivalLoan.GroupHeaderTemplate = groupHeaderTemplate;

            var itemTemplate = new DataTemplate();
            var itemLoader = new ItemTemplateLoader
            {
                parentValues = new object[] { itemTemplate, lvFestivalLoan, alData, slDataSub, slData, slMain, alContent, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = itemLoader.LoadDataTemplate;
            lvFestivalLoan.ItemTemplate = itemTemplate;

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
        }
    }
}
