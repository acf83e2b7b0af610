/*
 * Runs a PIN check screen. On arrival it copies the user's identity fields from the navigation
 * parameters, checks connectivity and clears the entered PIN. On submit, the PIN is compared with
 * the one returned by PinStorage. A match forwards the identity fields to the page named by the
 * PageNavigation parameter. A mismatch shows an error and clears the entry. The back command
 * returns the same fields to the previous page. The submit command's enabled state is re-checked
 * on every Pin assignment, and the mask command flips IsPassPin1 together with its icon.
 */
using MelviRix.Common;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using Prism.Navigation;
using Prism.Services;
using System;
using MelviRix.Common.Utilities;
using Prism.Commands;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using Document = MelviRix.Entities.Document;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.ChangePinPasswordViewModels
{
    public class PINVerificationViewModel : BaseViewModel, INavigationAware
    {


        /// <summary>
        /// Used only by CanExecutePinSubmit to test the format of Pin.
        /// </summary>
        private RegexHelper regexHelper;

        /// <summary>
        /// Queried once per arrival, in OnNavigatingTo, before the PIN field is cleared.
        /// </summary>
        readonly INetworkConnectivity _networkConnectivity;
        public PINVerificationViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService,IPicture picture, INetworkConnectivity networkConnectivity)
             : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            regexHelper = new RegexHelper();
            _networkConnectivity = networkConnectivity;
            // Fires once for each construction of this view model.
            Analytics.TrackEvent("User PIN input Page has been accessed");
        }

        /// <summary>
        /// Called at the start of OnNavigatingTo, so OK already holds its label when the offline
        /// alert in that method uses it.
        /// </summary>
        private void InitializeMessages()
        {
            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            ERROR = MessageHelperService.GetMessage("MESSAGE_INFO_002");
        }
        public string TemplateTitle => "PIN VERIFICATION";

        public string TemplateBackButton => "\uF111";



        private string _DisplayID;

        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        private bool _IsApplicant;
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        /// <summary>
        /// Button label for alerts; filled by InitializeMessages.
        /// </summary>
        private string OK;

        private string ERROR;

        private int? _CountryId;
        public int? CountryId
        {
            get { return _CountryId; }
            set { SetProperty(ref _CountryId, value); }
        }
        private DateTime? _BirthDate;
        public DateTime? BirthDate
        {
            get { return _BirthDate; }
            set { SetProperty(ref _BirthDate, value); }
        }

        private bool? _IsFromRecoverAccount;
        public bool? IsFromRecoverAccount
        {
            get { return _IsFromRecoverAccount; }
            set { SetProperty(ref _IsFromRecoverAccount, value); }
        }

        private string _WelcomeText;
        public string WelcomeText
        {
            get { return _WelcomeText; }
            set { SetProperty(ref _WelcomeText, value); }
        }

        private bool _backVisibility;
        public bool BackVisibility
        {
            get { return _backVisibility; }
            set { SetProperty(ref _backVisibility, value); }
        }

        private bool _IsFromOTP;
        public bool IsFromOTP
        {
            get { return _IsFromOTP; }
            set { SetProperty(ref _IsFromOTP, value); }
        }

        /// <summary>
        /// Name of the page to open after a correct PIN. OnNavigatingTo resets it to empty and then
        /// fills it from PageNavigation. Both navigation methods forward it only when it is not
        /// blank.
        /// </summary>
        public string Page { get; set; }

        private string _iconText1 = "\uF1D4";
        public string IconText1
        {
            get { return this._iconText1; }
            set { SetProperty(ref _iconText1, value); }
        }

        /// <summary>
        /// Starts true, paired with the initial IconText1 value; MaskCommand_Pin1 always changes
        /// both together so icon and mask state stay in step.
        /// </summary>
        private bool _IsPassPin1 = true;
        public bool IsPassPin1
        {
            get { return this._IsPassPin1; }
            set
            {
                SetProperty(ref _IsPassPin1, value);
                MaskCommand_Pin1Command.RaiseCanExecuteChanged();
            }
        }

        DelegateCommand _MaskCommand_Pin1Command;
        public DelegateCommand MaskCommand_Pin1Command =>
               _MaskCommand_Pin1Command ?? (_MaskCommand_Pin1Command = new DelegateCommand(MaskCommand_Pin1));

        private string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        private string _userNameLocal;
        public string userNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }

        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }

        private string _FirstName;
        public string FirstName
        {
            get { return _FirstName; }
            set { SetProperty(ref _FirstName, value); }
        }

        private string _LastName;
        public string LastName
        {
            get { return _LastName; }
            set { SetProperty(ref _LastName, value); }
        }

        private string _ProfileImage;
        public string ProfileImage
        {
            get { return _ProfileImage; }
            set { SetProperty(ref _ProfileImage, value); }
        }

        private string _CountryCode;
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }

        string userEmail = string.Empty;
        string userMobileNumber = string.Empty;

        private string _Pin;
        /// <summary>
        /// Upper bound on PIN length, applied in the Pin setter.
        /// </summary>
        private readonly int StandardLengthPin = 6;
        public string Pin
        {
            get
            {
                return _Pin;
            }

            set
            {

                // If the stored PIN is non-empty and differs from the new value, the value is
                // stored as given. Otherwise (stored PIN null or empty, or the same value again),
                // it is stored and then cut to its first six characters. For example, pasting
                // "12345678" into an empty field leaves "123456". The cut writes the field
                // directly, so no change notification is raised for the shortened text.
                if (_Pin != value && !string.IsNullOrEmpty(_Pin))
                {
                    SetProperty(ref _Pin, value);

                }
                else
                {
                    SetProperty(ref _Pin, value);
                    if (_Pin.Length > StandardLengthPin)
                    {
                        _Pin = _Pin.Substring(0, 6);
                    }
                }
                // Runs after every assignment, including the clears on arrival and after a wrong
                // PIN, so the submit button always reflects the current text.
                PinSubmitCommand.RaiseCanExecuteChanged();
            }

        }

        public int ApplicantTabIndex { get; set; }

        private async void ShowErrorPin()
        {
            await PageDialogService.DisplayAlertAsync(string.Empty, "Please provide a valid PIN.", OK);
        }

        /// <summary>
        /// Created on first access; enabled only while CanExecutePinSubmit returns true.
        /// </summary>
        public DelegateCommand PinSubmitCommand => _PinSubmitCommand ?? (_PinSubmitCommand = new DelegateCommand(ExecutePINVerify, CanExecutePinSubmit));

        DelegateCommand _PinSubmitCommand;

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand
        {
            get
            {
                return _backCommand
                  ?? (_backCommand = new DelegateCommand(BackToPreviousPage));
            }
        }

        /// <summary>
        /// Sends the identity fields back so the previous page can restore its state. Optional keys
        /// are added only when set: PageNavigation when Page is not blank, the applicant flag and
        /// tab index only when IsApplicant is true, and UserCountryId only when CountryId has a
        /// value.
        /// </summary>
        private void BackToPreviousPage()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", userNameLocal);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            if (!string.IsNullOrWhiteSpace(Page))
            {
                parameters.Add("PageNavigation", Page);
            }

            if (IsApplicant)
            {
                parameters.Add("IsApplicant", IsApplicant);
                parameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
            }

            if (CountryId != null)
            {
                parameters.Add("UserCountryId", CountryId);
            }

            #pragma warning disable 4014
            NavigationService.GoBackAsync(parameters);
            #pragma warning restore 4014
        }

        /// <summary>
        /// Each call swaps both the icon and the mask flag, so two calls restore the starting
        /// state.
        /// </summary>
        private void MaskCommand_Pin1()
        {
            if (IsPassPin1)
            {
                IconText1 = "\uF1D5";
                IsPassPin1 = false;
            }
            else
            {
                IconText1 = "\uF1D4";
                IsPassPin1 = true;
            }

        }

        /// <summary>
        /// An async void command handler: exceptions after the first await are not seen by the
        /// caller. IsBusy stays true while the mismatch alert is open.
        /// </summary>
        private async void ExecutePINVerify()
        {
            // The alert below uses these local lookups rather than the fields of the same names.
            string OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string ERROR = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            IsBusy = true;
            // Plain ordinal string equality against the stored PIN. On a match, navigation is
            // started but not awaited, so IsBusy is cleared right after it starts.
            if (Pin == PinStorage.RetrievePIN())
            {
                ExecutePinPasswordSelection();
            }
            else
            {
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_004"), OK);
                Analytics.TrackEvent("Invalid Pin");
                // Clearing Pin makes CanExecutePinSubmit fail, which disables submit until new
                // input arrives.
                Pin = string.Empty;
            }
            IsBusy = false;
        }

        DelegateCommand _replacePasswordPinSelection;
        /// <summary>
        /// Runs the same forward navigation as a correct PIN, with no PIN comparison.
        /// </summary>
        public DelegateCommand ReplacePasswordPinSelection =>
            _replacePasswordPinSelection ?? (_replacePasswordPinSelection = new DelegateCommand(ExecutePinPasswordSelection));

        /// <summary>
        /// Unlike BackToPreviousPage, it adds DisplayedName and ProfilePicture, and it never adds
        /// UserCountryId.
        /// </summary>
        private void ExecutePinPasswordSelection()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", userNameLocal);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            if (!string.IsNullOrWhiteSpace(Page))
            {
                parameters.Add("PageNavigation", Page);
            }

            if (IsApplicant)
            {
                parameters.Add("IsApplicant", IsApplicant);
                parameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
            }

            // Page is the target name; the returned task is not awaited.
            NavigationService.NavigateAsync(Page, parameters);
        }

        private bool CanExecutePinSubmit()
        {
            // Submit is disabled for a null or empty Pin, or when regexHelper.isPinNumber rejects
            // it.
            if (string.IsNullOrEmpty(Pin) || !regexHelper.isPinNumber(Pin))
            {
                return false;
            }
            return true;
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {

            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {

            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Called by Prism before the page appears; async void, so the caller does not wait for the
        /// offline alert. IsApplicant and Page are reset first so values from an earlier visit do
        /// not carry over when their keys are absent. The other fields keep their previous values
        /// when their key is missing.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {         
            base.OnNavigatingTo(parameters);

            InitializeMessages();

            IsApplicant = false;
            Page = string.Empty;

            // Each value is cast directly: a value of another type throws InvalidCastException,
            // and a null under IsApplicant or ApplicantMainMenuTabIndex fails to unbox.
            if (parameters.ContainsKey("UserName"))
            {
                userNameLocal = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("EmailAddress"))
            {
                userEmail = (string)parameters["EmailAddress"];
            }

            if (parameters.ContainsKey("MobileNumber"))
            {
                userMobileNumber = (string)parameters["MobileNumber"];
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("PageNavigation"))
            {
                Page = (string)parameters["PageNavigation"];
            }

            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }

            // When offline, the alert is awaited and then back navigation is started. The method
            // still goes on to clear Pin and set WelcomeText afterwards.
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                BackToPreviousPage();
            }

            // Clearing here leaves submit disabled until the user types a PIN that passes
            // CanExecutePinSubmit.
            Pin = string.Empty;
            WelcomeText = MessageHelperService.GetMessage("ACTIVATION_INFO_LABEL_001");

        }
    }
}
