using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View2 : TimeSheetContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Looks the converter up in the page's own resources first, then falls back to the
        /// application resources. If the key is in neither, the indexer on
        /// Application.Current.Resources throws, so every key passed here must be registered in one
        /// of the two.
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
        /// controls.
        /// </summary>
        object LoadDataTemplate()
        {
            var cell = new ViewCell();
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            // Hooked before any bindings take effect, so the handler runs every time the cell is
            // given a new item. This includes when the list recycles the cell for another record.
            cell.BindingContextChanged += lvTimesheet_BindingContextChanged;

            var imgCheck = new Button { StyleId = "imgCheck" };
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
            // With AbsoluteLayoutFlags.All, these bounds are proportions of the bubble layout, not
            // device units. So the frame is offset by 20% and fills the full width and height.
            AbsoluteLayout.SetLayoutBounds(frameBubble, new Rectangle(0.2, 0.2, 1, 1));
            AbsoluteLayout.SetLayoutFlags(frameBubble, AbsoluteLayoutFlags.All);

            var lblTiming = new Label { StyleId = "lblTiming" };
            // Only the two-digit day of the month is shown. For example, a Date of the 7th renders
            // as "07".
            lblTiming.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:dd}"));
            lblTiming.SetDynamicResource(VisualElement.StyleProperty, "labelBubble");
            // Proportional bounds: the day label is centred horizontally, sits a quarter of the
            // way down, and takes 80% of the width and height. The weekday label below sits at 80%
            // down with half the size.
            AbsoluteLayout.SetLayoutBounds(lblTiming, new Rectangle(0.5, 0.25, 0.8, 0.8));
            AbsoluteLayout.SetLayoutFlags(lblTiming, AbsoluteLayoutFlags.All);

            var labelWeekDay = new Label();
            labelWeekDay.SetBinding(Label.TextProperty, new Binding("WeekDay"));
            labelWeekDay.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleSub");
            AbsoluteLayout.SetLayoutBounds(labelWeekDay, new Rectangle(0.5, 0.8, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(labelWeekDay, AbsoluteLayoutFlags.All);

            // Always hidden. It holds the record Id in the row's visual tree, so code that only
            // has the cell can still read the Id.
            var lblId = new Label { StyleId = "lblId", IsVisible = false };
            lblId.SetBinding(Label.TextProperty, new Binding("Id"));

            var labelTime = new Label();
            labelTime.SetBinding(Label.TextProperty, new Binding("TimeText"));

            // Always hidden. Its "LV" text is carried for code that looks it up by the name
            // registered below.
            var lblCheckLv = new Label { StyleId = "lblCheckLv", Text = "LV", IsVisible = false };

            var labelStatus = new Label();
            labelStatus.SetBinding(Label.TextProperty, new Binding("Status"));
            labelStatus.SetDynamicResource(VisualElement.StyleProperty, "labelListStatus");

            var frameStatus = new Frame();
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
            // The converter gets the hidden label as its parameter, and lblNM's fixed Text "NM" is
            // what marks this icon as the normal-hours one. Changing that text or the parameter
            // changes which hours make the icon visible.
            imageNM.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: StaticConverter("cnvIcon"), converterParameter: lblNM));

            var lblLT = new Label { StyleId = "lblLT", Text = "LT", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };
            var imageLT = new Image
            {
                Source = new FileImageSource { File = "hour_late.png" },
                MinimumHeightRequest = 20,
                HeightRequest = 20
            };
            // Same pattern as the normal-hours icon. The "LT" text on lblLT marks this one as the
            // late icon.
            imageLT.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: StaticConverter("cnvIcon"), converterParameter: lblLT));

            var lblOT = new Label { StyleId = "lblOT", Text = "OT", IsVisible = false, VerticalTextAlignment = TextAlignment.Center };
            var imageOT = new Image
            {
                Source = new FileImageSource { File = "hour_overtime.png" },
                MinimumHeightRequest = 20,
                HeightRequest = 20
            };
            // Same pattern again. The "OT" text on lblOT marks this one as the overtime icon.
            imageOT.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: StaticConverter("cnvIcon"), converterParameter: lblOT));

            var boxSeparator = new BoxView();
            boxSeparator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");

            var rowEmpName = new RowDefinition();
            // The height of the name row comes from the item through a converter. The other three
            // rows are fixed at 30, 30 and 10 units.
            rowEmpName.SetBinding(RowDefinition.HeightProperty, new Binding("EmpNameRowHeight", converter: StaticConverter("cnvInvertColWidth")));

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
            // No row or column is set, so the checkbox stack takes row 0 and column 0, the 20-unit
            // column.
            mainGrid.Children.Add(stackMultiSelect);

            var stackEmpName = new StackLayout
            {
                Children = { labelEmpName },
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5)
            };
            Grid.SetRow(stackEmpName, 0);
            Grid.SetColumn(stackEmpName, 1);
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
            // The bubble spans rows 1 and 2 in the 60-unit column, beside both the time row and
            // the icon row.
            Grid.SetRowSpan(stackBubble, 2);
            mainGrid.Children.Add(stackBubble);

            var slMultiSelect = new StackLayout
            {
                StyleId = "slMultiSelect",
                Children = { lblId, labelTime, lblCheckLv },
                Orientation = StackOrientation.Horizontal
            };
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
            Grid.SetColumnSpan(stackListNMLTOT, 2);
            mainGrid.Children.Add(stackListNMLTOT);

            var stackSeparator = new StackLayout
            {
                Children = { boxSeparator },
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(stackSeparator, 3);
            Grid.SetColumn(stackSeparator, 0);
            Grid.SetColumnSpan(stackSeparator, 4);
            mainGrid.Children.Add(stackSeparator);

            var stackCell = new StackLayout
            {
                Children = { mainGrid }
            };
            stackCell.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");

            // These names must match the StyleId strings and the names used by the handlers. A
            // control that is not registered here cannot be found by name within the row.
            nameScope.RegisterName("imgCheck", imgCheck);
            nameScope.RegisterName("lblTiming", lblTiming);
            nameScope.RegisterName("slMultiSelect", slMultiSelect);
            nameScope.RegisterName("lblId", lblId);
            nameScope.RegisterName("lblCheckLv", lblCheckLv);
            nameScope.RegisterName("lblNM", lblNM);
            nameScope.RegisterName("lblLT", lblLT);
            nameScope.RegisterName("lblOT", lblOT);

            // The view is assigned last, after all names are registered, so the cell is complete
            // before the list displays it.
            cell.View = stackCell;
            return cell;
        }

    }
}
