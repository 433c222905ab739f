/*
 * Shows overtime requests in view mode: each list cell hides itself when its requested hours read
 * zero, and appearing fills employee details before binding the data.
 */
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewOtReq : OtReqContentPage, INotifyPropertyChanged
    {
        public ViewOtReq()
        {
            InitializeComponent();

            SetBackArrow();
            this.Title = StaticConfig.TEXT_OT_REQUEST+ " " + "(View)";
        }

        public void lvOtReq_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                // The item comes from the slCheck layout's binding context; a REQ_HRS of "00:00"
                // hides the cell's view, while "01:30" keeps it shown.
                OtReqApproveData current = ((sender as ViewCell).NameScope.FindByName("slCheck") as StackLayout).BindingContext as OtReqApproveData;
                (sender as ViewCell).View.IsVisible = !(current.REQ_HRS.Split(':')[0] == "00" && current.REQ_HRS.Split(':')[1] == "00");
            }
            catch (Exception ex)
            {
                // A failure here is logged, and the cell keeps its current visibility.
                Log.Error(ex.Message);
            }
        }

        void imgCheck_Clicked(object sender, EventArgs e)
        {
        }

    public new event PropertyChangedEventHandler PropertyChanged;

    void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

        protected override async void OnAppearing()
        {
            if (EmpNo != "")
            {
                btnEmp.Text = EmpNo;
                lblEmpName.Text = await new GetEmp().EmpName(EmpNo);
            }
            // Runs only after the employee name has been awaited.
            await BindData();
        }
        public async Task BindEmp()
        {
            // This reads the number from lblEmpNo and sets the name through a callback.
            await new GetEmp().EmpName(lblEmpNo.Text, (data) =>
            {
                lblEmpName.Text = data;
            });
        }
    }
}
