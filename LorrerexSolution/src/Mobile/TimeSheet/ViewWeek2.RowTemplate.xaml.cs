/*
 * Builds in code the cell for each row of the weekly time sheet list. The cell is a styled stack
 * around a four-row grid that holds the employee name, a hidden id with the date, a status badge,
 * hour-type icons with labels, and a separator. LoadDataTemplate composes and binds the controls,
 * two static helpers make the hour labels and icons, and FindResource supplies the converters. The
 * root field must point to the owning page before LoadDataTemplate runs, because both the event
 * hookup and the resource lookup read it.
 */
using System;


using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    public partial class ViewWeek2 : TimeSheetContentPage
    {
        private sealed partial class WeeklySheetCellTemplate
        {
            /// <summary>
            /// Owning page, used for its BindingContextChanged handler and its resources; if it is
            /// null, LoadDataTemplate throws at the event subscription.
            /// </summary>
            internal ViewWeek2 root;

            /// <summary>
            /// Each call creates a whole new control tree, so no control is shared between rows;
            /// the result is always a ViewCell, returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();
                // Every cell subscribes the page's handler, so the page is notified each time a
                // row receives or changes its data.
                viewCell.BindingContextChanged += root.lvWeeklySheet_BindingContextChanged;

                var stackCell = new StackLayout();
                stackCell.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");

                var grid = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };

                var nameRow = new RowDefinition();
                // The name row's height is bound to EmpNameRowHeight through cnvInvertColWidth; if
                // neither dictionary holds that key, the null cast leaves the binding without a
                // converter, while a non-converter entry makes the cast throw.
                nameRow.SetBinding(RowDefinition.HeightProperty, new Binding("EmpNameRowHeight", converter: (IValueConverter)FindResource("cnvInvertColWidth")));
                grid.RowDefinitions.Add(nameRow);
                // Rows 1 and 2 are fixed at 25 units, and row 3 is 10 units for the separator.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });

                // Column 0 is fixed at 76 units and the rest is split 3:2, so 326 units of width
                // give columns of 76, 150 and 100.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(76) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                // Employee name
                var stackName = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(5)
                };
                Grid.SetRow(stackName, 0);
                Grid.SetColumn(stackName, 0);
                // The name spans all three columns of row 0, so a long name is not squeezed into
                // the 76-unit column.
                Grid.SetColumnSpan(stackName, 3);
                var lblEmpName = new Label();
                lblEmpName.SetBinding(Label.TextProperty, "EmpName");
                lblEmpName.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
                stackName.Children.Add(lblEmpName);
                grid.Children.Add(stackName);

                // Id and date
                var slMultiSelect = new StackLayout { Orientation = StackOrientation.Horizontal, StyleId = "slMultiSelect" };
                Grid.SetRow(slMultiSelect, 1);
                Grid.SetColumnSpan(slMultiSelect, 2);
                Grid.SetColumn(slMultiSelect, 0);
                // The hidden label keeps the row's Id inside the cell, tagged with a StyleId.
                var lblId = new Label { IsVisible = false, StyleId = "lblId" };
                lblId.SetBinding(Label.TextProperty, "Id");
                slMultiSelect.Children.Add(lblId);
                var stackDate = new StackLayout { Orientation = StackOrientation.Horizontal };
                var lblDate = new Label();
                lblDate.SetBinding(Label.TextProperty, "DateText");
                stackDate.Children.Add(lblDate);
                slMultiSelect.Children.Add(stackDate);
                grid.Children.Add(slMultiSelect);

                // Status badge
                var stackStatus = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, -20, 0)
                };
                // The badge sits alone in column 2, beside the two-column date stack; its -20
                // right margin pushes it 20 units past the column's right edge.
                Grid.SetRow(stackStatus, 1);
                Grid.SetColumn(stackStatus, 2);
                var frameStatus = new Frame();
                // Status feeds both the frame's background, through cnvInvert, and the label's
                // text.
                frameStatus.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Status", converter: (IValueConverter)FindResource("cnvInvert")));
                frameStatus.SetDynamicResource(VisualElement.StyleProperty, "frameListStatus");
                var lblStatus = new Label();
                lblStatus.SetBinding(Label.TextProperty, "Status");
                lblStatus.SetDynamicResource(VisualElement.StyleProperty, "labelListStatus");
                frameStatus.Content = lblStatus;
                stackStatus.Children.Add(frameStatus);
                grid.Children.Add(stackStatus);

                // Hour type icons
                var stackHours = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(stackHours, 2);
                Grid.SetColumn(stackHours, 0);
                Grid.SetColumnSpan(stackHours, 2);

                var iconConverter = (IValueConverter)FindResource("cnvIcon");

                // All three labels start hidden, and each gets a distinct StyleId tag.
                var lblNM = CreateHourLabel("NM", "lblNM");
                var lblLT = CreateHourLabel("LT", "lblLT");
                var lblOT = CreateHourLabel("OT", "lblOT");

                // Each icon is passed its own label, so cnvIcon receives the row's HourText
                // together with that label when it decides the icon's visibility; each icon comes
                // just before its label.
                stackHours.Children.Add(CreateHourImage("hour_normal.png", iconConverter, lblNM));
                stackHours.Children.Add(lblNM);
                stackHours.Children.Add(CreateHourImage("hour_late.png", iconConverter, lblLT));
                stackHours.Children.Add(lblLT);
                stackHours.Children.Add(CreateHourImage("hour_overtime.png", iconConverter, lblOT));
                stackHours.Children.Add(lblOT);
                grid.Children.Add(stackHours);

                // Separator
                var stackSeparator = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
                Grid.SetRow(stackSeparator, 3);
                Grid.SetColumn(stackSeparator, 0);
                Grid.SetColumnSpan(stackSeparator, 4);
                var boxSeparator = new BoxView();
                boxSeparator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
                stackSeparator.Children.Add(boxSeparator);
                grid.Children.Add(stackSeparator);

                stackCell.Children.Add(grid);
                viewCell.View = stackCell;
                return viewCell;
            }

            /// <summary>
            /// Builds a hidden, vertically centred label with fixed text and a StyleId tag.
            /// </summary>
            private static Label CreateHourLabel(string text, string name)
            {
                return new Label
                {
                    Text = text,
                    IsVisible = false,
                    VerticalTextAlignment = TextAlignment.Center,
                    StyleId = name
                };
            }

            /// <summary>
            /// Loads the icon from a file at a 20-unit height and ties its visibility to HourText,
            /// with the given converter and label as the converter parameter.
            /// </summary>
            private static Image CreateHourImage(string source, IValueConverter converter, Label parameter)
            {
                var image = new Image
                {
                    Source = ImageSource.FromFile(source),
                    MinimumHeightRequest = 20,
                    HeightRequest = 20
                };
                image.SetBinding(VisualElement.IsVisibleProperty, new Binding("HourText", converter: converter, converterParameter: parameter));
                return image;
            }

            /// <summary>
            /// Looks up the page's dictionary before the application's, so a key found in both
            /// resolves to the page's entry; returns null when neither holds the key or no
            /// application is current.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                return null;
            }
        }
    }
}
