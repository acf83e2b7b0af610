/*
 * Drives a screen that offers two choices, changing the PIN or changing the password. On arrival,
 * OnNavigatingTo copies the user's identity values from the navigation parameters into bindable
 * properties and builds a two-entry list, each entry holding one of the ChangePin or
 * ChangePassword commands. When an entry is tapped, NavigateToPage runs that entry's command. The
 * change PIN, change password and back actions each rebuild the same parameter set from those
 * properties, so the next or previous page gets the user context again. Page is forwarded only
 * when it is not blank, and ApplicantTabIndex only for applicants.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Common.FileServices;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Models;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;

namespace MelviRix.ViewModels.ChangePinPasswordViewModels
{
    public partial class ReplacePinPasswordSelectionViewModel : BaseViewModel
    {

         
        private Common.Utilities.RegexHelper regexHelper;

        /// <summary>
        /// Filled with message texts by InitializeMessages from their message keys.
        /// </summary>
        string OK;
        string ERROR;

        /// <summary>
        /// Bound list of choices, replaced as a whole on each OnNavigatingTo; SetProperty raises
        /// the change notification only when the new list differs.
        /// </summary>
        List<ItemList> _PinPasswordList;
        public List<ItemList> PinPasswordList { get { return _PinPasswordList; } set { SetProperty(ref _PinPasswordList, value); } }

        /// <summary>
        /// Backing fields for commands that are created on first access and then cached, so the
        /// view always binds to the same instance.
        /// </summary>
        DelegateCommand _backCommand;
        DelegateCommand _ChangePin;
        DelegateCommand _ChangePassword;
        DelegateCommand<ItemList> _NavigateToPage;



        private string _DisplayID;
        private bool _IsApplicant;
        private int? _CountryId;
        private DateTime? _BirthDate;
        private string _WelcomeText;
        private string _UserID;
        private string _userNameLocal;
        private string _DisplayName;
        private string _FirstName;
        private string _LastName;
        private string _ProfileImage;
        private string _CountryCode;
        private int StandardLengthPin = 6; // Do not delete. Validation for length of new PIN

        /// <summary>
        /// Filled from the "EmailAddress" and "MobileNumber" parameters but never added to outgoing
        /// parameters; they stay empty when those keys are absent.
        /// </summary>
        string userEmail = string.Empty;
        string userMobileNumber = string.Empty;

        public ReplacePinPasswordSelectionViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            MelviRix.Helpers.IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
            ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {

            // Recorded each time the view model is constructed, not each time the page is shown.
            regexHelper = new Common.Utilities.RegexHelper();
            Analytics.TrackEvent("Change Pin and Password page has been accessed");
        }

        private void InitializeMessages()
        {
            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            ERROR = MessageHelperService.GetMessage("MESSAGE_INFO_002");
        }

        public string TemplateTitle
        {
            get
            {
                return "CHANGE PIN & PASSWORD";
            }
        }

        public string TemplateBackButton
        {
            get
            {
                return "\uF111";
            }
        }

        /// <summary>
        /// The ?? pattern builds each command on the first getter call and returns the stored one
        /// afterwards.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));
        public DelegateCommand ChangePin => _ChangePin ?? (_ChangePin = new DelegateCommand(ExecuteChangePinCommand));
        public DelegateCommand ChangePassword => _ChangePassword ?? (_ChangePassword = new DelegateCommand(ExecuteChangePasswordCommand));
        public DelegateCommand<ItemList> NavigateToPage => _NavigateToPage ?? (_NavigateToPage = new DelegateCommand<ItemList>(ExecuteNavigateToPage));

        /// <summary>
        /// Runs whatever command the tapped entry carries, so the list decides the target page. A
        /// null item or a null ItemCommand throws a NullReferenceException here.
        /// </summary>
        private void ExecuteNavigateToPage (ItemList item)
        {
            item.ItemCommand.Execute();
        }

         /// <summary>
         /// Travels under the "PageNavigation" key in both directions and is dropped from outgoing
         /// parameters when null or whitespace.
         /// </summary>
         public string Page { get; set; }

        public string DisplayID { get { return _DisplayID; } set { SetProperty(ref _DisplayID, value); } }

        public bool IsApplicant { get { return _IsApplicant; } set { SetProperty(ref _IsApplicant, value); } }

        public int? CountryId { get { return _CountryId; } set { SetProperty(ref _CountryId, value); } }

        public DateTime? BirthDate { get { return _BirthDate; } set { SetProperty(ref _BirthDate, value); } }

        public string WelcomeText { get { return _WelcomeText; } set { SetProperty(ref _WelcomeText, value); } }

        public string UserID { get { return _UserID; } set { SetProperty(ref _UserID, value); } }
        public string userNameLocal { get { return _userNameLocal; } set { SetProperty(ref _userNameLocal, value); } }

        public string DisplayName { get { return _DisplayName; } set { SetProperty(ref _DisplayName, value); } }

        public string FirstName { get { return _FirstName; } set { SetProperty(ref _FirstName, value); } }

        public string LastName { get { return _LastName; } set { SetProperty(ref _LastName, value); } }

        public string ProfileImage { get { return _ProfileImage; } set { SetProperty(ref _ProfileImage, value); } }

        public string CountryCode { get { return _CountryCode; } set { SetProperty(ref _CountryCode, value); } }

        /// <summary>
        /// Read and forwarded only while IsApplicant is true; otherwise it keeps whatever value it
        /// last had.
        /// </summary>
        public int ApplicantTabIndex { get; set; }

        /// <summary>
        /// The key names match those OnNavigatingTo reads, for example "SeafarerID" carries UserID
        /// and "DisplayedName" carries DisplayName. NavigateAsync is not awaited, so this method
        /// returns before navigation finishes.
        /// </summary>
        private void ExecuteChangePinCommand()
        {
            var parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", userNameLocal);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("IsApplicant", IsApplicant); // Do not delete. FOR MENU DISPLAY
            parameters.Add("DisplayID", DisplayID);
            if (!string.IsNullOrWhiteSpace(Page)) { parameters.Add("PageNavigation", Page); }
            if (IsApplicant) { parameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex); } // FOR APPLICANT

            NavigationService.NavigateAsync("ChangePin", parameters);
        }

        /// <summary>
        /// Builds the same parameter set as the change PIN action and differs only in the target
        /// page name. A key added to one of the three builders has to be added to the others to
        /// keep them in step.
        /// </summary>
        private void ExecuteChangePasswordCommand()
        {
            var parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", userNameLocal);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("IsApplicant", IsApplicant); // Do not delete. FOR MENU DISPLAY
            parameters.Add("DisplayID", DisplayID);
            if (!string.IsNullOrWhiteSpace(Page)) { parameters.Add("PageNavigation", Page); }
            if (IsApplicant) { parameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex); } // FOR APPLICANT
            NavigationService.NavigateAsync("ChangePassword", parameters);
        }

        /// <summary>
        /// Hands the full user context to GoBackAsync, so the page returned to receives the same
        /// keys a forward navigation would pass.
        /// </summary>
        private void BackToPreviousPage()
        {
            var parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", userNameLocal);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("IsApplicant", IsApplicant); // Do not delete. FOR MENU DISPLAY
            parameters.Add("DisplayID", DisplayID);
            if (!string.IsNullOrWhiteSpace(Page)) { parameters.Add("PageNavigation", Page); }
            if (IsApplicant) { parameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex); } // FOR APPLICANT
            NavigationService.GoBackAsync(parameters);
        }

       

        /// <summary>
        /// Adds nothing beyond the base handling.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Resets IsApplicant before reading the keys, so a missing "IsApplicant" key means
        /// non-applicant rather than a stale earlier value. The other properties keep their
        /// previous values when their keys are absent. Each cast is direct, so a value of another
        /// type throws InvalidCastException, and a null "UserCountryId" fails the int cast.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            IsApplicant = false;

            if (parameters.ContainsKey("UserName"))
            { userNameLocal = (string)parameters["UserName"]; }

            if (parameters.ContainsKey("SeafarerID"))
            { UserID = (string)parameters["SeafarerID"]; }

            if (parameters.ContainsKey("FirstName"))
            { FirstName = (string)parameters["FirstName"]; }

            if (parameters.ContainsKey("LastName"))
            { LastName = (string)parameters["LastName"]; }

            if (parameters.ContainsKey("DisplayedName"))
            { DisplayName = (string)parameters["DisplayedName"]; }

            if (parameters.ContainsKey("CountryCode"))
            { CountryCode = (string)parameters["CountryCode"]; }

            if (parameters.ContainsKey("EmailAddress"))
            { userEmail = (string)parameters["EmailAddress"]; }

            if (parameters.ContainsKey("MobileNumber"))
            { userMobileNumber = (string)parameters["MobileNumber"]; }

            if (parameters.ContainsKey("UserCountryId"))
            { CountryId = (int)parameters["UserCountryId"]; }

            if (parameters.ContainsKey("ProfilePicture"))
            { ProfileImage = (string)parameters["ProfilePicture"]; }

            if (parameters.ContainsKey("IsApplicant"))
            { IsApplicant = (bool)parameters["IsApplicant"]; }

            if (parameters.ContainsKey("DisplayID"))
            { DisplayID = (string)parameters["DisplayID"]; }

            if (parameters.ContainsKey("PageNavigation"))
            { Page = (string)parameters["PageNavigation"]; }

            // Must run after IsApplicant is set. With IsApplicant true and an index of 2,
            // ApplicantTabIndex becomes 2; with it false, the key is ignored even if present.
            if (IsApplicant)
            { if (parameters.ContainsKey("ApplicantMainMenuTabIndex")) { ApplicantTabIndex = (int)parameters["ApplicantMainMenuTabIndex"]; } }

            // Rebuilt on every arrival. Both entries share the same icon, and their commands are
            // the cached ChangePin and ChangePassword instances.
            PinPasswordList = new List<ItemList>
            {
                new ItemList {Icon = "\uF20C", Title = "CHANGE PIN", ItemCommand = ChangePin}, // ITEM DESCRIPTION
                new ItemList {Icon = "\uF20C", Title = "CHANGE PASSWORD", ItemCommand = ChangePassword}, // ITEM DESCRIPTION
            };
            // Looked up again on every arrival rather than once in the constructor.
            WelcomeText = MessageHelperService.GetMessage("ACTIVATION_INFO_LABEL_001");
        }

    }
}
