/*
 * Builds in code the row layout for Duty2's list: a ViewCell whose StackLayout row wraps a
 * four-by-four grid holding a check button, employee name, date bubble, shift, time and separator.
 * The nested class ah keeps a reference to the owning page in root. That reference must be set
 * before LoadDataTemplate runs, because the cell, row tap and check button events are wired to
 * root's handlers and static resources are looked up through root first. Styles are set as dynamic
 * resources, so they follow later resource changes.
 */
using System.ComponentModel;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    public partial class Duty2 : TimeSheetContentPage, INotifyPropertyChanged
    {
        private sealed partial class ah
        {
            /// <summary>
            /// Owning page. LoadDataTemplate dereferences it when wiring the first event handler,
            /// so it must be assigned before any cell is built.
            /// </summary>
            internal Duty2 root;

            /// <summary>
            /// Each call creates a new ViewCell with its own controls and name scope, so no views
            /// are shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var checkButton = new Button();
                var timingLabel = new Label();
                var idLabel = new Label();
                var row = new StackLayout();
                var grid = new Grid();
                var cell = new ViewCell();

                // The scope is attached to the cell, so every cell has its own scope and the names
                // below repeat across rows without clashing.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                RegisterName(nameScope, "Row", row);
                RegisterName(nameScope, "imgCheck", checkButton);
                RegisterName(nameScope, "lblTiming", timingLabel);
                RegisterName(nameScope, "lblId", idLabel);

                // The page's handler runs whenever this cell's binding context changes, which
                // happens when the cell is given an item.
                cell.BindingContextChanged += root.lvCalendar_BindingContextChanged;

                row.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");
                var rowTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // A single tap anywhere on the row goes to the page's Row_Tapped handler.
                rowTap.Tapped += root.Row_Tapped;
                row.GestureRecognizers.Add(rowTap);

                grid.VerticalOptions = LayoutOptions.EndAndExpand;

                var nameRow = new RowDefinition();
                // Only the first row's height is bound: EmpNameRowHeight is passed through the
                // cnvInvertColWidth converter. The converter is resolved once, at build time.
                nameRow.SetBinding(RowDefinition.HeightProperty, new Binding("EmpNameRowHeight", converter: (IValueConverter)FindStaticResource("cnvInvertColWidth")));
                grid.RowDefinitions.Add(nameRow);
                // The grid has four rows (name, 30, 30, 10) and four columns (20, 60, then a 3:2
                // split of what is left). For example, at a width of 300, ignoring column spacing,
                // 220 remains, giving 132 and 88.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                // Check box column
                var checkStack = new StackLayout { VerticalOptions = LayoutOptions.Start };
                Grid.SetRow(checkStack, 0);
                Grid.SetColumn(checkStack, 0);
                // The check button spans the name row and the first 30-unit row.
                Grid.SetRowSpan(checkStack, 2);
                // The image comes from CheckBoxImageSource and visibility from CheckBoxVisible.
                // Clicks go to the page's imgCheck_Clicked.
                checkButton.SetBinding(Button.ImageProperty, new Binding("CheckBoxImageSource", BindingMode.TwoWay));
                checkButton.Clicked += root.imgCheck_Clicked;
                checkButton.SetBinding(VisualElement.IsVisibleProperty, "CheckBoxVisible");
                checkButton.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
                checkStack.Children.Add(checkButton);
                grid.Children.Add(checkStack);

                // Employee name
                var nameStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
                Grid.SetRow(nameStack, 0);
                Grid.SetColumn(nameStack, 1);
                // The name spans columns 1 to 3, which is everything to the right of the check
                // column.
                Grid.SetColumnSpan(nameStack, 3);
                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "EmpName");
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
                nameStack.Children.Add(nameLabel);
                grid.Children.Add(nameStack);

                // Date bubble
                var dateStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(dateStack, 1);
                Grid.SetColumn(dateStack, 1);
                // The date bubble sits in the 60-unit column across both 30-unit rows.
                Grid.SetRowSpan(dateStack, 2);
                var dateBubble = new AbsoluteLayout();

                var bubbleFrame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };
                bubbleFrame.SetDynamicResource(VisualElement.StyleProperty, "frameBubble");
                // With AbsoluteLayoutFlags.All the bounds are proportional. The frame fills the
                // whole layout, so its 0.2 position gives no offset: (layout size − child size) ×
                // 0.2 = 0.
                AbsoluteLayout.SetLayoutBounds(bubbleFrame, new Rectangle(0.2, 0.2, 1, 1));
                AbsoluteLayout.SetLayoutFlags(bubbleFrame, AbsoluteLayoutFlags.All);
                dateBubble.Children.Add(bubbleFrame);

                // For a date value, the {0:dd} format shows the day of the month as two digits;
                // for example, the 5th shows as 05.
                timingLabel.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:dd}"));
                timingLabel.SetDynamicResource(VisualElement.StyleProperty, "labelBubble");
                // The day label takes 80% of the bubble, centred horizontally and placed high. The
                // weekday label below is placed at 0.8 of the height.
                AbsoluteLayout.SetLayoutBounds(timingLabel, new Rectangle(0.5, 0.25, 0.8, 0.8));
                AbsoluteLayout.SetLayoutFlags(timingLabel, AbsoluteLayoutFlags.All);
                dateBubble.Children.Add(timingLabel);

                var weekDayLabel = new Label();
                weekDayLabel.SetBinding(Label.TextProperty, "WeekDay");
                weekDayLabel.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleSub");
                AbsoluteLayout.SetLayoutBounds(weekDayLabel, new Rectangle(0.5, 0.8, 0.5, 0.5));
                AbsoluteLayout.SetLayoutFlags(weekDayLabel, AbsoluteLayoutFlags.All);
                dateBubble.Children.Add(weekDayLabel);

                dateStack.Children.Add(dateBubble);
                grid.Children.Add(dateStack);

                // Shift
                var shiftStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(shiftStack, 1);
                Grid.SetColumn(shiftStack, 2);
                Grid.SetColumnSpan(shiftStack, 2);
                // Id is bound into a hidden label registered as lblId, so the value is present in
                // the row's visual tree without being shown.
                idLabel.SetBinding(Label.TextProperty, "Id");
                idLabel.IsVisible = false;
                shiftStack.Children.Add(idLabel);
                var shiftLabel = new Label();
                shiftLabel.SetBinding(Label.TextProperty, "Shift");
                shiftStack.Children.Add(shiftLabel);
                grid.Children.Add(shiftStack);

                // Time
                var timeStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(timeStack, 2);
                Grid.SetColumn(timeStack, 2);
                Grid.SetColumnSpan(timeStack, 2);
                var timeLabel = new Label();
                timeLabel.SetBinding(Label.TextProperty, "TimeText");
                timeStack.Children.Add(timeLabel);
                grid.Children.Add(timeStack);

                // Separator
                var separatorStack = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
                // The separator spans all four columns in the last, 10-unit row.
                Grid.SetRow(separatorStack, 3);
                Grid.SetColumn(separatorStack, 0);
                Grid.SetColumnSpan(separatorStack, 4);
                var separator = new BoxView();
                separator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
                separatorStack.Children.Add(separator);
                grid.Children.Add(separatorStack);

                row.Children.Add(grid);
                // The styled, tappable row becomes the cell's view, with the grid as its only
                // child.
                cell.View = row;
                return cell;
            }

            /// <summary>
            /// Looks in the page's resources first, then in the application's. The application
            /// dictionary's indexer throws if the key is missing there too.
            /// </summary>
            private object FindStaticResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Sets StyleId to the registered name only when it is null, so an already assigned
            /// StyleId is kept.
            /// </summary>
            private static void RegisterName(INameScope nameScope, string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }
        }
    }
}
