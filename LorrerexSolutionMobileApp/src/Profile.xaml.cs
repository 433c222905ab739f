/*
 * Shows the signed-in employee's profile and lets them replace their photo. Each time the page
 * appears, BindControls fetches the employee record through GetEmpProfile and fills the photo, the
 * name and the personal and employment fields. The segmented control switches which of those two
 * panels is visible. The camera and gallery handlers share one path: set AppSetting.SkipAuth, get
 * a photo from the media plugin, preview it, post it with a JSON credential part to the Emp
 * UploadFoto service, then report the outcome in an alert.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SegmentedControl.FormsPlugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : BaseContentPage
    {
        #region Variable

        /// <summary>
        /// Holds the employee list from the last profile fetch; only its first item is shown.
        /// </summary>
        private IEnumerable<EmpItem> _emps { get; set; }

        #endregion Variable

        #region Constructor

        public Profile()
        {
            InitializeComponent();
            // Handlers are attached once in the constructor rather than in OnAppearing, so
            // repeated appearances do not add duplicate subscriptions.
            SegControl.ValueChanged += SegControl_ValueChanged;
            btnTakePhoto.Clicked += TakePhoto_Clicked;
            btnPickPhoto.Clicked += PickPhoto_Clicked;
        }

        #endregion Constructor

        #region Callback

        protected override async void OnAppearing()
        {
            // IsLoading stays true for the whole fetch. BindControls catches its own exceptions,
            // so the flag is always reset afterwards. Because of the await, base.OnAppearing runs
            // only after the controls are filled.
            IsLoading = true;
            await BindControls();
            base.OnAppearing();
            IsLoading = false;
        }

        private void SegControl_ValueChanged(object sender, EventArgs e)
        {
            // Both panels are hidden first so that segment 0 or 1 shows exactly one of them; any
            // other index leaves both hidden.
            slPersonal.IsVisible = false;
            slEmployment.IsVisible = false;

            switch (SegControl.SelectedSegment)
            {
                case 0:
                    slPersonal.IsVisible = true;
                    break;

                case 1:
                    slEmployment.IsVisible = true;
                    break;
            }
        }

        private async void TakePhoto_Clicked(object sender, EventArgs e)
        {
            try
            {
                // SkipAuth is set to "1" before the camera opens and cleared when the handler
                // finishes.
                AppSetting.SkipAuth = "1";
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Alert", "Device unsupported.", "OK");
                    return;
                }

                // The photo is also saved to the device album. Medium size at quality 70 keeps the
                // upload smaller than a full capture.
                StoreCameraMediaOptions _opt = new StoreCameraMediaOptions
                {
                    SaveToAlbum = true,
                    PhotoSize = PhotoSize.Medium,
                    CompressionQuality = 70,
                    CustomPhotoSize = 50
                };

                MediaFile _file = await CrossMedia.Current.TakePhotoAsync(_opt);

                // A cancelled capture yields null; returning here still runs the finally block
                // that clears SkipAuth.
                if (_file == null) return;

                // The preview lambda and the upload each call GetStream, so they read separate
                // streams instead of sharing one read position.
                imgEmp.Source = ImageSource.FromStream(() => { return _file.GetStream(); });

                // The part name and file name are wrapped in literal double quotes, so the server
                // receives the name "file" and the device path as the file name.
                MultipartFormDataContent _mpcontent = new MultipartFormDataContent()
                {
                    { new StreamContent(_file.GetStream()), "\"file\"", $"\"{ _file.Path }\"" }
                };

                // The credential part carries the auth token and current sign-in, and it targets
                // the signed-in employee's own record by EmpNo.
                EmpRequest _credreq = new EmpRequest
                {
                    AuthToken = BaseApp.AuthToken,
                    Current = BaseApp.SignIn.Current,
                    EmpParam = new EmpParam { Query = { EmpNo = BaseApp.SignIn.EmpNo } },
                    RequirePhoto = true
                };

                StringContent _content = new StringContent(JsonConvert.SerializeObject(_credreq), Encoding.UTF8, "application/json");
                _mpcontent.Add(_content, "credential");

                // The reply text is parsed into a dynamic JSON token first and then mapped to
                // EmpResponse.
                dynamic _json = JsonConvert.DeserializeObject(await BaseService.UploadFoto("Emp", "UploadFoto", _mpcontent));

                EmpResponse _resp = _json.ToObject<EmpResponse>();
                AppSetting.SkipAuth = "";
                if (_resp.Result.Success)
                    await DisplayAlert("Alert", "Photo uploaded.", "OK");
                else
                    await DisplayAlert("Alert", _resp.Result.Message, "OK");

            }
            catch (Exception ex)
            {
                // Any failure in the capture, upload or parsing steps is shown as the raw
                // exception message.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            finally
            {
                AppSetting.SkipAuth = "";
            }
        }

        private async void PickPhoto_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Follows the same sequence as TakePhoto_Clicked, but checks only gallery picking
                // support and saves nothing to the album.
                AppSetting.SkipAuth = "1";
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Alert", "Device unsupported.", "OK");
                    return;
                }

                PickMediaOptions _opt = new Plugin.Media.Abstractions.PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium,
                    CompressionQuality = 70,
                    CustomPhotoSize = 50
                };

                MediaFile _file = await CrossMedia.Current.PickPhotoAsync(_opt);
                if (_file == null) return;
                imgEmp.Source = ImageSource.FromStream(() => { return _file.GetStream(); });

                MultipartFormDataContent _mpcontent = new MultipartFormDataContent()
                {
                    { new StreamContent(_file.GetStream()), "\"file\"", $"\"{ _file.Path }\"" }
                };

                EmpRequest _credreq = new EmpRequest
                {
                    AuthToken = BaseApp.AuthToken,
                    Current = BaseApp.SignIn.Current,
                    EmpParam = new EmpParam { Query = { EmpNo = BaseApp.SignIn.EmpNo } },
                    RequirePhoto = true
                };

                StringContent _content = new StringContent(JsonConvert.SerializeObject(_credreq), Encoding.UTF8, "application/json");
                _mpcontent.Add(_content, "credential");

                dynamic _json = JsonConvert.DeserializeObject(await BaseService.UploadFoto("Emp", "UploadFoto", _mpcontent));

                EmpResponse _resp = _json.ToObject<EmpResponse>();
                AppSetting.SkipAuth = "";
                // Result is read only when a response object exists; otherwise no alert is shown.
                if (_resp != null)
                {
                    if (_resp.Result.Success)
                        await DisplayAlert("Alert", "Successfully uploaded.", "OK");
                    else
                        await DisplayAlert("Alert", _resp.Result.Message, "OK");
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

        #endregion Callback

        #region Service

        /// <summary>
        /// Copies the first employee's fields into the page controls. Any exception is caught and
        /// shown as an alert, including one thrown when an empty list leaves _0 null.
        /// </summary>
        public async Task BindControls(string search = null)
        {
            try
            {
                EmpResponse _resp = await GetEmpProfile();
                _emps = _resp.Emps;

                EmpItem _0 = _emps.FirstOrDefault();

                // The server URL is lowercased and has "/api/" and then "/api" removed, and "/"
                // plus PhotoPath is appended. A ServerUrl ending in "/api/" loses the whole suffix
                // in the first replace; one ending in "/api" loses it in the second.
                string _img = $"{ AppSetting.ServerUrl.ToLower().Replace("/api/", "").ToLower().Replace("/api", "") }/{ _0.PhotoPath }";

                // Caching is off so that a just-uploaded photo is fetched again rather than served
                // from cache.
                ImageSource _ImageSource = new UriImageSource
                {
                    Uri = new Uri(_img),
                    CachingEnabled = false
                };

                imgEmp.Source = _ImageSource;
                lblEmpName.Text = _0.EmpName ?? "";
                // The displayed name, with null already turned into an empty string, is written
                // back into the shared sign-in state.
                BaseApp.SignIn.Current.EmpName = lblEmpName.Text;

                txtAlias.Text = _0.EmpAlias;
                txtGender.Text = _0.Sex;
                txtEmail.Text = _0.EmailAddress;
                txtMobile.Text = _0.MobilePhone;
                dpHiredDate.Text = _0.HiredDate.ToDateTime().ToString();
                valDepartment.Text = _0.Department;
                valOccupation.Text = _0.Occupation;
                valJobGrade.Text = _0.JobGrade;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        #endregion Service
    }
}
