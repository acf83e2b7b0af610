using MelviRix.Common.Common;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.IServices;
using MelviRix.Managers;
using MelviRix.Services;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Realms;
using System;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;

namespace MelviRix
{
    public partial class App : PrismApplication
    {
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

        public App(IPlatformInitializer initializer) : base(initializer) { }

        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(App));
        }

        /// <summary>
        /// async void, because Prism calls this as a void override; an exception from either
        /// navigation call goes to the synchronization context, not to a caller.
        /// </summary>
        protected override async void OnInitialized()
        {
            LoadSplashAnimation = false;
            Container.Resolve<IPageTimeoutService>().ResetTimer();

            // Public Announcement
            if (Common.AppSettings.NavigateToViewer)
            {
                // The flag is cleared before anything is awaited, so a later OnInitialized does
                // not open the announcement a second time.
                Common.AppSettings.NavigateToViewer = false;
                var settings = Container.Resolve<ISettings>();

                var messageId = settings.GetValue("MessageId");
                var displayedName = settings.GetValue("DisplayedName");
                var seafarerId = settings.GetValue("SeafarerID");
                var userName = settings.GetValue("UserName");
                var profilePicture = settings.GetValue("ProfilePicture");
                var countryCode = settings.GetValue("CountryCode");
                NavigationParameters parameters = new NavigationParameters();
                // The stored "MessageId" is handed over under the key "AnnouncementId".
                parameters.Add("AnnouncementId", messageId);
                parameters.Add("DisplayedName", displayedName);
                parameters.Add("SeafarerID", seafarerId);
                parameters.Add("UserName", userName);
                parameters.Add("ProfilePicture", profilePicture);
                parameters.Add("CountryCode", countryCode);

                Common.AppSettings.ForceLandscape = false;
                Container.Resolve<IOrientationService>().SetOrientation("Portrait");

                // Goes back to the previous page and hands it these parameters instead of pushing
                // a new page.
                await NavigationService.GoBackAsync(parameters);

            }

            // This is a separate check, not an else, so with both flags set the walkthrough
            // navigation runs after the announcement one.
            if (Common.AppSettings.NavigateToWalkthroughViewer)
            {
                // Cleared before the await so the walkthrough opens only once per request.
                Common.AppSettings.NavigateToWalkthroughViewer = false;
                var settings = Container.Resolve<ISettings>();

                var displayedName = settings.GetValue("DisplayedName");
                var seafarerId = settings.GetValue("SeafarerID");
                var firstName = settings.GetValue("FirstName");
                var lastName = settings.GetValue("LastName");
                var userName = settings.GetValue("UserName");
                var profilePicture = settings.GetValue("ProfilePicture");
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

                Common.AppSettings.ForceLandscape = false;
                Container.Resolve<IOrientationService>().SetOrientation("Portrait");

                // The leading "/" makes this an absolute Prism URI, which replaces the whole
                // navigation stack.
                await NavigationService.NavigateAsync("/Walkthrough", parameters);
            }
        }
    }
}
