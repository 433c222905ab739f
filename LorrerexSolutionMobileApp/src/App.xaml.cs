/*
 * Sets up the app's root page and keeps sign-in state in the persisted Properties dictionary under
 * fixed string keys. At start-up the Splash page is shown. OnSleep stores the time the app went to
 * sleep. When the app resumes, or an app link or notification arrives, WakeUpAuth uses that time
 * to decide whether to lock behind a passcode or Touch ID page or to go straight to MainTab.
 * AppSetting supplies the server URL, the saved sign-in flag and the auth settings, all compared
 * as strings.
 */
#pragma warning disable 1591

namespace Lorrerex.Solution.Mobile.App
{
    using System;
    using Lorrerex.Misc;
    using Lorrerex.Solution.Mobile.App.Helpers;
    using Lorrerex.Solution.Mobile.Controls;
    using Lorrerex.Solution.Mobile.Shared.Items;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class App : Xamarin.Forms.Application
    {
        public const string NotificationReceivedKey = "NotificationReceived";
        private double _iPhoneXSafeTop = 0;
        private double _iPhoneXSafeBottom = 0;

        public static string NotificationServiceMessage { get; set; }

        public double IPhoneXSafeTop
        {
            get { return _iPhoneXSafeTop; }
            set { _iPhoneXSafeTop = value; }
        }

        public double IPhoneXSafeBottom
        {
            get { return _iPhoneXSafeBottom; }
            set { _iPhoneXSafeBottom = value; }
        }

        public static int ScreenHeight { get; set; }

        public static int ScreenWidth { get; set; }

        /// <summary>
        /// Like the other Properties-backed accessors below, this returns null when the key is
        /// missing or when the stored value is not of the expected type, because of the as cast.
        /// </summary>
        public Lorrerex.Solution.Mobile.Shared.Items.SignIn SignIn
        {
            get
            {
                if (Properties.ContainsKey("SignInUser"))
                {
                    return Properties["SignInUser"] as Lorrerex.Solution.Mobile.Shared.Items.SignIn;
                }

                return null;
            }

            set
            {
                Properties["SignInUser"] = value;
            }
        }

        public string AuthToken
        {
            get
            {
                if (Properties.ContainsKey("AuthToken"))
                {
                    return Properties["AuthToken"] as string;
                }

                return null;
            }

            set
            {
                Properties["AuthToken"] = value;
            }
        }

        public string QueryString
        {
            get
            {
                if (Properties.ContainsKey("QueryString"))
                {
                    return Properties["QueryString"] as string;
                }

                return null;
            }

            set
            {
                Properties["QueryString"] = value;
            }
        }

        public string Redirect
        {
            get
            {
                if (Properties.ContainsKey("Redirect"))
                {
                    return Properties["Redirect"] as string;
                }

                return null;
            }

            set
            {
                Properties["Redirect"] = value;
            }
        }

        public App()
        {
            this.InitializeComponent();

            FlowListView.Init();
            // Splash is shown on every cold start, and OnResume falls back to it whenever no
            // server URL is stored.
            this.MainPage = new Splash();
        }

        public void AppLinkRequestReceived()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // The page changes only when a server URL, a saved sign-in and a token all exist
                // and no lock is due; otherwise the current page stays.
                if (!string.IsNullOrEmpty(AppSetting.ServerUrl) && !string.IsNullOrEmpty(AppSetting.SaveSignIn) && this.AuthToken != null)
                {
                    if (!WakeUpAuth())
                    {
                        this.MainPage = new MainTab();
                    }
                }
            }
        }

        protected override void OnSleep()
        {
            // WakeUpAuth later reads this stored string back to measure how long the app was
            // asleep.
            AppSetting.SleepTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        protected override void OnResume()
        {
            // The checks run in order, so a missing server URL wins over a missing token, and the
            // lock check runs only for a signed-in user.
            if (string.IsNullOrEmpty(AppSetting.ServerUrl))
            {
                this.MainPage = new Splash();
            }
            else if (this.AuthToken == null)
            {
                this.MainPage = new SignIn();
            }
            else if (WakeUpAuth())
            {
                // Returning here leaves the current page in place.
                if (AppSetting.SkipAuth == "1" || AppSetting.AuthResult == "1")
                {
                    return;
                }

                var AuthType = AuthenType.Passcode;
                // When Touch ID and passcode are both enabled, Touch ID is used.
                if (AppSetting.TouchIdAuth == "1")
                {
                    AuthType = AuthenType.TouchID;
                }
                this.MainPage = new PasscodePage(AuthType, false);
            }
        }

        public void NotificationRequestReceived()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (!string.IsNullOrEmpty(AppSetting.ServerUrl) && !string.IsNullOrEmpty(AppSetting.SaveSignIn) && this.AuthToken != null)
                {
                    if (!WakeUpAuth())
                    {
                        // Same path as AppLinkRequestReceived, except MainTab is built with true.
                        this.MainPage = new MainTab(true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when neither Touch ID nor passcode is enabled. With a lock enabled and
        /// WakeUpMinute at zero or less, it always returns true. Otherwise it returns true only
        /// once the grace period has passed: if sleep was at 10:00:00 with WakeUpMinute 5, resuming
        /// at 10:03 gives false and 10:06 gives true.
        /// </summary>
        public bool WakeUpAuth()
        {
            if (AppSetting.TouchIdAuth == "1" || AppSetting.PassCodeAuth == "1")
            {
                var resule = true;

                if (AppSetting.WakeUpMinute > 0)
                {
                    var WakeUpMinute = AppSetting.WakeUpMinute;
                    var WakeUpTime = AppSetting.SleepTime.ToDateTime().AddMinutes(WakeUpMinute);

                    resule = DateTime.Now >= WakeUpTime;
                }

                return resule;
            }
            else
            {
                return false;
            }
        }
    }
}
