/*
 * Replaces the back action on the week view: instead of leaving this page, a new Tab page is
 * pushed onto the navigation stack.
 */
using System.IO.IsolatedStorage;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.Shared.API.Response;

using System.ComponentModel;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewWeek : TimeSheetContentPage, INotifyPropertyChanged
    {
        protected override bool OnBackButtonPressed()
        {
            // The push is not awaited, so this method returns before navigation finishes.
            this.Navigation.PushAsync(new Tab());
            // Returning true marks the press as handled, so the default back navigation does not
            // also run.
            return true;
        }
    }
}
