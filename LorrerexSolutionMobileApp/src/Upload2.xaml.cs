/*
 * A Xamarin.Forms page that lets the user choose a document or take a photo, previews image files,
 * and uploads the choice to the server's Upload endpoint. On success it raises UploadSucceeded
 * with the stored file name and leaves the page. The pick and camera handlers each store a factory
 * in newDataContent that wraps the chosen file's stream in a multipart body. DoUpload rebuilds the
 * body from that factory, adds the request JSON and posts it, so a pick or photo has to come
 * before Confirm. AppSetting.SkipAuth is set to "1" around pickers, the camera and permission
 * prompts, and is reset to an empty string afterwards.
 */
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.FilePicker.Abstractions;
using Plugin.FilePicker;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Upload2 : BaseContentPage
    {
        /// <summary>
        /// Prefix, EmpNo and Code come from the constructor and are copied unchanged into every
        /// UploadRequest.
        /// </summary>
        public string Prefix;
        public string EmpNo;
        public string Code;
        /// <summary>
        /// FileType is the extension of the picked file and is set only in the pick handler, so
        /// taking a photo keeps whatever an earlier pick left here.
        /// </summary>
        public string FileType;
        /// <summary>
        /// ActionMode is "PickPhoto" or "TakePhoto" and is sent to the server as PhotoMode.
        /// </summary>
        public string ActionMode;

        /// <summary>
        /// Subscribers receive the uploaded file name as the sender argument, not this page, so
        /// they must cast sender to string.
        /// </summary>
        public event EventHandler UploadSucceeded;

        /// <summary>
        /// The multipart body the upload sends; newDataContent builds a fresh one holding the
        /// latest picked file or photo.
        /// </summary>
        MultipartFormDataContent DataContent = new MultipartFormDataContent();
        /// <summary>
        /// The factory captures the picked or photographed file and calls its GetStream on every
        /// invocation, which lets DoUpload build a new body for each attempt.
        /// </summary>
        Func<MultipartFormDataContent> newDataContent;

        public Upload2(string prefix, string empNo, string code)
        {
            InitializeComponent();
            Prefix = prefix;
            EmpNo = empNo;
            Code = code;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
           
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void OnUploadSucceeded(string file)
        {
            UploadSucceeded?.Invoke(file, EventArgs.Empty);
        }

        /// <summary>
        /// Gets the allowed types from the server, opens the platform file picker, checks storage
        /// permission, then stores the file for upload and previews it when it is an image.
        /// </summary>
        async void btnPickFile_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The flag is set before the server call and the picker, and the finally block
                // always clears it, including on early returns.
                AppSetting.SkipAuth = "1";
                var allowedTypes = await GetAllowedTypes();
                if (allowedTypes == null)
                {
                    await DisplayAlert("Alert", "Device unsupported.", "OK");
                    return;
                }

                // These MIME types are used only when the server returns an empty AllowedTypes
                // list.
                string[] fileType = {
                    "application/zip",
                    "image/jpeg",
                    "image/gif",
                    "image/png",
                    "application/vnd.ms-excel",
                    "application/msword",
                    "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                    "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                    "application/pdf"
                };

                // A non-empty server list replaces the defaults completely rather than adding to
                // them.
                if (allowedTypes.AllowedTypes.Count > 0)
                {
                    fileType = allowedTypes.AllowedTypes.ToArray();
                }

                // On iOS the picker expects UTIs rather than MIME types, so this list replaces
                // both the defaults and the server list.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    fileType = new string[] {
                        MobileCoreServices.UTType.UTF8PlainText, MobileCoreServices.UTType.PlainText, MobileCoreServices.UTType.RTF, MobileCoreServices.UTType.PNG,
                        MobileCoreServices.UTType.Text, MobileCoreServices.UTType.PDF, MobileCoreServices.UTType.Image, MobileCoreServices.UTType.UTF16PlainText, MobileCoreServices.UTType.FileURL,
                        "com.microsoft.word.doc", "org.openxmlformats.wordprocessingml.document", "com.microsoft.powerpoint.ppt", "org.openxmlformats.spreadsheetml.sheet", "org.openxmlformats.presentationml.presentation",
                        "com.microsoft.excel.xls"
                    };
                }

                var file = await CrossFilePicker.Current.PickFile(fileType);
                // A null file gets the same "Device unsupported." alert as a missing type list.
                if (file == null) {
                    await DisplayAlert("Alert", "Device unsupported.", "OK");
                    return;
                }

                // Storage permission is checked only after a file has been picked.
                var permission = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (permission != PermissionStatus.Granted)
                {
                    AppSetting.SkipAuth = "1";
                    await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                    permission = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                    AppSetting.SkipAuth = "";
                    if (permission != PermissionStatus.Granted)
                    {
                        AppSetting.SkipAuth = "";
                        // A refused permission returns without an alert, leaving the label,
                        // FileType and any earlier DataContent unchanged.
                        return;
                    }
                }

                lblFileName.Text = file.FileName;

                // The extension is the text after the last dot, so "scan.final.JPG" gives "JPG", a
                // name with no dot gives the whole name, and an empty name gives "".
                FileType = !string.IsNullOrEmpty(file.FileName) ? file.FileName.Split('.').Last().ToTrim() : "";

                newDataContent = () => new MultipartFormDataContent
                {
                    { new StreamContent(file.GetStream()), "\"file\"", "\"" + file.FilePath + "\"" }
                };
                DataContent = newDataContent();

                AppSetting.SkipAuth = "";

                // Compares case-insensitively, so "JPG" and "Png" also count as images.
                if ((FileType.ToLower().Trim() == "jpg" || FileType.ToLower().Trim() == "jpeg" || FileType.ToLower().Trim() == "png" || FileType.ToLower().Trim() == "heic"))
                {
                    ActionMode = "PickPhoto";
                    // FromStream calls the lambda whenever the image loads, asking the file for a
                    // stream each time.
                    imgPhoto.Source = ImageSource.FromStream(() => { return file.GetStream(); });
                    imgPhoto.IsVisible = true;
                }
                else
                {
                    // Other file types show no preview, and ActionMode keeps its previous value.
                    imgPhoto.IsVisible = false;
                }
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

        /// <summary>
        /// Sends the stored file and shows the server's message, keeping the loading indicator on
        /// while the request runs.
        /// </summary>
        async void btnConfirm_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            try
            {
                if (DataContent == null)
                {
                    await DisplayAlert("Alert", "No file found.", "OK");
                    IsLoading = false;
                    return;
                }

                var result = await DoUpload(ActionMode, Device.RuntimePlatform);
                // Success depends only on a non-empty File in the response, and the same "Photo
                // uploaded." text is shown for documents too.
                if (!string.IsNullOrEmpty(result.File))
                {
                    // The event is raised before the alert and PopAsync, so subscribers run while
                    // this page is still on the stack.
                    OnUploadSucceeded(result.File);
                    await DisplayAlert("Success", "Photo uploaded.", "OK");
                    await Navigation.PopAsync();
                }
                else
                {
                    await DisplayAlert("Alert", result.Message, "OK");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }

            // Reached after success, a server message or a caught exception, so the indicator is
            // always cleared.
            IsLoading = false;
        }

        async void btnTakePhoto_Clicked(object sender, EventArgs e)
        {
            // The mode is set before any check, so it stays "TakePhoto" even if the camera is
            // later cancelled or refused.
            ActionMode = "TakePhoto";
            AppSetting.SkipAuth = "1";
            await CrossMedia.Current.Initialize();

            // Both a camera and photo-pick support are required before any permission is
            // requested.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Alert", "Device unsupported.", "OK");
                AppSetting.SkipAuth = "";
                return;
            }

            // Camera permission is handled first, then storage, and a refusal of either ends the
            // handler with an alert naming it.
            try
            {
                PermissionStatus permissionCamera = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                if (permissionCamera != PermissionStatus.Granted)
                {
                    AppSetting.SkipAuth = "1";
                    await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                    permissionCamera = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    if (permissionCamera != PermissionStatus.Granted)
                    {
                        await DisplayAlert("Alert", string.Format("{0} permission(s) are required.", "Camera"), "OK");
                        AppSetting.SkipAuth = "";
                        return;
                    }
                }

                PermissionStatus permissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (permissionStorage != PermissionStatus.Granted)
                {
                    AppSetting.SkipAuth = "1";
                    await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                    permissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                    if (permissionStorage != PermissionStatus.Granted)
                    {
                        await DisplayAlert("Alert", string.Format("{0} permission(s) are required.", "Storage"), "OK");
                        AppSetting.SkipAuth = "";
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }

            // The photo is saved to the device album and stored at medium size with JPEG quality
            // 70.
            var mediaOptions = new StoreCameraMediaOptions()
            {
                SaveToAlbum = true,
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 70,                        
                CustomPhotoSize = 50
            };

            try
            {
                AppSetting.SkipAuth = "1";
                var file = await CrossMedia.Current.TakePhotoAsync(mediaOptions);

                if (file == null)
                {
                    // A cancelled capture returns here, and the finally block clears SkipAuth
                    // while DataContent keeps any earlier choice.
                    return;
                }

                // Check if this is rotated
                byte[] image = ReadToEnd(file.GetStream());

                // The server receives the raw photo bytes, and only the preview uses its returned
                // Base64 image.
                BaseResponse checkedImage = await CheckImageRotated(image);

                if (checkedImage.Result.Success)
                {
                    imgPhoto.Source = ImageSource.FromStream(() => { return new MemoryStream(Convert.FromBase64String(checkedImage.Image)); });
                }
                else
                {
                    // When the server reports no success, the preview shows the photo as captured.
                    imgPhoto.Source = ImageSource.FromStream(() => { return file.GetStream(); });
                }

                imgPhoto.IsVisible = true;

                // A new body for each photo, so an earlier pick or photo is not sent along with it.
                newDataContent = () => new MultipartFormDataContent
                {
                    { new StreamContent(file.GetStream()), "\"file\"", "\"" + file.Path + "\"" }
                };
                DataContent = newDataContent();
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

        /// <summary>
        /// Reads a whole stream into an array of exactly its length, starting at position 0 and
        /// restoring the position afterwards when the stream is seekable.
        /// </summary>
        public static byte[] ReadToEnd(System.IO.Stream stream)
        {
            long originalPosition = 0;

            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }

            try
            {
                byte[] readBuffer = new byte[4096];

                int totalBytesRead = 0;
                int bytesRead;

                // Each read fills the unused tail of the buffer, and the loop ends when a read
                // returns 0.
                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    // When the buffer is full, reading one more byte shows whether the stream has
                    // ended before the buffer grows. For 5000 bytes, 4096 fill the buffer, the
                    // extra byte doubles it to 8192 with a count of 4097, and the last 903 bytes
                    // bring the count to 5000.
                    if (totalBytesRead == readBuffer.Length)
                    {
                        int nextByte = stream.ReadByte();
                        if (nextByte != -1)
                        {
                            byte[] temp = new byte[readBuffer.Length * 2];
                            Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                            Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;
                // The result is trimmed to the bytes read, so the 5000-byte example returns a
                // 5000-byte array. Exactly 4096 bytes returns the buffer itself, because the extra
                // read finds the end.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }
                return buffer;
            }
            finally
            {
                if (stream.CanSeek)
                {
                    stream.Position = originalPosition;
                }
            }
        }

        /// <summary>
        /// Posts the image with the current session token to the CheckImageRotated action and
        /// converts the untyped JSON result to BaseResponse through ToObject.
        /// </summary>
        public async Task<BaseResponse> CheckImageRotated(byte[] image)
        {
            var request = new BaseRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Image = image
            };
           
            var content = await BaseService.GetContent("Upload", "CheckImageRotated", request);
            var parsed = JsonConvert.DeserializeObject(content);

            return ((dynamic)parsed).ToObject<BaseResponse>();
        }

        /// <summary>
        /// Builds the upload request from the page fields and the caller's mode and platform, then
        /// posts it in the multipart body to the UploadFile action.
        /// </summary>
        public async Task<UploadResponse> DoUpload(string actionMode, string platform)
        {
            var request = new UploadRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Prefix = Prefix,
                EmpNo = EmpNo,
                Code = Code,
                FileType = FileType,
                PhotoMode = actionMode,
                PlatformMode = platform
            };

            var json = JsonConvert.SerializeObject(request);

            StringContent jsonContent = new StringContent(json, Encoding.UTF8, "application/json");
            // The request JSON travels as a second multipart part named credential, alongside the
            // file part. Each upload starts from a fresh body, so a retry sends one of each.
            if (newDataContent != null)
                DataContent = newDataContent();
            // With no pick or photo yet, newDataContent is null and the body sent holds only this
            // credential part.
            DataContent.Add(jsonContent, "credential");

            var content = await BaseService.UploadFoto("Upload", "UploadFile", DataContent);
            var parsed = JsonConvert.DeserializeObject(content);

            return ((dynamic)parsed).ToObject<UploadResponse>();
        }

        /// <summary>
        /// Returns the server's upload settings, and the picker uses its AllowedTypes list for the
        /// file filter.
        /// </summary>
        public async Task<UploadResponse> GetAllowedTypes()
        {
            var content = await BaseService.GetContentString("Upload", "GetAllowedTypes");
            var parsed = JsonConvert.DeserializeObject(content);

            return ((dynamic)parsed).ToObject<UploadResponse>();
        }
    }
}
