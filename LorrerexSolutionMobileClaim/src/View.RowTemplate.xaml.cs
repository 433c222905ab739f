/*
 * Builds in code the row cell for the claim list. Each call to LoadDataTemplate creates a new
 * ViewCell whose content is a StackLayout holding a four-by-four Grid, and every label, image,
 * visibility and colour is bound by property name to the row's item. Two elements are registered
 * in a name scope created per cell, and the cell's binding-context change and the check button's
 * click are wired to handlers on root. Converters come from FindStaticResource, which searches the
 * page's resources before the application's.
 */
using Lorrerex.Solution.Mobile.App.CustomRenderer;

namespace Lorrerex.Solution.Mobile.Claim
{
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

	public partial class View : BaseContentPage
	{
        private sealed partial class ClaimCellTemplate
        {
            /// <summary>
            /// Returns a newly built cell on every call, so rows never share element instances.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cellView = new ViewCell();
                // Each cell gets its own scope, so "imgCheck" and "lblId" can be registered again
                // in every row without two rows sharing one scope.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(cellView, nameScope);
                // Raised when the list assigns or changes the item for this row.
                cellView.BindingContextChanged += root.lvClaim_BindingContextChanged;

                // Image Check
                var iconCheck = new Button { StyleId = "imgCheck" };
                // Registered by name so the button can be looked up inside this cell's scope.
                nameScope.RegisterName("imgCheck", iconCheck);

                var stackCell = new StackLayout();
                stackCell.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");

                var rowEmpName = new RowDefinition();
                // The first row's height and the first column's width both come from the item
                // through the same converter, so the item controls whether the name row and the
                // check column take space.
                rowEmpName.SetBinding(RowDefinition.HeightProperty,
                    new Binding("EmpNameRowHeight", converter: (IValueConverter)FindStaticResource("cnvInvertColWidth")));
                var colCheck = new ColumnDefinition();
                colCheck.SetBinding(ColumnDefinition.WidthProperty,
                    new Binding("CheckDtlColWidth", converter: (IValueConverter)FindStaticResource("cnvInvertColWidth")));

                // The widths of the first two columns are taken first, and the rest is split 5:2
                // between the last two columns; for example 280 left over gives 200 and 80.
                var gridArea = new Grid()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        rowEmpName,
                        new RowDefinition() { Height = new GridLength(30) },
                        new RowDefinition() { Height = new GridLength(30) },
                        new RowDefinition() { Height = new GridLength(10) },
                    },
                    ColumnDefinitions =
                    {
                        colCheck,
                        new ColumnDefinition() { Width = new GridLength(60) },
                        new ColumnDefinition() { Width = new GridLength(5, GridUnitType.Star) },
                        new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) },
                    },
                };

                /*1*/
                var stackImgCheck = new StackLayout { VerticalOptions = LayoutOptions.Center };
                // TwoWay means a change to the button's image is written back to
                // CheckBoxImageSource on the item.
                iconCheck.SetBinding(Button.ImageProperty, new Binding("CheckBoxImageSource", BindingMode.TwoWay));
                iconCheck.Clicked += root.imgCheck_Clicked;
                iconCheck.SetBinding(VisualElement.IsVisibleProperty, new Binding("CheckBoxVisible"));
                iconCheck.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
                stackImgCheck.Children.Add(iconCheck);
                // No row or column is set, so this goes into row 0, column 0, the converter-sized
                // check column.
                gridArea.Children.Add(stackImgCheck);

                /*2*/
                var stackEmpName = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRow(stackEmpName, 0);
                Grid.SetColumn(stackEmpName, 1);
                // The name spans columns 1 to 3, across the date, description and status columns.
                Grid.SetColumnSpan(stackEmpName, 3);
                var labelEmpName = new Label();
                labelEmpName.SetBinding(Label.TextProperty, new Binding("EmpName"));
                labelEmpName.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
                stackEmpName.Children.Add(labelEmpName);
                gridArea.Children.Add(stackEmpName);

                /*3 - Date bubble*/
                var stackBubble = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                Grid.SetRow(stackBubble, 1);
                Grid.SetColumn(stackBubble, 1);
                // The date bubble spans both 30-unit rows in the 60-unit column.
                Grid.SetRowSpan(stackBubble, 2);

                var absoluteLayout = new AbsoluteLayout();

                var frameBubble = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                };
                frameBubble.SetDynamicResource(VisualElement.StyleProperty, "frameBubble");
                // With AbsoluteLayoutFlags.All every rectangle value is a proportion of the
                // layout. At width and height 1 the frame fills the layout, and its 0.2 position
                // has no effect because the free space is zero.
                absoluteLayout.Children.Add(frameBubble, new Rectangle(0.2, 0.2, 1, 1), AbsoluteLayoutFlags.All);

                var labelBubble = new Label();
                labelBubble.SetBinding(Label.TextProperty, new Binding("CreatedDateText"));
                labelBubble.SetDynamicResource(VisualElement.StyleProperty, "labelBubble");
                // The position is a proportion of the free space. In a 60-wide layout the label is
                // 48 wide, and 0.5 puts it at 0.5 × (60 − 48) = 6, centred horizontally.
                absoluteLayout.Children.Add(labelBubble, new Rectangle(0.5, 0.25, 0.8, 0.8), AbsoluteLayoutFlags.All);

                var labelBubbleSub = new Label();
                labelBubbleSub.SetBinding(Label.TextProperty, new Binding("WeekDay"));
                labelBubbleSub.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleSub");
                absoluteLayout.Children.Add(labelBubbleSub, new Rectangle(0.5, 0.8, 0.5, 0.5), AbsoluteLayoutFlags.All);

                stackBubble.Children.Add(absoluteLayout);
                gridArea.Children.Add(stackBubble);

                /*3*/
                var stackClaimDesc = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                };
                Grid.SetRow(stackClaimDesc, 1);
                Grid.SetColumn(stackClaimDesc, 2);
                var labelClaimDesc = new Label();
                labelClaimDesc.SetBinding(Label.TextProperty, new Binding("ClaimDesc"));
                labelClaimDesc.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
                stackClaimDesc.Children.Add(labelClaimDesc);

                var labelTransNo = new Label { StyleId = "lblId" };
                // Hidden, and holds TransNo only so it can be found by the name "lblId" within
                // this cell.
                nameScope.RegisterName("lblId", labelTransNo);
                labelTransNo.SetBinding(Label.TextProperty, new Binding("TransNo"));
                labelTransNo.IsVisible = false;
                stackClaimDesc.Children.Add(labelTransNo);

                gridArea.Children.Add(stackClaimDesc);

                /*4*/
                var stackMoney = new StackLayout { HorizontalOptions = LayoutOptions.End };
                Grid.SetRow(stackMoney, 1);
                Grid.SetColumn(stackMoney, 3);
                var frameListStatus = new Frame();
                // The frame's background colour is derived from the status text through the
                // "cnvInvert" converter.
                frameListStatus.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("StatusText", converter: (IValueConverter)FindStaticResource("cnvInvert")));
                frameListStatus.SetDynamicResource(VisualElement.StyleProperty, "frameListStatus");
                var labelListStatus = new Label();
                labelListStatus.SetBinding(Label.TextProperty, new Binding("StatusText"));
                labelListStatus.SetDynamicResource(VisualElement.StyleProperty, "labelListStatus");
                frameListStatus.Content = labelListStatus;
                stackMoney.Children.Add(frameListStatus);
                gridArea.Children.Add(stackMoney);

                /*5*/
                var stackSubList = new StackLayout() { Spacing = 5, VerticalOptions = LayoutOptions.FillAndExpand };
                Grid.SetRow(stackSubList, 2);
                Grid.SetColumn(stackSubList, 2);
                var labelListSub = new Label();
                // TransNo is bound twice: once here to a visible label and once to the hidden
                // "lblId" label.
                labelListSub.SetBinding(Label.TextProperty, new Binding("TransNo"));
                labelListSub.SetDynamicResource(VisualElement.StyleProperty, "labelListSub");
                stackSubList.Children.Add(labelListSub);
                gridArea.Children.Add(stackSubList);

                /*6*/
                var stackErAmount = new StackLayout();
                Grid.SetRow(stackErAmount, 2);
                Grid.SetColumn(stackErAmount, 3);
                var labelErAmount = new Label();
                // The format gives 1234.5 as "1,234.50" and 0 as "0.00". The separators follow the
                // current culture.
                labelErAmount.SetBinding(Label.TextProperty, new Binding("ErAmount", stringFormat: "{0:#,##0.00}"));
                labelErAmount.SetDynamicResource(VisualElement.StyleProperty, "labelListHighlight");
                stackErAmount.Children.Add(labelErAmount);
                gridArea.Children.Add(stackErAmount);

                /*seperator*/
                var stackSeperator = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
                Grid.SetRow(stackSeperator, 3);
                Grid.SetColumn(stackSeperator, 0);
                // The separator sits in the 10-unit last row and spans all four columns.
                Grid.SetColumnSpan(stackSeperator, 4);
                var boxSeperator = new BoxView();
                boxSeperator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
                stackSeperator.Children.Add(boxSeperator);
                gridArea.Children.Add(stackSeperator);

                stackCell.Children.Add(gridArea);
                // The grid goes inside the outer stack so that the "stackListViewCell" style
                // applies around the whole row.
                cellView.View = stackCell;
                return cellView;
            }

            /// <summary>
            /// Looks the key up in root's resources first, then in the application's resources, and
            /// returns null if neither has it. Callers cast the result to IValueConverter, so a
            /// missing key becomes a binding with no converter, while a value of another type makes
            /// the cast throw.
            /// </summary>
            private object FindStaticResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                // The null-conditional operator covers the case where there is no current
                // application.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
