/*
 * Loads the signed-in employee's entitlements into the lvEntitlement list the first time the page
 * appears, from the "Claim" service's "GetEntitlement" call. OnAppearing sets IsLoading around the
 * load and clears OnFirstLoad afterwards, so later appearances keep the existing list. Any error
 * while loading shows up as an alert.
 */
using NCalc;
using System;
using System.Threading.Tasks;
using Lorrerex.Solution.Claim.Api.Request;
using Lorrerex.Solution.Mobile.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Claim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Entitlement : BaseContentPage
    {
        public Entitlement()
        {
            InitializeComponent();
            this.OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            this.IsLoading = true;
            if (this.OnFirstLoad)
            {
                await BindEntitement();
                // BindEntitement catches its own exceptions, so the flag is cleared even after a
                // failed load and no retry happens on later appearances.
                this.OnFirstLoad = false;
            }
            this.IsLoading = false;
        }

        public async Task BindEntitement()
        {
            try
            {
                var response = await GetEntitlement();
                lvEntitlement.ItemsSource = response.Entitlement;
            }
            catch (Exception exc)
            {
                await DisplayAlert("Alert", exc.Message, "OK");
            }
        }

        public async Task<Lorrerex.Solution.Claim.Api.Response.EntitlementResponse> GetEntitlement()
        {

            // The request is built entirely from BaseApp's sign-in state.
            var request = new EntitlementRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = BaseApp.SignIn.EmpNo
            };

            var json = await this.BaseService.GetContent("Claim", "GetEntitlement", request);

            // The JSON is parsed untyped first, then converted to the typed response with
            // Newtonsoft's ToObject.
            dynamic dynamicJson = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
            var response = dynamicJson.ToObject<Lorrerex.Solution.Claim.Api.Response.EntitlementResponse>();
            return response;
        }
    }
}
