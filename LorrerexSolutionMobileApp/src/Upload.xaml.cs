/*
 * Lets the user capture a photo or pick a file, then uploads it to the server together with a JSON
 * credential part. Either the take or pick handler must run first: it stores the multipart content
 * and a factory that rebuilds it. The confirm handler refuses to upload until that content exists,
 * then calls DoUpload. A non-empty File in the response raises UploadSucceeded and closes the
 * page. AppSetting.SkipAuth is set to "1" while the camera or picker is open and reset to ""
 * afterwards.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Upload : BaseContentPage
    {
        /// <summary>
        /// Non-null once a file has been chosen; btnConfirm_Clicked uses this as its "file
        /// selected" test.
        /// </summary>
        MultipartFormDataContent DataContent;
        /// <summary>
        /// Closes over the chosen file, and each call opens a new stream via GetStream, so DoUpload
        /// can rebuild the content after disposing the old one.
        /// </summary>
        Func<MultipartFormDataContent> newDataContent;
        /// <summary>
        /// Holds the picked file's FileName, or null for camera photos, and is sent as the
        /// request's FileName.
        /// </summary>
        string uploadContentExtension;
        public string Prefix;
        public string EmpNo;
        public string Code;

        /// <summary>
        /// Subscribers receive the server-returned file string as the sender argument, not this
        /// page.
        /// </summary>
        public event EventHandler UploadSucceeded;

        public Upload(string prefix, string empNo, string code)
        {
            InitializeComponent();
            Prefix = prefix;
            EmpNo = empNo;
            Code = code;
        }

        void OnUploadSucceeded(string file)
        {
            UploadSucceeded?.Invoke(file, EventArgs.Empty);
        }

        async void btnTakePhoto_Clicked(object sender, EventArgs e)
        {
            try
            {
                // SkipAuth is held at "1" while the camera is open and cleared when the handler
                // finishes.
                AppSetting.SkipAuth = "1";
                await CrossMedia.Current.Initialize();
                // Both capabilities are required; if either is missing, the handler alerts and
                // returns with no selection made.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Alert", "Device unsupported.", "OK");
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    SaveToAlbum = true,
                    PhotoSize = PhotoSize.Medium,
                    CompressionQuality = 70,
                    CustomPhotoSize = 50
                });
                // A cancelled capture returns null and leaves any earlier selection in place; the
                // finally block still clears SkipAuth.
                if (file == null)
                    return;
                // The factory reopens the file's stream each time the image source loads it.
                imgPhoto.Source = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });

                // The part name and file path are wrapped in literal quotes.
                newDataContent = () => new MultipartFormDataContent
                {
                    { new StreamContent(file.GetStream()), "\"file\"", "\"" + file.Path + "\"" }
                };
                DataContent = newDataContent();
                uploadContentExtension = null;
                AppSetting.SkipAuth = "";
            }

            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            finally
            {
                AppSetting.SkipAuth = "";
            }
        }

        async void btnPickPhoto_Clicked(object sender, EventArgs e)
        {
            AppSetting.SkipAuth = "1";
            try
            {
                // Null when the user cancels, and any previous selection is kept.
                var file = await CrossFilePicker.Current.PickFile();
                if (file == null)
                    return;

                newDataContent = () => new MultipartFormDataContent
                {
                    { new StreamContent(file.GetStream()), "\"file\"", "\"" + file.FilePath + "\"" }
                };
                DataContent = newDataContent();
                uploadContentExtension = file.FileName;
                // Picked files get no preview, so this alert is the only sign that a file was
                // selected.
                await DisplayAlert("Alert", "File has been selected. Click Confirm to upload the file to the server.", "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message.ToString(), "OK");
            }
            finally
            {
                AppSetting.SkipAuth = "";
            }
        }

        async void btnConfirm_Clicked(object sender, EventArgs e)
        {
            // Reset on the early-return path and after the try/catch, so an exception does not
            // leave the page loading.
            IsLoading = true;

            try
            {
                if (DataContent == null)
                {
                    await DisplayAlert("Alert", "No file found.", "OK");
                    IsLoading = false;
                    return;
                }

                var response = await DoUpload();

                // Success is judged only by a non-empty File; otherwise the server's Message is
                // shown and the page stays open.
                if (!String.IsNullOrEmpty(response.File))
                {
                    OnUploadSucceeded(response.File);

                    await DisplayAlert("Success", "Attachment has been uploaded.", "OK");
                    await Navigation.PopAsync();
                }
                else
                    await DisplayAlert("Alert", response.Message, "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }

            IsLoading = false;
        }

        /// <summary>
        /// Callers must have set DataContent and newDataContent first, because both are
        /// dereferenced without a null check.
        /// </summary>
        public async Task<UploadResponse> DoUpload()
        {
            var request = new UploadRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Prefix = Prefix,
                EmpNo = EmpNo,
                Code = Code,
                FileName = uploadContentExtension
            };
            StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
            // The held content is disposed and rebuilt so each upload sends freshly opened streams
            // plus exactly one credential part.
            DataContent.Dispose();
            DataContent = newDataContent();
            DataContent.Add(content, "credential");
            // The response is parsed as untyped JSON, then converted to UploadResponse through a
            // dynamic ToObject call.
            var result = JsonConvert.DeserializeObject(await BaseService.UploadFoto("Upload", "UploadFile", DataContent));
            return (result as dynamic).ToObject<UploadResponse>();
        }
    }
}
