using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.TimeSheet.ViewModel;
using Lorrerex.Solution.Mobile.TimeSheet.ViewModel.ListView;
using Lorrerex.Solution.Mobile.TimeSheet.Model;
using Xamarin.Forms.Internals;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.App.Shared.Popup;
using Plugin.Media.Abstractions;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : TimeSheetContentPage, INotifyPropertyChanged
    {
        public View()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds in code what XAML would declare; converters are registered first because the
        /// column-width bindings below use them.
        /// </summary>
        private void InitializeComponent()
        {
            var cnvInvertColWidth = new Lorrerex.Solution.Mobile.App.Converter.StatusToVisibility();
            Resources = new ResourceDictionary();
            Resources.Add("cnvIcon", new Lorrerex.Solution.Mobile.TimeSheet.Converter.StringToIcon());
            Resources.Add("cnvInvert", new Lorrerex.Solution.Mobile.App.Converter.StringToColor());
            Resources.Add("cnvInvertString", new Lorrerex.Solution.Mobile.App.Converter.StringToString());
            Resources.Add("cnvInvertColWidth", cnvInvertColWidth);

            // Filter area
            var stackFilterMain = new StackLayout();
            stackFilterMain.SetDynamicResource(VisualElement.StyleProperty, "stackFilterMain");

            var stackEmp = new StackLayout();
            stackEmp.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            var lblEmpCaption = new Label { Text = "Emp:" };
            lblEmpCaption.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            stackEmp.Children.Add(lblEmpCaption);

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

            slFilter = new StackLayout { IsVisible = false };
            slFilter.SetDynamicResource(VisualElement.StyleProperty, "stackFilterAdvance");

            var stackDate = new StackLayout();
            stackDate.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            var lblDateCaption = new Label { Text = "Date Range:" };
            lblDateCaption.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            stackDate.Children.Add(lblDateCaption);

            dpFromDate = new DatePickerBorderless
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            stackDate.Children.Add(dpFromDate);

            stackDate.Children.Add(new Label { Text = " - ", VerticalOptions = LayoutOptions.Center });

            dpToDate = new DatePickerBorderless
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            stackDate.Children.Add(dpToDate);
            slFilter.Children.Add(stackDate);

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

            // Data area
            slData = new StackLayout();
            slData.SetDynamicResource(VisualElement.StyleProperty, "stackData");

            var stackButtonBar = new StackLayout();
            stackButtonBar.SetDynamicResource(VisualElement.StyleProperty, "stackButtonBarMain");

            var gridButtonBar = new Grid { Padding = new Thickness(15, 0, 10, 0) };
            gridButtonBar.RowDefinitions.Add(new RowDefinition { Height = 45 });

            var colCheck = new ColumnDefinition();
            colCheck.SetBinding(ColumnDefinition.WidthProperty, new Binding("CheckColWidth", converter: cnvInvertColWidth));
            gridButtonBar.ColumnDefinitions.Add(colCheck);

            var colAdd = new ColumnDefinition();
            colAdd.SetBinding(ColumnDefinition.WidthProperty, new Binding("AddColWidth", converter: cnvInvertColWidth));
            gridButtonBar.ColumnDefinitions.Add(colAdd);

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

            btnAdd = new Button { Image = "add.png" };
            btnAdd.Clicked += btnAdd_Clicked;
            btnAdd.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            Grid.SetColumn(btnAdd, 1);
            btnAdd.IsVisible = false;
            gridButtonBar.Children.Add(btnAdd);

            btnView2 = new Button();
            Grid.SetColumn(btnView2, 2);
            btnView2.Clicked += btnView2_Clicked;
            btnView2.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            btnView2.Image = "lv_annu.png";
            gridButtonBar.Children.Add(btnView2);

            var stackPending = new StackLayout();
            Grid.SetColumn(stackPending, 3);
            stackPending.SetDynamicResource(VisualElement.StyleProperty, "stackBubbleButton");

            var alPending = new AbsoluteLayout();

            var btnPending = new Button { Image = "task2.png" };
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
            Grid.SetColumn(slStatus, 4);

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

            btnFilter = new Button();
            Grid.SetColumn(btnFilter, 5);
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

            slApprove = new StackLayout { Orientation = StackOrientation.Horizontal, IsVisible = false };
            slApprove.SetDynamicResource(VisualElement.StyleProperty, "stackConfirmAction");

            btnApprove = new Button();
            btnApprove.Clicked += btnApprove_Clicked;
            btnApprove.Text = "APPROVE";
            btnApprove.SetDynamicResource(VisualElement.StyleProperty, "buttonApprove");
            slApprove.Children.Add(btnApprove);

            btnReject = new Button();
            btnReject.Clicked += btnReject_Clicked;
            btnReject.Text = "REJECT";
            btnReject.SetDynamicResource(VisualElement.StyleProperty, "buttonReject");
            slApprove.Children.Add(btnReject);
            slData.Children.Add(slApprove);

            var alData = new AbsoluteLayout();
            alData.SetDynamicResource(VisualElement.StyleProperty, "alData");

            lvTimeSheet = new ListView();
            AbsoluteLayout.SetLayoutBounds(lvTimeSheet, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(lvTimeSheet, AbsoluteLayoutFlags.All);
            lvTimeSheet.IsPullToRefreshEnabled = true;
            lvTimeSheet.Refreshing += lvTimesheet_Refreshing;
            lvTimeSheet.SeparatorVisibility = SeparatorVisibility.None;
            lvTimeSheet.HasUnevenRows = true;
            lvTimeSheet.IsGroupingEnabled = true;
            lvTimeSheet.GroupShortNameBinding = new Binding("ShortTitle");
            lvTimeSheet.HorizontalOptions = LayoutOptions.FillAndExpand;
            lvTimeSheet.VerticalOptions = LayoutOptions.FillAndExpand;
            lvTimeSheet.GroupHeaderTemplate = new DataTemplate(new GroupHeaderTemplate { root = this }.LoadDataTemplate);
            lvTimeSheet.ItemTemplate = new DataTemplate(new TimeSheetItemTemplate { root = this }.LoadDataTemplate);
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

            // Page content
            var stackMain = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            AbsoluteLayout.SetLayoutBounds(stackMain, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackMain, AbsoluteLayoutFlags.All);
            stackMain.Children.Add(stackFilterMain);
            stackMain.Children.Add(slData);

            alContent = new AbsoluteLayout();
            alContent.Children.Add(stackMain);

            Content = alContent;
        }
  
        void btnEmp_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.SelectEmp,((ViewModel.ViewModel)BindingContext).ListViewData.Filter.EmpID, ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.EmpNo, ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.EmpName) );
        }
        
        void btnPending_Clicked(object sender, EventArgs e)
        {
            var data = ((ViewModel.ViewModel)BindingContext).ListViewData;
            // Only a non-list mode swaps in a fresh list-mode view model; "data" still holds the
            // old list data, so its filter values are merged into the new one before the search
            // runs.
            if (((ViewModel.ViewModel)this.BindingContext).ListViewData.ViewMode != ViewMode.ViewList)
            {
                this.BindingContext = new ViewModel.ViewModel(ViewMode.ViewList);
                mergeSerach(data);
                searchData();
            }
            ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.Status = StatusList.PENDING;
            ((ViewModel.ViewModel)BindingContext).ListViewData.FilterStatusSegment = 2;
            ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.FilterByDateType = DateSearchList.Date;
            ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.FromDate = DateTime.Now.Date;
            ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.ToDate = DateTime.Now.Date;

            // "data" was captured before any rebinding, so after a mode switch the date filter and
            // reload act on the previous list data, not on the new binding context set above.
            data.FilterByDate();
            loadData(data);
        }

        void btnSearch_Clicked(object sender, EventArgs e)
        {
            searchData();
        }

        void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            // Nothing happens until the list has an items source; otherwise the toggle would flip
            // check state on rows that are not shown.
            var data = ((ViewModel.ViewModel)BindingContext).ListViewData;
            if (lvTimeSheet.ItemsSource != null)
            {
                // Any state other than UnCheck counts as checked, so the next tap clears every
                // row.
                if (data.CheckStatus == CheckAllStatus.UnCheck)
                {
                    foreach (var check in data.FilterDataList)
                    {
                        check.Checked = true;
                    }
                    data.CheckStatus = CheckAllStatus.Check;
                }
                else
                {
                    foreach (var check in data.FilterDataList)
                    {
                        check.Checked = false;
                    }
                    data.CheckStatus = CheckAllStatus.UnCheck;
                }
                // Resetting to null before reassigning the same collection makes the list rebuild
                // its cells, so the changed check marks are drawn.
                lvTimeSheet.ItemsSource = null;
                lvTimeSheet.ItemsSource = data.FilterDataList;
                // The bar icon follows CheckStatus, so it must be set after the status is updated.
                imgCheckAll.SetDynamicResource(Image.SourceProperty, data.GetCheckImageSource());
            }
        }
        
        void btnAdd_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.AddTimeSheet, ((ViewModel.ViewModel)BindingContext).ListViewData.GetSelectedEmployee()));
        }

        void btnView2_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.ChangeViewMode, ViewMode.ViewAnnual));
        }

        void btnStatus_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).ShowFilter(ListVisibleCondition.GetFilter(CommonDialog.CallCommonActView("Select Status", (float)0.5, (float)0.5, (float)0.5, (float)0.5,  ViewMode.ViewFilter, DefaultValueType.Status,((ViewModel.ViewModel)BindingContext).ListViewData.Filter.StatusSegment)), ((ViewModel.ViewModel)BindingContext).ListViewData.Filter.StatusSegment);
        }

        void btnFilter_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).ShowFilter("stackFilterMain");
        }

        void btnApprove_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.ApproveAll, 0));
        }

        void btnReject_Clicked(object sender, EventArgs e)
        {
            ((ViewModel.ViewModel)BindingContext).Action(new IViewAction(ListViewAction.RejectAll, 0));
        }

        /// <summary>
        /// Pull-to-refresh reruns the current search with the filter as it stands instead of
        /// reloading everything.
        /// </summary>
        void lvTimesheet_Refreshing(object sender, EventArgs e)
        {
            searchData();
        }
    }
}
