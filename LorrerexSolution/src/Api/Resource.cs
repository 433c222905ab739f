/*
 * Collects the fixed strings the app passes around: storage keys, control keys, controller and
 * action names, query-string fragments, platform names, image file names and user-facing message
 * text. Each value is a const inside a nested struct that holds nothing else, so the structs only
 * group names and callers reach them by full path, such as
 * Resource.Controllers.Actions.Emp.GetEmp. Resource derives from Shared.Resource and adds only an
 * empty constructor. C# copies const values into each referencing call site at compile time, so a
 * change here reaches other assemblies only after they are rebuilt.
 */
using Lorrerex.Solution.Api;
using Xamarin.Forms;

namespace Lorrerex.Solution.Api
{
    public class Resource : Shared.Resource
    {
        /// <summary>
        /// The body is empty, but the base class's parameterless constructor still runs implicitly
        /// before it.
        /// </summary>
        public Resource()
        {
        }

        /// <summary>
        /// Key strings for stored application values. Each value equals its member name except
        /// SignIn, whose value is "SignInUser". The string that reaches any store is the value, not
        /// the member name.
        /// </summary>
        public struct ApplicationKey
        {
            public const string SignIn = "SignInUser";
            public const string AuthToken = "AuthToken";
            public const string QueryString = "QueryString";
            public const string RequestKeys = "RequestKeys";
            public const string Redirect = "Redirect";
            public const string PushToken = "PushToken";
        }

        public struct ControlKeys
        {
            /// <summary>
            /// Keys for the forgot-password controls, and each value is identical to its member
            /// name.
            /// </summary>
            public struct ForgotPassword
            {
                public const string Title = "Title";
                public const string EmpNo = "EmpNo";
                public const string Nric = "Nric";
            }
        }
        public struct ControlText
        {
            public struct PlaceHolder
            {
                /// <summary>
                /// Composite format string with one slot: string.Format(MaxLength, 20) yields "Max.
                /// Length 20".
                /// </summary>
                public const string MaxLength = "Max. Length {0}";
            }
        }
        /// <summary>
        /// Controller names. Employee's value is "Emp", which matches the Actions.Emp group rather
        /// than the member name, and TwoFA's value is "_2Fa".
        /// </summary>
        public struct Controllers
        {
            public const string SignIn = "SignIn";
            public const string Employee = "Emp";
            public const string Module = "Module";
            public const string Menu = "Menu";
            public const string Password = "Password";
            public const string Code = "Code";
            public const string Dashboard = "Dashboard";
            public const string Upload = "Upload";
            public const string Download = "Download";
            public const string Page = "Page";
            public const string QueryString = "QueryString";
            public const string Language = "Language";
            public const string Message = "Message";
            public const string Policy = "Policy";
            public const string Push = "Push";
            public const string TwoFA = "_2Fa";

            /// <summary>
            /// Query-string fragments in name=value form, all using the parameter name key.
            /// ConfigPaging and ConfigContentBufferSize hold exactly the same strings as
            /// Config.Paging and Config.ContentBufferSize, so either path yields identical text.
            /// </summary>
            public struct QueryStrings
            {
                public const string ConfigPaging = "key=Paging";
                public const string ConfigContentBufferSize = "key=ContentBufferSize";
                /// <summary>
                /// The part after key= is the config name, and it can differ from the member name.
                /// For example, Config.TwoFA is "key=2FA", and FaceUrl, FaceKey and FaceGroup use
                /// lower-case m_face_ names.
                /// </summary>
                public struct Config
                {
                    public const string Paging = "key=Paging";
                    public const string ContentBufferSize = "key=ContentBufferSize";
                    public const string VersionMessage = "key=VersionMessage";
                    public const string ApiVerify = "key=ApiVerify";
                    public const string FaceUrl = "key=m_face_url";
                    public const string FaceKey = "key=m_face_key";
                    public const string FaceGroup = "key=m_face_group";
                    public const string AppMode = "key=AppMode";
                    public const string LuxandFaceSDKKey = "key=LuxandFaceSDKKey";
                    public const string TwoFA = "key=2FA";
                    public const string PushNotification = "key=PushNotification";
                    public const string SignInRedirectUrl = "key=SignInRedirectUrl";
                }
            }
            /// <summary>
            /// Action names grouped by controller. Values repeat across groups: "Get" appears in
            /// Language, in Push and as TwoFa.Send, and "GetUrl" appears in both Download and
            /// Policy. An action string on its own therefore does not tell which group it came
            /// from.
            /// </summary>
            public struct Actions
            {
                public const string GetVersion = "GetVersion";
                public const string ChangeLanguage = "ChangeLanguage";
                public const string GetConfigKey = "GetConfigKey";
                public const string GetContentBufferSize = "GetContentBufferSize";
                public const string GetPagingEnabled = "GetPagingEnabled";
                /// <summary>
                /// Values carry a Get prefix that the member names drop; for example, FaceUrl is
                /// "GetFaceUrl".
                /// </summary>
                public struct Azure
                {
                    public const string FaceUrl = "GetFaceUrl";
                    public const string FaceKey = "GetFaceKey";
                    public const string FaceGroup = "GetFaceGroup";
                }
                public struct Code
                {
                    public const string GetCode = "GetCode";
                }
                public struct Dashboard
                {
                    public const string GetDashBoard = "GetDashBoard";
                }

                public struct Download
                {
                    public const string GetUrl = "GetUrl";
                    public const string GetAzureFaceUrl = "GetAzureFaceUrl";
                }
                public struct Emp
                {
                    public const string GetEmp = "GetEmp";
                    public const string GetEmpGroup = "GetEmpGroup";
                    public const string GetEmpByRole = "GetEmpByRole";
                    public const string GetEmpGroupByRole = "GetEmpGroupByRole";
                    /// <summary>
                    /// The value is spelled "UploadFoto", unlike the member name, and that value is
                    /// the string callers receive.
                    /// </summary>
                    public const string UploadPhoto = "UploadFoto";
                    public const string VerifyEmp = "VerifyEmp";
                }
                public struct Language
                {
                    public const string Get = "Get";
                    public const string GetLanguage = "GetLanguage";
                    public const string GetVocabulary = "GetVocabulary";
                }
                public struct Menu
                {
                    public const string GetMenu = "GetMenu";
                }
                public struct Message
                {
                    /// <summary>
                    /// Member Get holds "GetMessage", not the bare "Get" used by the Language and
                    /// Push groups.
                    /// </summary>
                    public const string Get = "GetMessage";
                    public const string UpdateRead = "UpdateRead";
                }
                public struct Module
                {
                    public const string GetModule = "GetModule";
                }
                public struct Page
                {
                    public const string GetForgotPassword = "GetForgotPassword";
                    public const string GetProfile = "GetProfile";
                }
                public struct Password
                {
                    public const string ForgotPassword = "ForgotPassword";
                    public const string ChangePassword = "ChangePassword";
                }
                public struct Policy
                {
                    public const string GetUrl = "GetUrl";
                }
                public struct Push
                {
                    public const string Get = "Get";
                    public const string GetCount = "GetCount";
                    public const string DeregisterToken = "DeregisterToken";
                    public const string RegisterToken = "RegisterToken";
                    public const string SetRead = "SetRead";
                    public const string SetReceive = "SetReceive";
                    public const string Subscribe = "Subscribe";
                }
                public struct QueryString
                {
                    public const string GetRequestKeys = "GetRequestKeys";
                }
                public struct SignIn
                {
                    public const string GetYearMonth = "GetYearMonth";
                    public const string ChangePeriod = "ChangePeriod";
                    public const string GetToken = "GetToken";
                    public const string VerifyToken = "VerifyToken";
                }
                public struct TwoFa
                {
                    /// <summary>
                    /// Member Send holds "Get", so code that names Send passes the string "Get".
                    /// </summary>
                    public const string Send = "Get";
                    public const string Match = "Match";
                    public const string Is2FA = "Is2FA";
                    public const string GetOtpExpire = "GetOtpExpire";
                }
                public struct Upload
                {
                    public const string UploadFile = "UploadFile";
                    public const string UploadAzureFace = "UploadAzureFace";
                    public const string GetAllowedTypes = "GetAllowedTypes";
                    public const string CheckImageRotated = "CheckImageRotated";
                }
            }
        }
        public struct DevicePlatform
        {
            /// <summary>
            /// Values match their member names exactly, including the mixed case of "iOS".
            /// </summary>
            public const string iOS = "iOS";
            public const string Android = "Android";
        }
        /// <summary>
        /// Inside Resource, and wherever it is written as Resource.ImageSource, this struct shadows
        /// the Xamarin.Forms.ImageSource type imported above. Its values are bare image file names,
        /// not ImageSource objects.
        /// </summary>
        public struct ImageSource
        {
            public const string Checked = "checked.png";
            public const string CheckedNone = "checked_none.png";
        }
        /// <summary>
        /// User-facing text, split by role into alert bodies, button captions, confirmation
        /// prompts, success notices and dialog titles.
        /// </summary>
        public struct Message
        {
            public struct Alert
            {
                public const string NoConnection = "No network connection.";
                public const string PeriodChanged = "Period has been changed.";
                public const string LogoutSuccessfully = "Logout successfully.";
                /// <summary>
                /// RequireInput, RequireSelect and RequireCamera each take one argument:
                /// string.Format(RequireInput, "Password") gives "Please input Password.".
                /// </summary>
                public const string RequireInput = "Please input {0}.";
                public const string RequireSelect = "Please select {0}.";
                public const string RequireCamera = "Please capture {0}.";
                public const string AuthenticatedFailed = "Authenticated Failed.";
                public const string DeviceUnsupported = "Device unsupported.";
                public const string UploadPhotoFailed = "Photo uploaded failed.";
                /// <summary>
                /// The slot follows a space, so an empty argument leaves "No record found. " with a
                /// trailing space.
                /// </summary>
                public const string NoRecordFound = "No record found. {0}";
                public const string SaveRecordFailed = "Record saved failed.";
                public const string DateBeyondOneYear = "Date range must within a year.";
                public const string InvalidDateRange = "Invalid Date range.";
                public const string SelectAtLeastOne = "Please select at least one record.";
                /// <summary>
                /// The argument fills the front of the sentence: "Camera" gives "Camera
                /// permission(s) are required.".
                /// </summary>
                public const string RequiredEnableService = "{0} permission(s) are required.";
                /// <summary>
                /// Two slots in fixed order, {0} for the mobile app version and {1} for the Web API
                /// version. For example, string.Format(VersionNotMatch, "1.2", "1.3") places 1.2
                /// first and 1.3 second.
                /// </summary>
                public const string VersionNotMatch = "Please update your app. Mobile app version {0} and Web API version {1} does not match.";
                public const string ServerUrlDoesNotResponse = "Can't populate year and month as server does not response. Please check server Url.";
            }
            public struct ButtonText
            {
                public const string Ok = "OK";
                public const string Cancel = "Cancel";
                public const string Confirm = "Confirm";
            }
            public struct Confirm
            {
                public const string Logout = "Proceed to logout?";
            }
            public struct Success
            {
                public const string SaveRecord = "Record saved.";
                public const string SubmitRecord = "Record submitted.";
                public const string MailSent = "Mail sent.";
                public const string UploadPhoto = "Photo uploaded.";
                public const string ApproveRecord = "Record approved.";
                public const string RejectRecord = "Record rejected.";
                public const string Authenticated = "Authenticated success.";
                public const string WithdrawRecord = "Record withdrawn.";
                public const string DeleteRecord = "Record deleted.";
                public const string UploadAttachment = "Attachment has been uploaded.";
                public const string DeleteFile = "File has been deleted.";
            }
            public struct Title
            {
                public const string Default = "Alert";
                public const string Logout = "Logout";
                public const string Success = "Success";
                public const string Error = "Error";
                public const string Switch = "Switch";
            }
        }
        public struct PhotoMode
        {
            public const string PickPhoto = "PickPhoto";
            public const string TakePhoto = "TakePhoto";
        }
        /// <summary>
        /// The value is upper-case with an underscore, unlike the other keys in this class.
        /// </summary>
        public struct StaticPageNames
        {
            public const string PolicyPage = "POLICY_PAGE";
        }
        public struct TokenKeys
        {
            /// <summary>
            /// Nested one level under EmpProfile; the value equals its member name.
            /// </summary>
            public struct EmpProfile
            {
                public const string MobileEmpPhoto = "MobileEmpPhoto";
            }
        }
    }
}
