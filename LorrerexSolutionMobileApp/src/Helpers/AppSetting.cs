/*
 * Exposes app-wide preferences, sign-in state and authentication flags as static properties
 * persisted through the Plugin.Settings store. Each property reads its own string key with
 * GetValueOrDefault, so a key that was never written yields the listed default instead of failing.
 * Each setter writes straight back to the store. Values survive restarts and are shared by all
 * code that uses AppSetting. Nothing is cached, so every read goes to the platform store.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace Lorrerex.Solution.Mobile.App.Helpers
{
    public static class AppSetting
    {
        #region Constant Variables
        /// <summary>
        /// These strings are the storage keys. Renaming one makes previously saved values
        /// unreachable, and the property falls back to its default.
        /// </summary>
        private const string   _AuthToken            = "auth_token";
        private const string   _serverUrl            = "server_key";
        private const string   _companyLastLogin     = "company_last_login_key";
        private const string   _UserId               = "user_id_key";
        private const string   _Period               = "period_key";
        private const string   _saveSignIn           = "save_sign_in_key";
        private const string   _passCodeAuth         = "used_passcode_key";
        private const string   _passcodeKey          = "passcode_key";
        /// <summary>
        /// _passcodeAttempt and _passcodeAttemptCount are separate keys backing two different
        /// properties, one stored as a string and one as an int.
        /// </summary>
        private const string   _passcodeAttempt      = "sign_out_passcode_fail_key";
        private const string   _passcodeAttemptCount = "sign_out_passcode_fail_key_count";
        private const string   _touchIdAuth          = "used_touch_id_key";
        private const string   _skipAuth             = "off_auth_key";
        private const string   _wakeUpMinute         = "minute_to_check_auth_key";
        private const string   _language             = "language_key";
        private const string   _sleepTime            = "away_from_app_key";
        private const string   _version              = "version_key";
        private const string   _pushSupport          = "push_support";
        private const string   _mapSupport           = "map_support";
        private const string   _pushEnabled          = "push_enable_key";
        private const string   _pushToken            = "push_token_key";
        private const string   _pushSubscribe        = "push_subscribe_key";
        private const string   _deviceId             = "device_id_key";
        private const string   _is2FA                = "is_2FA_key";
        private const string   _otpSuccess           = "otp_success_key";
        private const string   _otpEndTime           = "otp_end_time_key";
        #endregion
        /// <summary>
        /// Resolved from CrossSettings on every access rather than held in a field.
        /// </summary>
        private static ISettings Setting => CrossSettings.Current;

        /// <summary>
        /// Returns an empty string when no token has been saved.
        /// </summary>
        public static string AuthToken
        {
            get => Setting.GetValueOrDefault(_AuthToken, "");
            set => Setting.AddOrUpdateValue(_AuthToken, value);
        }
        public static string ServerUrl
        {
            get => Setting.GetValueOrDefault(_serverUrl, "");
            set => Setting.AddOrUpdateValue(_serverUrl, value);
        }

        public static string CompanyLastLogin
        {
            get => Setting.GetValueOrDefault(_companyLastLogin, "");
            set => Setting.AddOrUpdateValue(_companyLastLogin, value);
        }

        /// <summary>
        /// Defaults to "1" when never written, unlike most string settings here, which default to
        /// empty.
        /// </summary>
        public static string SaveSignIn
        {
            get => Setting.GetValueOrDefault(_saveSignIn, "1");
            set => Setting.AddOrUpdateValue(_saveSignIn, value);
        }

        /// <summary>
        /// Passcode-related strings default to empty until written.
        /// </summary>
        public static string PassCodeAuth
        {
            get => Setting.GetValueOrDefault(_passCodeAuth, "");
            set => Setting.AddOrUpdateValue(_passCodeAuth, value);
        }

        public static string Passcode
        {
            get => Setting.GetValueOrDefault(_passcodeKey, "");
            set => Setting.AddOrUpdateValue(_passcodeKey, value);
        }

        /// <summary>
        /// Also defaults to the string "1", not a number.
        /// </summary>
        public static string PasscodeAttempt
        {
            get => Setting.GetValueOrDefault(_passcodeAttempt, "1");
            set => Setting.AddOrUpdateValue(_passcodeAttempt, value);
        }

        public static int PasscodeAttemptCount
        {
            // Starts at 0 when the key has never been written.
            get => Setting.GetValueOrDefault(_passcodeAttemptCount, 0);
            set => Setting.AddOrUpdateValue(_passcodeAttemptCount, value);
        }

        public static string TouchIdAuth
        {
            get => Setting.GetValueOrDefault(_touchIdAuth, "");
            set => Setting.AddOrUpdateValue(_touchIdAuth, value);
        }

        public static string SkipAuth
        {
            get => Setting.GetValueOrDefault(_skipAuth, "");
            set => Setting.AddOrUpdateValue(_skipAuth, value);
        }

        /// <summary>
        /// Uses the literal key "AuthResult" rather than a constant from the region above.
        /// </summary>
        public static string AuthResult
        {
            get => Setting.GetValueOrDefault("AuthResult", "");
            set => Setting.AddOrUpdateValue("AuthResult", value);
        }

        /// <summary>
        /// Reads 0 when never written.
        /// </summary>
        public static int WakeUpMinute
        {
            get => Setting.GetValueOrDefault(_wakeUpMinute, 0);
            set => Setting.AddOrUpdateValue(_wakeUpMinute, value);
        }

        /// <summary>
        /// When never written, each read returns the current local time formatted as yyyy-MM-dd
        /// HH:mm:ss on a 24-hour clock. The default therefore changes from read to read and is
        /// never stored.
        /// </summary>
        public static string SleepTime
        {
            get => Setting.GetValueOrDefault(_sleepTime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            set => Setting.AddOrUpdateValue(_sleepTime, value);
        }

        /// <summary>
        /// Read-only; this class never writes the key, so it returns the stored value if one
        /// exists, otherwise "6.0.0".
        /// </summary>
        public static string Version      => Setting.GetValueOrDefault(_version, "6.0.0");

        /// <summary>
        /// Defaults to "En" when no language has been chosen.
        /// </summary>
        public static string Language
        {
            get => Setting.GetValueOrDefault(_language, "En");
            set => Setting.AddOrUpdateValue(_language, value);
        }

        /// <summary>
        /// PushSupport, MapSupport, PushEnabled and Is2FA all default to false.
        /// </summary>
        public static bool PushSupport    
        {
            get => Setting.GetValueOrDefault(_pushSupport, false);
            set => Setting.AddOrUpdateValue(_pushSupport, value);
        }

        public static bool MapSupport
        {
            get => Setting.GetValueOrDefault(_mapSupport, false);
            set => Setting.AddOrUpdateValue(_mapSupport, value);
        }

        public static bool PushEnabled    
        {
            get => Setting.GetValueOrDefault(_pushEnabled, false);
            set => Setting.AddOrUpdateValue(_pushEnabled, value);
        }

        /// <summary>
        /// Push token, subscription and device id all default to empty strings.
        /// </summary>
        public static string PushToken        
        {
            get => Setting.GetValueOrDefault(_pushToken, "");
            set => Setting.AddOrUpdateValue(_pushToken, value);
        }

        public static string PushSubscribe        
        {
            get => Setting.GetValueOrDefault(_pushSubscribe, "");
            set => Setting.AddOrUpdateValue(_pushSubscribe, value);
        }

        public static string DeviceId        
        {
            get => Setting.GetValueOrDefault(_deviceId, "");
            set => Setting.AddOrUpdateValue(_deviceId, value);
        }

        public static bool Is2FA          
        {
            get => Setting.GetValueOrDefault(_is2FA, false);
            set => Setting.AddOrUpdateValue(_is2FA, value);
        }

        /// <summary>
        /// Defaults to true, the only bool setting here that does.
        /// </summary>
        public static bool OtpSuccess     
        {
            get => Setting.GetValueOrDefault(_otpSuccess, true);
            set => Setting.AddOrUpdateValue(_otpSuccess, value);
        }

        /// <summary>
        /// Kept as a string with an empty default; nothing here parses or validates it.
        /// </summary>
        public static string OtpEndTime     
        {
            get => Setting.GetValueOrDefault(_otpEndTime, "");
            set => Setting.AddOrUpdateValue(_otpEndTime, value);
        }

    }
}
