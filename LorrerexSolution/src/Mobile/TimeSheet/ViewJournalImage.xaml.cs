/*
 * Shows one journal image: the constructor stores the id, the first OnAppearing calls BindImage,
 * which fetches the image record through the Journal/GetImage service, builds a URL from the
 * server setting and the first file name, and sets it as the image source.
 */
using System;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewJournalImage : TimeSheetContentPage
    {
        private int? _id;

        public ViewJournalImage(string id)
        {
            InitializeComponent();
            _id = id.ToInt();
            // Cleared after the first load, so returning to the page does not fetch again.
            OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            IsLoading = true;
            if (OnFirstLoad)
            {
                await BindImage();
                OnFirstLoad = false;
            }
            // Reset even when no load ran.
            IsLoading = false;
        }

        public async Task BindImage()
        {
            try
            {
                Solution.TimeSheet.Api.Params.JournalImageParam prm = new Solution.TimeSheet.Api.Params.JournalImageParam();

                prm.Query.Id = _id;

                var journalDetails = await Get(prm);

                // remove the trailing "api" from the URL
                string server = Mobile.App.Helpers.AppSetting.ServerUrl.ToLower().Substring(0, Mobile.App.Helpers.AppSetting.ServerUrl.ToLower().Length - 3);

                // Only the first image is shown; an empty Images list throws, and the catch leaves
                // the image unchanged.
                string photoSource = server + "/" + journalDetails.Images[0].FileName;

                imgPhoto.Source = (ImageSource)photoSource;
            }
            catch (Exception)
            { }
        }

        private async Task<Solution.TimeSheet.Api.Response.JournalImageResponse> Get(Solution.TimeSheet.Api.Params.JournalImageParam prm)
        {
            var request = new Solution.TimeSheet.Api.Request.JournalImageRequest();

            request.AuthToken = BaseApp.AuthToken;

            request.Current = BaseApp.SignIn.Current;

            request.JournalImageParam = prm;

            string json = await BaseService.GetContent("Journal", "GetImage", request);

            // Parsed to a dynamic JSON object, then converted to the typed response.
            dynamic response = ((dynamic)Newtonsoft.Json.JsonConvert.DeserializeObject(json)).ToObject<Solution.TimeSheet.Api.Response.JournalImageResponse>();

            return response;
        }
    }
}
