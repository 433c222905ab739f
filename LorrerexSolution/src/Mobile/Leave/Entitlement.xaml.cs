/*
 * Loads entitlement data the first time the page appears and binds it to the lvEntitlement list.
 * Later appearances keep what was bound, and a fetch error is shown as an alert.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Lorrerex.Solution.Leave.Api.Response;

namespace Lorrerex.Solution.Mobile.Leave
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Entitlement : BaseContentPage
    {
		public Entitlement()
		{
            InitializeComponent();
            // Tells OnAppearing that the fetch has not run yet.
            OnFirstLoad = true;
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            IsLoading = true;

            if (OnFirstLoad) {
                await BindEntitement();
                // BindEntitement catches its own errors, so this flag is cleared even after a
                // failed fetch, and that fetch is not retried.
                OnFirstLoad = false;
            }

            IsLoading = false;
        }

        public async System.Threading.Tasks.Task BindEntitement() {
            try
            {
                EntitlementResponse response = await GetEntitlement();
                lvEntitlement.ItemsSource = response.Entitlement;
            }
            catch (Exception ex) {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }
    }
}
