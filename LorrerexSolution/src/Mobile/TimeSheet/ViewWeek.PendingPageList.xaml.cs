/*
 * Opens a pending list page for the employee and period range shown on this week view when the
 * pending button is clicked.
 */
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.Converter;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.App.Model;
using Lorrerex.Solution.Mobile.App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewWeek : TimeSheetContentPage, INotifyPropertyChanged
    {
        public ViewWeek()
        {
            // Builds the XAML-defined controls; the labels and period controls that the click
            // handler reads exist only after this call.
            InitializeComponent();            
        }
        
        private void btnPending_Clicked(object sender, EventArgs e)
        {
            // Values are read when the button is clicked, so the new page gets whatever the
            // controls show at that moment.
            PendingPageList pendingPage = new PendingPageList(lblEmpNo.Text,lblEmpName.Text,pFromPeriod.totalDate,pToPeriod.totalDate);
            // PushAsync is not awaited, so the handler returns before navigation completes.
            Navigation.PushAsync(pendingPage);
        }
    }
}
