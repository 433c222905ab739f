/*
 * Handles a click on a timesheet row's check button by opening a check popup for that row's entry.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Status = Lorrerex.Solution.Mobile.App.TimeSheet.Const.TimeSheetData.StatusEnum;
namespace Lorrerex.Solution.Mobile.TimeSheet
{


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : TimeSheetContentPage, INotifyPropertyChanged
    {

        #region event

        async void imgCheck_Clicked(object sender, EventArgs e)
        {
            // The entry is read from the binding context of the StackLayout that holds the button;
            // any other binding context yields null.
            var model = ((sender as Button)?.Parent as StackLayout).BindingContext as Model.TimeSheetData;
            if (model == null)
            {
                return;
            }

            // The popup receives the same entry object.
            var popup = new DTRCheck { Model = model };
            App.HideLoading();

            // Shows the popup 250 ms after hiding the loading indicator.
            await Task.Delay(250);
            App.ShowPopup(popup);
        }

        #endregion
    }
}
