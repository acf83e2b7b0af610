/*
 * Starts the Android app and wires its platform pieces together. OnCreate publishes the activity
 * through static properties and initializes Xamarin.Forms and the UI plugins. It then builds an
 * AndroidInitializer, hands it to a new App, reads the screen metrics and resolves the page
 * timeout service from the container that the initializer captured.
 * AndroidInitializer.RegisterTypes stores that container and maps each platform interface to its
 * Android class as a singleton. Later callbacks reset the timeout on every touch, forward
 * permission results and react to configuration changes.
 */
using Acr.UserDialogs;
using System;
using Prism.DryIoc;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Xamarin.Auth;
using Xamarin.Forms;
using Android.Util;
using Android.Runtime;
using Android.Support.V4.App;
using Plugin.CurrentActivity;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Droid.Helpers.AndroidUtilities;
using MelviRix.Helpers.FileHelper;
using MelviRix.Managers;
using MelviRix.Repository.Database;
using DryIoc;
using MelviRix.Common.CommonServices;
using MelviRix.Common.FileServices;
using MelviRix.Common.Settings;
using MelviRix.Common.Toast;
using MelviRix.Droid.Controls;
using MelviRix.Droid.Database;
using MelviRix.Droid.Helpers.FileHelper;
using MelviRix.Droid.Services;
using MelviRix.Droid.Settings;
using MelviRix.Helpers;
using MelviRix.PushNotification.Services;
using MelviRix.Repository.Database.DaoMaster;
using UXDivers.Artina.Shared;
using LaunchMode = Android.Content.PM.LaunchMode;
using Orientation = Android.Content.Res.Orientation;


namespace MelviRix.Droid
{
    /// <summary>
    /// MainLauncher makes this the entry activity, and SingleTop reuses it when it is already on
    /// top. Listing ScreenSize and Orientation means a rotation calls OnConfigurationChanged
    /// instead of recreating the activity.
    /// </summary>
    [Activity(Label = "My SOLTAZO", Icon = "@drawable/ic_launcher", Theme = "@style/MyTheme.Splash", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static Context Instance { get; private set; }
        /// <summary>
        /// Gets the activity.
        /// </summary>
        /// <value>The activity.</value>
        public static MainActivity Activity { get; private set; }
        /// <summary>
        /// Gets the app.
        /// </summary>
        /// <value>The app.</value>
        public static App App { get; private set; }

        /// <summary>
        /// Kept static so other platform code can reach the DI container after startup.
        /// </summary>
        public static AndroidInitializer PlatformInitializer { get; private set; }
        /// <summary>
        /// Locale seen at creation, compared in OnConfigurationChanged to detect a language switch.
        /// </summary>
        Java.Util.Locale _locale;
        IPageTimeoutService pageTimeoutService;

        protected override void OnCreate(Bundle bundle)
        {
            // Static references are set first, so anything initialized below that reads them
            // already finds this activity.
            Instance = this;    // get current instance
            Activity = this;
            // Both layouts must be assigned before base.OnCreate, which is where
            // FormsAppCompatActivity uses them to build its toolbar and tabs.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            CrossCurrentActivity.Current.Init(this, bundle);
            base.OnCreate(bundle);
            FFImageLoading.Forms.Droid.CachedImageRenderer.Init(null);
            // Forms must be initialized before LoadApplication runs.
            Xamarin.Forms.Forms.Init(this, bundle);
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();
            RoundedBoxView.Forms.Plugin.Droid.RoundedBoxViewRenderer.Init();
            // The lambda is evaluated each time a dialog is shown, so dialogs attach to whatever
            // Forms.Context is at that moment.
            UserDialogs.Init(() => (Android.App.Activity)Forms.Context);
            Rg.Plugins.Popup.Popup.Init(this, bundle);
            AndroidUtil.Context = this;
            Plugin.MediaManager.Forms.Android.VideoViewRenderer.Init();

            Microsoft.AppCenter.AppCenter.Start("<appcenter-app-secret>", typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));
            GrialKit.Init(this, "MelviRix.Droid.GrialLicense");
            _locale = Resources.Configuration.Locale;

            // Container stays null until RegisterTypes runs, so the resolve at the end of this
            // method depends on App setup having called it by then.
            PlatformInitializer = new AndroidInitializer();
            App = new App(PlatformInitializer);
            LoadApplication(App);

            // Converts pixels to density-independent units: a 1080-pixel-wide screen at density
            // 3.0 gives 360.
            App.DisplayScreenWidth = (double)Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
            App.DisplayScreenHeight = (double)Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density;
            App.DisplayScaleFactor = Resources.DisplayMetrics.Density;

            if (Intent.Extras != null)
            {
                foreach (var key in Intent.Extras.KeySet())
                {
                    Intent.Extras.GetString(key);
                }
            }

            // Resolved last, after the App and its container exist. Because the service is
            // registered as a singleton, this is the same timer other code uses.
            pageTimeoutService = PlatformInitializer.Container.Resolve<IPageTimeoutService>();
        }

        /// <summary>
        /// On Touch event - Android specific
        /// </summary>
        public override void OnUserInteraction()
        {
            base.OnUserInteraction();

            // Each touch or key event restarts the inactivity timer.
            pageTimeoutService.ResetTimer();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // Lets GrialKit adjust to the new configuration, including rotations, which no longer
            // recreate the activity.
            GrialKit.NotifyConfigurationChanged(newConfig);
            // Only on API 19 and lower does a changed locale make the activity recreate itself.
            // OnCreate then runs again and captures the new locale.
            if ((int)(Build.VERSION.SdkInt) <= 19)
            {
                if (!_locale.Equals(newConfig.Locale))
                    Recreate();
            }
        }

        internal void LockRotation(Orientation orientation)
        {
            // Only Portrait and Landscape are mapped; any other value leaves RequestedOrientation
            // as it was.
            switch (orientation)
            {
                case Orientation.Portrait:
                    RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                    break;
                case Orientation.Landscape:
                    RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
                    break;
            }
        }

        /// <summary>
        /// on request permissions result
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="permissions"></param>
        /// <param name="grantResults"></param>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Hands the result to the Permissions plugin so its pending permission requests can
            // complete.
            Plugin.Permissions.PermissionsImplementation.Current.
                 OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
    /// <summary>
    /// Android implmentation of platform iitializer
    /// </summary>
    public class AndroidInitializer : IPlatformInitializer
    {
        /// <summary>
        /// Null until RegisterTypes has run; MainActivity resolves services from it afterwards.
        /// </summary>
        public
        IContainer Container { get; private set; }

        /// <summary>
        /// Registers the platform services.
        /// </summary>
        /// <param name="container">Container.</param>
        public void RegisterTypes(IContainer container)
        {
            Container = container;
            // Reuse.Singleton gives one shared instance per interface in this container, so state
            // such as settings or the page timeout is shared by every consumer.
            container.Register<ISettings, SettingsPreference>(Reuse.Singleton);
            container.Register<ICryptography, CryptographyService>(Reuse.Singleton);
            container.Register<IOrientationService, OrientationService>(Reuse.Singleton);
            container.Register<IFileHelper, FileHelper>(Reuse.Singleton);
            container.Register<IPicture, Helpers.FileHelper.Picture>(Reuse.Singleton);
            container.Register<ISQLiteConnectionFactory, SQLiteAndroid>(Reuse.Singleton);
            container.Register<IToastService, ToastService>(Reuse.Singleton);
            container.Register<ICopyToClipboardService, CopyToClipboardService>(Reuse.Singleton);
            container.Register<IBadgeService, MelviRix.Common.Settings.BadgeService>(Reuse.Singleton);
            container.Register<IPushNotificationService, PushNotificationService>(Reuse.Singleton);
            container.Register<IPageTimeoutService, MelviRix.Droid.Services.PageTimeoutService>(Reuse.Singleton);
            container.Register<ICalendarService, MelviRix.Droid.Services.CalendarService>(Reuse.Singleton);
        }
    }
}
