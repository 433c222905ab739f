using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.HrisCore.Response.Hris.LeaveVerification;
using Lorrerex.Solution.Mobile.Shared.Response;

namespace Lorrerex.Solution.Mobile.Hris
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FestivalLoanView : BaseContentPage
    {
        public FestivalLoanView()
        {
            InitializeComponent();
            lvLeaveHistory.ItemTemplate = new DataTemplate(CreateFestivalLoanCell);
        }

        public FestivalLoanView(IEnumerable<dynamic> data)
        {
            InitializeComponent();
            lvLeaveHistory.ItemTemplate = new DataTemplate(CreateFestivalLoanCell);

            lvLeaveHistory.ItemsSource = data;
        }

        /// <summary>
        /// Builds one row. The grid has five rows: four of 20 units each for the text lines, and a
        /// last row of 10 units for the separator. The first column's width is bound per row, so
        /// the check box column can be collapsed.
        /// </summary>
        private ViewCell CreateFestivalLoanCell()
        {
            var viewCell = new ViewCell();
            var nameScope = new NameScope();
            // Each cell gets its own name scope so that FindByName on one cell finds that cell's
            // controls and not another row's, even though every cell uses the same names.
            NameScope.SetNameScope(viewCell, nameScope);
            viewCell.BindingContextChanged += lvFestivalLoan_OnBindingContextChanged;

            var stackCell = new StackLayout();
            stackCell.SetDynamicResource(VisualElement.StyleProperty, "stackListViewCell");

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });

            var checkColumn = new ColumnDefinition();
            // The width passes through the "cnvInvertColWidth" converter. If that key is missing,
            // FindStaticResource returns null and the raw CheckDtlColWidth value is bound as it
            // is.
            checkColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("CheckDtlColWidth", converter: (IValueConverter)FindStaticResource("cnvInvertColWidth")));
            grid.ColumnDefinitions.Add(checkColumn);
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Check box
            var imgCheck = new Button();
            // TwoWay lets an image set on the button flow back into the row's CheckBoxImageSource
            // wherever the row object supports it.
            imgCheck.SetBinding(Button.ImageProperty, "CheckBoxImageSource", BindingMode.TwoWay);
            imgCheck.Clicked += imgCheck_Clicked;
            imgCheck.SetBinding(VisualElement.IsVisibleProperty, "CheckBoxVisible");
            imgCheck.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
            RegisterCellName(nameScope, "imgCheck", imgCheck);

            var stackCheck = new StackLayout { VerticalOptions = LayoutOptions.Center };
            stackCheck.Children.Add(imgCheck);
            grid.Children.Add(stackCheck);

            // Employee number
            var stackEmpNo = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackEmpNo, 0);
            Grid.SetColumn(stackEmpNo, 1);

            var lblEmpNoCaption = new Label { Text = "EmpNo : " };
            lblEmpNoCaption.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
            stackEmpNo.Children.Add(lblEmpNoCaption);

            var lblEmpNo = new Label();
            lblEmpNo.SetBinding(Label.TextProperty, "EmpNo");
            lblEmpNo.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
            RegisterCellName(nameScope, "lblEmpNo", lblEmpNo);
            stackEmpNo.Children.Add(lblEmpNo);
            grid.Children.Add(stackEmpNo);

            // Employee name
            var stackEmpName = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackEmpName, 1);
            Grid.SetColumn(stackEmpName, 1);

            var lblEmpName = new Label();
            lblEmpName.SetBinding(Label.TextProperty, "EmpName");
            lblEmpName.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
            stackEmpName.Children.Add(lblEmpName);
            grid.Children.Add(stackEmpName);

            // Status badge
            var stackStatus = new StackLayout { HorizontalOptions = LayoutOptions.End };
            Grid.SetRow(stackStatus, 1);
            Grid.SetColumn(stackStatus, 2);

            var frameStatus = new Frame();
            // The badge colour is derived from the status text through the "cnvInvert" converter,
            // so a new status value needs a matching entry there.
            frameStatus.SetBinding(VisualElement.BackgroundColorProperty, "StatusText", converter: (IValueConverter)FindStaticResource("cnvInvert"));
            frameStatus.SetDynamicResource(VisualElement.StyleProperty, "frameListStatus");

            var lblStatus = new Label();
            lblStatus.SetBinding(Label.TextProperty, "StatusText");
            lblStatus.SetDynamicResource(VisualElement.StyleProperty, "labelListStatus");
            frameStatus.Content = lblStatus;

            stackStatus.Children.Add(frameStatus);
            grid.Children.Add(stackStatus);

            // Allowance code and hidden record data
            var stackAllowCode = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackAllowCode, 2);
            Grid.SetColumn(stackAllowCode, 1);

            var lblAllowCode = new Label();
            lblAllowCode.SetBinding(Label.TextProperty, "AllowCode");
            lblAllowCode.SetDynamicResource(VisualElement.StyleProperty, "labelListMain");
            stackAllowCode.Children.Add(lblAllowCode);

            // Action, RecordId and EStatus are hidden labels registered by name so the row's
            // record data can be read from the cell's controls.
            var lblAction = new Label { IsVisible = false };
            lblAction.SetBinding(Label.TextProperty, "Action");
            RegisterCellName(nameScope, "lblAction", lblAction);
            stackAllowCode.Children.Add(lblAction);

            var lblRecordId = new Label { IsVisible = false };
            lblRecordId.SetBinding(Label.TextProperty, "RecordId");
            RegisterCellName(nameScope, "lblRecordId", lblRecordId);
            stackAllowCode.Children.Add(lblRecordId);

            var lblEStatus = new Label { IsVisible = false };
            lblEStatus.SetBinding(Label.TextProperty, "EStatus");
            RegisterCellName(nameScope, "lblEStatus", lblEStatus);
            stackAllowCode.Children.Add(lblEStatus);
            grid.Children.Add(stackAllowCode);

            // Total amount
            var stackTotalAmount = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackTotalAmount, 3);
            Grid.SetColumn(stackTotalAmount, 1);

            var lblTotalAmountCaption = new Label { Text = "Total Amount: " };
            lblTotalAmountCaption.SetDynamicResource(VisualElement.StyleProperty, "labelListSub");
            stackTotalAmount.Children.Add(lblTotalAmountCaption);

            var lblTotalAmount = new Label();
            lblTotalAmount.SetBinding(Label.TextProperty, "TotalAmount");
            lblTotalAmount.SetDynamicResource(VisualElement.StyleProperty, "labelListSub");
            stackTotalAmount.Children.Add(lblTotalAmount);
            grid.Children.Add(stackTotalAmount);

            // Separator
            var stackSeparator = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            Grid.SetRow(stackSeparator, 4);
            // The separator spans all three columns so that the line runs under the check box
            // column as well.
            Grid.SetColumn(stackSeparator, 0);
            Grid.SetColumnSpan(stackSeparator, 3);

            var boxSeparator = new BoxView();
            boxSeparator.SetDynamicResource(VisualElement.StyleProperty, "boxListSeperator");
            stackSeparator.Children.Add(boxSeparator);
            grid.Children.Add(stackSeparator);

            stackCell.Children.Add(grid);
            viewCell.View = stackCell;

            return viewCell;
        }

        /// <summary>
        /// Registers the control in the cell's name scope. StyleId is filled only when empty, so a
        /// value that was set earlier is kept.
        /// </summary>
        private static void RegisterCellName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Looks first in the page's resources and then in the application's. It returns null when
        /// neither holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Cells are reused as the list scrolls, so each new row pushes its own check box image and
        /// visibility onto the named button. Only keys that the row actually has are applied, and a
        /// missing key leaves whatever the previous row set.
        /// </summary>
        public void lvFestivalLoan_OnBindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                var viewCell = (ViewCell)sender;

                if (viewCell.View != null)
                {
                    // A binding context that is not an Expando makes item null. The ContainsKey
                    // call then throws, and the error is shown in an alert instead of ending the
                    // app.
                    dynamic item = viewCell.BindingContext as Expando;

                    if ((item as IDictionary<string, dynamic>).ContainsKey("CheckBoxImageSource"))
                    {
                        ImageSource srcCheckBoxImageSource = item.CheckBoxImageSource;

                        viewCell.View.FindByName<Button>("imgCheck").Image = srcCheckBoxImageSource;
                    }

                    if ((item as IDictionary<string, dynamic>).ContainsKey("CheckBoxVisible"))
                    {
                        var srcCheckBoxVisible = item.CheckBoxVisible;

                        // The value comes through dynamic, so a stored value that is not a bool
                        // fails when it is assigned and ends in the alert below.
                        viewCell.View.FindByName<Button>("imgCheck").IsVisible = srcCheckBoxVisible;
                    }
                }
            }
            catch (Exception err)
            {
                DisplayAlert(null, err.Message, "OK");
            }
        }

        /// <summary>
        /// Toggles the row's status between PENDING and COMPLETED and swaps the check box image to
        /// match. Only rows whose data holds "LbEmpNo" are touched. Any other status leaves the
        /// image and status as they are, but the record is still written back.
        /// </summary>
        public void imgCheck_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imgCheck = sender as Button;

                if (imgCheck != null)
                {
                    var item = imgCheck.BindingContext as Expando;

                    if ((item as IDictionary<string, dynamic>).ContainsKey("LbEmpNo"))
                    {
                        // The row keeps its record as JSON in ExtensionData, so every click parses
                        // it, changes Status and writes it back. The JSON text is the copy that
                        // holds the selection, not a field on the row.
                        var leaveVerificationEntity = JsonConvert.DeserializeObject<LeaveVerificationManualEntity>(item.ExtensionData);
                        if (leaveVerificationEntity.Status == Shared.Enum.LeaveVerificationStatus.PENDING)
                        {
                            // The image is set on the button directly rather than through
                            // CheckBoxImageSource, so the bound property keeps its old value. A
                            // recycled cell can then show the image that property still holds.
                            imgCheck.Image = ImageSource.FromResource(@"Lorrerex.Solution.Mobile.Hris.Resources.fill_check_box.png");

                            leaveVerificationEntity.Status = Shared.Enum.LeaveVerificationStatus.COMPLETED;
                        }
                        else if (leaveVerificationEntity.Status == Shared.Enum.LeaveVerificationStatus.COMPLETED)
                        {
                            imgCheck.Image = ImageSource.FromResource(@"Lorrerex.Solution.Mobile.Hris.Resources.rectangle_check_box.png");

                            leaveVerificationEntity.Status = Shared.Enum.LeaveVerificationStatus.PENDING;
                        }

                        // Writing back through the dynamic row replaces the stored JSON, so the
                        // next click and any later read of ExtensionData see the new status.
                        item.ExtensionData = JsonConvert.SerializeObject(leaveVerificationEntity);
                    }
                }

            }
            catch (Exception err)
            {
                DisplayAlert(null, err.Message, "OK");
            }
        }
    }
}
