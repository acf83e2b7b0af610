/*
 * Acts as the Prism application root: the constructor hooks App Center crash-report events,
 * RegisterTypes fills the DryIoc container, and OnInitialized either opens the splash screen or
 * resumes a viewer whose state was saved in AppSettings and ISettings. Each resume flag is cleared
 * before its navigation runs. Static fields expose the container and navigation service so code
 * without an App instance can resolve services or go back. The three crash handlers log each
 * report's exception chain, and the sent and failed handlers also track the exception again with
 * properties from GetMobileInformation.
 */
using DryIoc;
using Prism;
using Prism.DryIoc;
using MelviRix.PushNotification;
using MelviRix.ViewModels;
using MelviRix.Views;
using Xamarin.Forms;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MelviRix.Common.Settings;
using MelviRix.Common.Common;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Helpers;
using Prism.Ioc;
using System.Collections.Generic;
using Prism.Navigation;
using System;

namespace MelviRix
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Used as the tag of every AppCenterLog call in the crash handlers and ShouldProcess.
        /// </summary>
        private const string LogTag = "SOLTAZO Seafarer Mobile App";
        /// <summary>
        /// Joined with iosKey in OnStart into one "android=...;ios=..." string, from which App
        /// Center picks the secret for the running platform.
        /// </summary>
        const string androidKey = "<android-app-secret>";
        const string iosKey = "<ios-app-secret>";
        /// <summary>
        /// Passed to Analytics.SetEnabledAsync in OnStart.
        /// </summary>
        const bool trackAnalytics = true;

        /// <summary>
        /// Assigned in RegisterTypes; GetMobileInformation resolves ISettings through it, so it is
        /// null until Prism has called RegisterTypes.
        /// </summary>
        public static DryIoc.IContainer AppContainer = null;
        /// <summary>
        /// Copied from NavigationService in OnInitialized; GoBack needs that to have happened
        /// first.
        /// </summary>
        public static INavigationService _navigationService;

        /// <summary>
        /// Left true on a cold start and set to false when OnInitialized resumes a viewer.
        /// </summary>
        public static bool LoadSplashAnimation = true;
        public static double DisplayScreenWidth = 0;
        public static double DisplayScreenHeight = 0;
        public static double DisplayScaleFactor = 0;
        public static string DifferentUser = "";

        public static string CurrentViewModel = "";

        /* 
         * The Xamarin Forms XAML Previewer in Visual Studio uses System.Activator.CreateInstance.
         * This imposes a limitation in which the App class must have a default constructor. 
         * App(IPlatformInitializer initializer = null) cannot be handled by the Activator.
         */
        public App() : this(null) { }

        /// <summary>
        /// The crash handlers are attached here, before OnStart calls AppCenter.Start, so they are
        /// in place for the first report App Center sends.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer)
        {
            Crashes.SendingErrorReport += SendingErrorReportHandler;
            Crashes.SentErrorReport += SentErrorReportHandler;
            Crashes.FailedToSendErrorReport += FailedToSendErrorReportHandler;

            // Always send data to server about crashes
            Crashes.NotifyUserConfirmation(UserConfirmation.Send);
        }

        /// <summary>
        /// Loads the App's XAML at run time by passing this instance and its type to the
        /// Xamarin.Forms loader.
        /// </summary>
        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(App));
        }

        /// <summary>
        /// Being async void, the awaited navigation finishes after Prism's call to this method has
        /// returned. A cold start returns early; otherwise the timer is reset and each set flag is
        /// handled in turn.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Runs first so XAML resources are loaded before any page is navigated to.
            InitializeComponent();
            _navigationService = NavigationService;

            // A cold start: neither viewer asked to be returned from.
            if (!AppSettings.NavigateToViewer && !AppSettings.NavigateToWalkthroughViewer)
            {
                // "FirstLoad" true marks a cold start for the splash screen; the final true in
                // NavigateAsync asks for an animated transition with the default modal choice.
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("FirstLoad", true);

                NavigationService.NavigateAsync("/SplashScreen", parameters, null, true);
                return;
            }

            // Both viewer paths skip the splash animation and restart the page timeout timer
            // before navigating.
            LoadSplashAnimation = false;
            Container.Resolve<IPageTimeoutService>().ResetTimer();

            // Public Announcement
            if (AppSettings.NavigateToViewer)
            {
                // The flag is cleared before navigating so a later OnInitialized does not resume
                // the same announcement again.
                AppSettings.NavigateToViewer = false;
                var settings = Container.Resolve<ISettings>();

                // Values come from ISettings by key; "MessageId" is passed on under the name
                // "AnnouncementId".
                var messageId = settings.GetValue("MessageId");
                var displayedName = settings.GetValue("DisplayedName");
                var seafarerId = settings.GetValue("SeafarerID");
                var userName = settings.GetValue("UserName");
                var profilePicture = settings.GetValue("ProfilePicture");
                var countryCode = settings.GetValue("CountryCode");
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("AnnouncementId", messageId);
                parameters.Add("DisplayedName", displayedName);
                parameters.Add("SeafarerID", seafarerId);
                parameters.Add("UserName", userName);
                parameters.Add("ProfilePicture", profilePicture);
                parameters.Add("CountryCode", countryCode);

                // The viewer may have forced landscape, so orientation is set back to portrait
                // before the app's own pages return.
                AppSettings.ForceLandscape = false;
                Container.Resolve<IOrientationService>().SetOrientation("Portrait");

                // Goes back to the previous page and hands it these parameters instead of pushing
                // a new page. An App made anew (the activity created again while the process and
                // this flag lived on) has no page to go back to, so it then starts as a cold start.
                if (!(await NavigationService.GoBackAsync(parameters)).Success)
                    await NavigationService.NavigateAsync("/SplashScreen", new NavigationParameters { { "FirstLoad", true } }, null, true);

            }

            // A separate if rather than else: if both flags were set, the announcement path runs
            // first and then this walkthrough navigation.
            if (AppSettings.NavigateToWalkthroughViewer)
            {
                // Cleared before navigating, like NavigateToViewer above.
                AppSettings.NavigateToWalkthroughViewer = false;
                var settings = Container.Resolve<ISettings>();

                var displayedName = settings.GetValue("DisplayedName");
                var seafarerId = settings.GetValue("SeafarerID");
                var firstName = settings.GetValue("FirstName");
                var lastName = settings.GetValue("LastName");
                var userName = settings.GetValue("UserName");
                var profilePicture = settings.GetValue("ProfilePicture");
                // Passed on so the walkthrough page can pick up at the saved position.
                var walkthroughPosition = settings.GetValue("WalkthroughPosition");
                var countryCode = settings.GetValue("CountryCode");

                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("DisplayedName", displayedName);
                parameters.Add("SeafarerID", seafarerId);
                parameters.Add("FirstName", firstName);
                parameters.Add("LastName", lastName);
                parameters.Add("UserName", userName);
                parameters.Add("ProfilePicture", profilePicture);
                parameters.Add("WalkthroughPosition", walkthroughPosition);
                parameters.Add("CountryCode", countryCode);

                AppSettings.ForceLandscape = false;
                Container.Resolve<IOrientationService>().SetOrientation("Portrait");

                // The leading slash makes this an absolute navigation that replaces the stack with
                // a new walkthrough page, unlike the announcement path, which goes back.
                await NavigationService.NavigateAsync("/Walkthrough", parameters);
            }
        }


        /// <summary>
        /// Static so code without an App reference can go back; the false argument turns off the
        /// animation.
        /// </summary>
        public static void GoBack()
        {
            _navigationService.GoBackAsync(null, null, false);
        }

        /// <summary>
        /// Prism calls this before OnInitialized, which is why AppContainer is set here.
        /// </summary>
        protected override void RegisterTypes()
        {
            AppContainer = this.Container;

            // NavigationPage is registered so it can be used by name in navigation URIs.
            Container.RegisterTypeForNavigation<NavigationPage>();

            Container.RegisterTypeForNavigation<SplashScreen, SplashScreenViewModel>();
        }

        protected override void OnStart()
        {
            // Start AppCenter analytics here without getting config values
            AppCenter.Start("android="+androidKey +";ios="+iosKey,
                typeof(Analytics), typeof(Crashes));

            // AppCenterLog.Verbose writes only at this level, so the crash handlers' detail lines
            // depend on it.
            AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;

            // Check if we should send bug reports for past sessions
            Crashes.ShouldProcessErrorReport = ShouldProcess;

            // Start analytics tracking (don't wait for network)
            Analytics.SetEnabledAsync(trackAnalytics);
        }

        protected override void OnSleep()
        {
        }

        /// <summary>
        /// Broadcasts "AppResume" through MessagingCenter for any subscribed page or view model; an
        /// exception thrown by a subscriber is caught here and does not reach the platform.
        /// </summary>
        protected override async void OnResume()
        {
            try
            {
                MessagingCenter.Send<App>(this, "AppResume");
            }
            catch (Exception ex)
            {
                string test = ex.Message;
            }
        }

        /// <summary>
        /// Assigned to Crashes.ShouldProcessErrorReport; returning true lets every stored report be
        /// processed.
        /// </summary>
        bool ShouldProcess(ErrorReport report)
        {
            AppCenterLog.Info(LogTag, "Determining whether to process error report");
            // return false to not process this error
            return true;
        }

        /// <summary>
        /// Builds one string from the exception's message and stack trace followed by those of each
        /// inner exception, outermost first; an exception A wrapping B gives A.Message +
        /// A.StackTrace + B.Message + B.StackTrace. With an else-if, only the Android thread name
        /// is logged if both detail objects are present.
        /// </summary>
        void SendingErrorReportHandler(object sender, SendingErrorReportEventArgs e)
        {
            AppCenterLog.Info(LogTag, "Sending error report");
            var args = e as ErrorReportEventArgs;
            var report = args.Report;

            var message = "";
            if (report.Exception != null)
            {
                Exception innerException = report.Exception.InnerException;
                message = report.Exception.Message + report.Exception.StackTrace;
                while (innerException != null)
                {
                    message = message + innerException.Message + innerException.StackTrace;
                    innerException = innerException.InnerException;
                }
                AppCenterLog.Verbose(LogTag, message, report.Exception);

            }
            else
                AppCenterLog.Verbose(LogTag, "No system exception was found");

            if (report.AndroidDetails != null)
            {
                AppCenterLog.Verbose(LogTag,report.AndroidDetails.ThreadName);
            }
            else if (report.iOSDetails != null)
            {
                AppCenterLog.Verbose(LogTag,report.iOSDetails.ExceptionName);
            }
        }

        /// <summary>
        /// Logs the chain the same way, then calls Crashes.TrackError with the seafarer properties
        /// so the exception is recorded with them. Android and iOS details are checked separately
        /// here, so both are logged if both exist.
        /// </summary>
        void SentErrorReportHandler(object sender, SentErrorReportEventArgs e)
        {
            AppCenterLog.Info(LogTag, "Sent error report");
            var args = e as ErrorReportEventArgs;
            var report = args.Report;
            
            var message = "";
            if (report.Exception != null)
            {
                Exception innerException = report.Exception.InnerException;
                message = report.Exception.Message + report.Exception.StackTrace;
                while (innerException != null)
                {
                    message = message + innerException.Message + innerException.StackTrace;
                    innerException = innerException.InnerException;
                }
                AppCenterLog.Verbose(LogTag, message, report.Exception);
                IDictionary<string, string> properties = GetMobileInformation();
                Crashes.TrackError(report.Exception, properties);
            }
            else
                AppCenterLog.Verbose(LogTag, "No system exception was found");

            if (report.AndroidDetails != null)
            {
                AppCenterLog.Verbose(LogTag, report.AndroidDetails.ThreadName);
            }

            if (report.iOSDetails != null)
            {
                AppCenterLog.Verbose(LogTag, report.iOSDetails.ExceptionName);
            }

        }

        /// <summary>
        /// Same logging and TrackError call as the sent handler, plus a note when the failure
        /// itself carries an exception in e.Exception.
        /// </summary>
        void FailedToSendErrorReportHandler(object sender, FailedToSendErrorReportEventArgs e)
        {
            AppCenterLog.Info(LogTag, "Failed to send error report");
            var args = e as ErrorReportEventArgs;
            var report = args.Report;

            var message = "";
            if (report.Exception != null)
            {
                Exception innerException = report.Exception.InnerException;
                message = report.Exception.Message + report.Exception.StackTrace;
                while (innerException != null)
                {
                    message = message + innerException.Message + innerException.StackTrace;
                    innerException = innerException.InnerException;
                }
                AppCenterLog.Verbose(LogTag, message, report.Exception);
                IDictionary<string, string> properties = GetMobileInformation();
                Crashes.TrackError(report.Exception, properties);
            }
            else
                AppCenterLog.Verbose(LogTag, "No system exception was found");

            if (report.AndroidDetails != null)
            {
                AppCenterLog.Verbose(LogTag, report.AndroidDetails.ThreadName);
            }
            else if (report.iOSDetails != null)
            {
                AppCenterLog.Verbose(LogTag, report.iOSDetails.ExceptionName);
            }
            if (e.Exception != null)
            {
                AppCenterLog.Verbose(LogTag, "There is an exception associated with the failure");
            }
        }

        /// <summary>
        /// Returns an empty dictionary if ISettings cannot be resolved. A missing or unparsable
        /// "IsApplicant" value makes TryParse give false, so the property reads "False"; a stored
        /// "true" in any letter case gives "True".
        /// </summary>
        public IDictionary<string, string> GetMobileInformation()
        {
            var properties = new Dictionary<string, string>();
            var settings = DryIoc.Resolver.Resolve<ISettings>(App.AppContainer);
            if (settings != null)
            {
                properties.Add("ID", settings.GetValue("SeafarerID"));
                bool isApplicant;
                bool.TryParse(settings.GetValue("IsApplicant"), out isApplicant);
                properties.Add("IsApplicant", isApplicant.ToString());
            }
            return properties;
        }
    }
}
