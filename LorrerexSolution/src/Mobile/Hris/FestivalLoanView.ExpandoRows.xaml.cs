/*
 * Shows a list of rows backed by Expando objects and lets the user toggle each row's verification
 * status. Both constructors install a cell template from CreateFestivalLoanCell, and the second
 * also binds the given rows. When a cell's binding context changes, the row's optional
 * CheckBoxImageSource and CheckBoxVisible values are copied onto the cell's imgCheck button.
 * Tapping that button reads the row's ExtensionData JSON, flips the status between PENDING and
 * COMPLETED with a matching image, and writes the JSON back. Either handler shows any exception in
 * an alert instead of letting it propagate.
 */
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
            // The template is set before any ItemsSource, so each row is built by
            // CreateFestivalLoanCell.
            lvLeaveHistory.ItemTemplate = new DataTemplate(CreateFestivalLoanCell);
        }

        public FestivalLoanView(IEnumerable<dynamic> data)
        {
            InitializeComponent();
            lvLeaveHistory.ItemTemplate = new DataTemplate(CreateFestivalLoanCell);

            lvLeaveHistory.ItemsSource = data;
        }

        public void lvFestivalLoan_OnBindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                var viewCell = (ViewCell)sender;

                // Cells whose view does not exist yet are skipped, because imgCheck is looked up
                // inside that view.
                if (viewCell.View != null)
                {
                    // If the context is not an Expando, item is null and the key check below
                    // throws, which the catch turns into an alert.
                    dynamic item = viewCell.BindingContext as Expando;

                    if ((item as IDictionary<string, dynamic>).ContainsKey("CheckBoxImageSource"))
                    {
                        ImageSource srcCheckBoxImageSource = item.CheckBoxImageSource;

                        viewCell.View.FindByName<Button>("imgCheck").Image = srcCheckBoxImageSource;
                    }

                    // Each key is optional, and a missing one leaves that button property as it
                    // was.
                    if ((item as IDictionary<string, dynamic>).ContainsKey("CheckBoxVisible"))
                    {
                        var srcCheckBoxVisible = item.CheckBoxVisible;

                        viewCell.View.FindByName<Button>("imgCheck").IsVisible = srcCheckBoxVisible;
                    }
                }
            }
            catch (Exception err)
            {
                DisplayAlert(null, err.Message, "OK");
            }
        }

        public void imgCheck_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imgCheck = sender as Button;

                if (imgCheck != null)
                {
                    dynamic item = imgCheck.BindingContext as Expando;

                    // Rows without LbEmpNo are left untouched.
                    if ((item as IDictionary<string, dynamic>).ContainsKey("LbEmpNo"))
                    {
                        var leaveVerificationEntity = JsonConvert.DeserializeObject<LeaveVerificationManualEntity>(item.ExtensionData);
                        // Any other status keeps the current image and status, but it is still
                        // serialized back below.
                        if (leaveVerificationEntity.Status == Shared.Enum.LeaveVerificationStatus.PENDING)
                        {
                            imgCheck.Image = ImageSource.FromResource(@"Lorrerex.Solution.Mobile.Hris.Resources.fill_check_box.png");

                            leaveVerificationEntity.Status = Shared.Enum.LeaveVerificationStatus.COMPLETED;
                        }
                        else if (leaveVerificationEntity.Status == Shared.Enum.LeaveVerificationStatus.COMPLETED)
                        {
                            imgCheck.Image = ImageSource.FromResource(@"Lorrerex.Solution.Mobile.Hris.Resources.rectangle_check_box.png");

                            leaveVerificationEntity.Status = Shared.Enum.LeaveVerificationStatus.PENDING;
                        }

                        // Writing the JSON back lets the next tap see the new status.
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
