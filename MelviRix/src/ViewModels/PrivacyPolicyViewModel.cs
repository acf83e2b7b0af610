/*
 * Shows the privacy policy in a web view and holds on to the caller's user details so it can hand
 * them back on leaving. The constructor sends an analytics event, sets IsBusy and points
 * PrivacyPolicyURL at a fixed address. The web view's navigated command clears IsBusy.
 * OnNavigatingTo copies whichever user keys arrive into fields and properties, and BackCommand
 * sends all eight keys back through GoBackAsync, so the previous page gets its details again.
 */
using System;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Backs the privacy policy page opened from the crew side menu: a web view of the policy under
    /// the navigation bar, busy until the page has loaded.
    /// </summary>
    public class PrivacyPolicyViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Fixed address of the policy page, assigned to PrivacyPolicyURL once in the constructor.
        /// </summary>
        private string seafarerURLValue = "https://app-storage.example/terms/PrivacyPolicy.html";

        /// <summary>
        /// These four are received on navigation and only passed back on return; being private, the
        /// view cannot bind to them.
        /// </summary>
        private string userName = string.Empty;
        private string firstName = string.Empty;
        private string lastName = string.Empty;
        private string countryCode = string.Empty;

        public PrivacyPolicyViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IMessageHelper messageHelperService, INotificationManager notificationManager)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            // Sends an App Center analytics event each time an instance is created.
            Analytics.TrackEvent("Privacy Policy page has been accessed");
            // Loading until the web view reports that the page has been navigated to.
            IsBusy = true;
            PrivacyPolicyURL = seafarerURLValue;
        }

        private string _privacyPolicyurl;
        public string PrivacyPolicyURL
        {
            get { return _privacyPolicyurl; }
            set { SetProperty(ref _privacyPolicyurl, value); }
        }

        /// <summary>
        /// Handed in by the web view (OneWayToSource); calling it reloads the page.
        /// </summary>
        public Action Refresh { get; set; }

        /// <summary>
        /// DisplayName, UserID, DisplayID and ProfileImage are bindable, unlike the private fields
        /// above, and all eight values go back on return.
        /// </summary>
        string _displayName;
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        string _userID;
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }

        string _displayID;
        public string DisplayID
        {
            get => _displayID;
            set => SetProperty(ref _displayID, value);
        }

        string _profileImage;
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        /// <summary>
        /// Fixed title text for the page's bar template.
        /// </summary>
        public string TemplateTitle => "PRIVACY POLICY, T&Cs";

        public string TemplateBackButton => "\uf111";

        private DelegateCommand _webViewNavigated;
        public DelegateCommand WebViewNavigated => _webViewNavigated ?? (_webViewNavigated = new DelegateCommand(ExecuteWebViewNavigated));

        /// <summary>
        /// Ends the loading state set in the constructor; nothing in this class sets IsBusy to true
        /// again, so a reload through Refresh shows no loading state.
        /// </summary>
        private void ExecuteWebViewNavigated()
        {
            IsBusy = false;
        }

        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        async void ExecuteBackCommand()
        {
            // Keys that never arrived are still sent: null for the properties and an empty string
            // for the private fields, because that is how each starts.
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", userName);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("FirstName", firstName);
            parameters.Add("LastName", lastName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", countryCode);
            parameters.Add("DisplayID", DisplayID);
            // Uses plain GoBackAsync because this is a page, not a popup.
            await NavigationService.GoBackAsync(parameters);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Every key is optional, and a missing one leaves the earlier value. Each value is
            // cast to string, so callers must pass strings.
            if (parameters.ContainsKey("UserName"))
                userName = (string)parameters["UserName"];
            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];
            if (parameters.ContainsKey("FirstName"))
                firstName = (string)parameters["FirstName"];
            if (parameters.ContainsKey("LastName"))
                lastName = (string)parameters["LastName"];
            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];
            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];
            if (parameters.ContainsKey("CountryCode"))
                countryCode = (string)parameters["CountryCode"];
            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];
        }
    }
}
