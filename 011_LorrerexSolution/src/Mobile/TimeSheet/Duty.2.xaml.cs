using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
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
            Resources.Add("cnvInvertColWidth", new StatusToVisibility());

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

            var groupHeaderTemplate = new DataTemplate();
            var groupHeaderLoader = new GroupHeaderTemplateLoader();
            groupHeaderLoader.parentValues = new object[] { groupHeaderTemplate, lvCalendar, alData, slData, stackMain, alContent, this };
            groupHeaderLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)groupHeaderTemplate).LoadTemplate = groupHeaderLoader.LoadDataTemplate;
            lvCalendar.GroupHeaderTemplate = groupHeaderTemplate;

            var itemTemplate = new DataTemplate();
            var itemLoader = new ItemTemplateLoader();
            itemLoader.parentValues = new object[] { itemTemplate, lvCalendar, alData, slData, stackMain, alContent, this };
            itemLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemLoader.LoadDataTemplate;
            lvCalendar.ItemTemplate = itemTemplate;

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
            Content = alContent;
        }
    }
}
