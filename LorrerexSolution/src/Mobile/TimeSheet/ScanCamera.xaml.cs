/*
 * Shows the time and job details of a pending scan, lets the user take one photo with the device
 * camera, and submits both. ScanRequest comes in through the constructor and fills the labels the
 * first time the page appears. TakePhoto_Clicked checks camera support and permissions, then keeps
 * the captured MediaFile and its trimmed file name. btnSubmit_Clicked uploads that photo through
 * ScanImage as multipart data, puts the returned image id on the request, and sends it with Scan
 * before opening ViewJournal2.
 */
using Plugin.Media;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Lorrerex.Solution.Mobile.App.Helpers;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Lorrerex.Misc;
using Lorrerex.Solution.TimeSheet.Api.Items;
using System.IO;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Media.Abstractions;
using Lorrerex.Solution.Shared.Items;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanCamera : TimeSheetContentPage
    {
        /// <summary>
        /// Set only after a photo is captured; Submit refuses to upload until it is true.
        /// </summary>
        public bool PhotoTaken { get; set; }
        private ScanRequest _request = new ScanRequest();
        private string _path;
        /// <summary>
        /// Replaced on every ScanImage call, so this initial instance is never sent.
        /// </summary>
        private MultipartFormDataContent _content = new MultipartFormDataContent();
        private MediaFile _mediaFile;

        /// <summary>
        /// All setup runs in Init, which must finish before OnAppearing reads the request.
        /// </summary>
        public ScanCamera(ScanRequest request)
        {
            Init(request);
        }

        private void Init(ScanRequest request)
        {
            InitializeComponent();
            _request = request;
            // Makes the first OnAppearing fill the labels; appearing again later, for example
            // after the camera closes, leaves them as they are.
            this.OnFirstLoad = true;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            this.IsLoading = true;

            if (this.OnFirstLoad)
            {
                // Runs once per page instance, because OnFirstLoad is cleared right after.
                InitControls();

                OnFirstLoad = false;
            }

            this.IsLoading = false;
        }

        private async void TakePhoto_Clicked(object sender, EventArgs e)  
        {
            // SkipAuth is "1" while the camera is open and cleared on every way out.
            AppSetting.SkipAuth = "1";

            await CrossMedia.Current.Initialize();

            // Permissions are only checked here, not requested, so a user who has not granted them
            // just sees the alert.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported)
            {
                await this.DisplayAlert("Alert", "Device unsupported.", "OK");
                AppSetting.SkipAuth = "";
                return;
            }

            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (status != PermissionStatus.Granted)
            {

                await this.DisplayAlert("Alert", $"{"Camera service"} permission(s) are required.", "OK");
                AppSetting.SkipAuth = "";
                return;
            }

            status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (status != PermissionStatus.Granted)
            {
                await this.DisplayAlert("Alert", $"{"Storage service"} permission(s) are required.", "OK");
                AppSetting.SkipAuth = "";
                return;
            }

            // CompressionQuality is on a 0 to 100 scale; the photo is also saved to the device
            // album.
            var cameraOptions = new StoreCameraMediaOptions() { SaveToAlbum = true, PhotoSize = PhotoSize.Medium, CompressionQuality = 70, CustomPhotoSize = 50 };

            var mediaFile = await CrossMedia.Current.TakePhotoAsync(cameraOptions);
            // A null result means the user closed the camera without taking a photo, so the
            // previous photo, if any, is kept.
            if (mediaFile == null)
            {
                AppSetting.SkipAuth = "";
                return;
            }

            // Keeps the path from the first "IMG" onward, so ".../Pictures/IMG_1.jpg" becomes
            // "IMG_1.jpg", the file name sent in ScanImageItem.
            var i = mediaFile.Path.IndexOf("IMG");
            _path = mediaFile.Path.Substring(i);

            // The lambda opens a new stream from the file each time the preview loads it.
            imgEmp.Source = ImageSource.FromStream(() => mediaFile.GetStream());

            // Only the latest photo is kept, so retaking it uploads just the last captured image;
            // ScanImage builds the upload from it.
            _mediaFile = mediaFile;

            PhotoTaken = true;

            AppSetting.SkipAuth = "";
        }


        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
               this.IsLoading = true;

                if (!PhotoTaken)
                {
                    await this.DisplayAlert("Alert", $"Please capture { "Photo"}.", "OK");
                    this.IsLoading = false; 
                    return;
               }

                // LinkId is fixed at 1, and FileName is the trimmed name saved when the photo was
                // taken.
                var itm = new ScanImageItem
                {
                    LinkId = 1,
                    FileName = _path,

                };

                // The image must upload first, because the record that follows points to it
                // through its id.
                var resImg = await ScanImage(itm);
                var resultImg = resImg.Result;
                if (!resultImg.Ok)
                {
                    await this.DisplayAlert("Alert", !string.IsNullOrEmpty(resultImg.Message) ? resultImg.Message : "Photo uploaded failed.", "OK");
                    this.IsLoading = false;

                    return;
                }

                // submit record
                _request.ScanItem.ImageId = resImg.Id?.ToString();
                var res = await Scan(_request);
                var result = res.Result;
                if (!result.Ok)
                {
                    await this.DisplayAlert("Alert", !string.IsNullOrEmpty(result.Message) ? result.Message : "Record saved failed.", "OK");
                    this.IsLoading = false;

                    return;
                }

                await this.DisplayAlert("Success", $"Record submitted.", "OK");
                // The success alert is awaited, so navigation happens only after the user
                // dismisses it.
                await this.Navigation.PushAsync(new ViewJournal2(true));

                // These reset after navigation. Any earlier return or exception leaves
                // PhotoTaken set, so Submit can be tapped again; ScanImage rebuilds _content each time.
                this.PhotoTaken = false;
                this.IsLoading = false;
            }
            catch (Exception ex)
            {
                // Covers failures in the upload, the record submit and navigation, and clears the
                // loading state so the user can retry.
                this.IsLoading = false;
                await this.DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        private void InitControls()
        {
            // Time is shown in 24-hour form, for example 14:05:09.
            lblTiming.Text = _request.ScanItem.Time.ToDateTime().ToString("HH:mm:ss");
            // Each optional row is hidden when its value is null or empty, so only fields that are
            // filled are shown.
            stackJobNo.IsVisible = !string.IsNullOrEmpty(_request.ScanItem.JobNo);
            stackSubCategory.IsVisible = !string.IsNullOrEmpty(_request.ScanItem.SubCategory);
            stackActivityNo.IsVisible = !string.IsNullOrEmpty(_request.ScanItem.ActivityNo);
            stackTaskNo.IsVisible = !string.IsNullOrEmpty(_request.ScanItem.TaskNo);
            lblInOut.Text = _request.ScanItem.InOut;
            lblActivityNo.Text = _request.ScanItem.ActivityNo;
            lblJobNo.Text = _request.ScanItem.JobNo;
            lblSubCategory.Text = _request.ScanItem.SubCategory;
            lblTaskNo.Text = _request.ScanItem.TaskNo;
        }


        private async Task<ScanImageResponse> ScanImage(ScanImageItem itm)
        {
            var req = new ScanImageRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                ScanDetailsItem = itm
            };

            // The request with the auth token and sign-in data travels as a JSON part of the
            // multipart body.
            var res = JsonConvert.SerializeObject(req);
            StringContent content = new StringContent(res, Encoding.UTF8, "application/json");
            // Each call builds a fresh _content with one "file" part and one "credential" part.
            _content = new MultipartFormDataContent();
            // The part name and file name are wrapped in literal quotes, and the file name here is
            // the full device path, not the trimmed _path.
            _content.Add(new StreamContent(_mediaFile.GetStream()), "\"file\"", "\"" + _mediaFile.Path + "\"");
            _content.Add(content, "credential");

            var response = await this.BaseService.UploadFoto("Journal", "InsertImage", _content);
            // The reply is parsed into a JSON token first, and then converted into
            // ScanImageResponse.
            dynamic model = JsonConvert.DeserializeObject(response);
            return model.ToObject<ScanImageResponse>();
        }
    }
}
