/*
 * Shows a grid of modules loaded from the service and reacts when the user picks one. The
 * constructor hooks the tap handler and starts an asynchronous load that fills the grid when the
 * response arrives. A tap writes the chosen module into the shared sign-in state and then
 * broadcasts its key through MessagingCenter, so other pages can switch to that module.
 */
using System;
using System.Collections.Generic;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.Controls;
using Lorrerex.Solution.Mobile.PaySlip;
using Lorrerex.Solution.Mobile.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Lorrerex.Solution.Mobile.TimeSheet;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Modules : BaseContentPage
    {
        public FlowListView ModuleFlowList
        {
            get { return flvModule; }
            set { flvModule = value; }
        }

        public string ModuleListHeight { get; set; }

        public Modules()
        {
            InitializeComponent();

            flvModule.FlowItemTapped += OnModuleItemTapped;

            // This is not awaited, so the constructor returns before the grid has items; load
            // errors are shown in an alert.
            BindModule();
        }

        protected void OnModuleItemTapped(System.Object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as ModuleResponse;

            if (item != null)
            {
                IsLoading = true;

                // The shared session is updated before the message is sent, so subscribers read
                // the new module, the "emp" role and an empty flow type.
                BaseApp.SignIn.Current.Role = "emp";

                BaseApp.SignIn.Current.Module = item.Key;
                BaseApp.SignIn.Current.FlowType = "";

                // Subscribers must listen with sender type Menu and the message
                // "ModuleItemTapped"; the payload is the module key.
                MessagingCenter.Send<Menu, string>(new Menu(), "ModuleItemTapped", item.Key);


                IsLoading = false;

            }
        }

        protected void OnItemSelected(System.Object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ModuleResponse;

            if (item != null)
            {
                // This sets the module from Module, while the tap handler uses Key.
                BaseApp.SignIn.Current.Module = item.Module;
                BaseApp.SignIn.Current.Role = "emp";
            }
        }

        public async void BindModule()
        {
            try
            {
                List<ModuleResponse> module = await GetModule();

                flvModule.FlowItemsSource = module;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async System.Threading.Tasks.Task<List<ModuleResponse>> GetModule()
        {
            // The request carries the auth token and the current sign-in state to the
            // "Module/GetModule" endpoint.
            var respose = await BaseService.GetContent("Module", "GetModule", new BaseRequest
            {

                AuthToken = BaseApp.AuthToken.ToString(),
                Current = BaseApp.SignIn.Current

            });

            // The raw JSON is parsed into a dynamic token and then converted to the typed list.
            dynamic result = JsonConvert.DeserializeObject(respose);

            List<ModuleResponse> module = result.ToObject<List<ModuleResponse>>();

            return module;
        }

    }

}
