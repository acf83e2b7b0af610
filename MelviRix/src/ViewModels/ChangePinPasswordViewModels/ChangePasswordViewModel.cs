using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.APIService.UserService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Common.Utilities;
using MelviRix.Entities;
using MelviRix.Helpers;
using MelviRix.Helpers.ValueHelpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserAuthentication;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.ChangePinPasswordViewModels
{
    /// <summary>
    /// View model of the change password page
    /// </summary>
    public class ChangePasswordViewModel : BaseViewModel, INavigationAware
    {
        #region Fields

        /// <summary>
        /// The services are held in fields for the submit flow. The remaining constructor arguments
        /// go only to the base view model.
        /// </summary>
        private IUserApiService _userApiService;
        private IValueHelper _valueHelper;
        private IUserAuthenticationManager _userAuthenticationManager;
        private INetworkConnectivity _networkConnectivity;
        private RegexHelper regexHelper;
        /// <summary>
        /// This is the length that entries on an empty field are cut to in the Password1 and
        /// Password2 setters.
        /// </summary>
        private int StandardLengthPassword = 6;

        private string userEmail = string.Empty;
        private string userMobileNumber = string.Empty;

        private DelegateCommand _MaskCommand_Password1Command;
        private DelegateCommand _MaskCommand_Password2Command;
        private DelegateCommand _PasswordSubmitCommand;
        private DelegateCommand _backCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of change password view models
        /// </summary>
        /// <param name="navigationService">Service for navigating to other pages</param>
        /// <param name="pageDialogService">Dialog service for generating dialogs</param>
        /// <param name="messageHelperService">Message service for getting sentences for the application based on the language settings</param>
        /// <param name="notificationManager">Notification service for interacting with notification test page</param>
        /// <param name="networkConnectivity">Network service for check the availability of connection</param>
        /// <param name="conversationManager">Conversation manager for gathering conversation data from API's</param>
        /// <param name="announcementManager">Announcement manager for gathering announcement data from API's</param>
        /// <param name="pinStorage">Pin storage for validating the presence PIN in the local storage</param>
        /// <param name="settings">Settings service for interacting with the application</param>
        /// <param name="userApiService">API service the changing password service</param>
        /// <param name="userAuthenticationManager">Authentication service for changing password</param>
        /// <param name="notificationRegistrationService">Notification registration service for registering the device for notification</param>
        /// <param name="pageTimeoutService">Page timeout service for informing the user when the connection is timed out</param>
        /// <param name="valueHelper">Helper service for validating password</param>
        /// <param name="picture">Picture service for generating images based on Unicode</param>
        public ChangePasswordViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, INetworkConnectivity networkConnectivity, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, IUserApiService userApiService, IUserAuthenticationManager userAuthenticationManager, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IValueHelper valueHelper, IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _userAuthenticationManager = userAuthenticationManager;
            _valueHelper = valueHelper;
            _userApiService = userApiService;
            _networkConnectivity = networkConnectivity;
            regexHelper = new RegexHelper();
            // An analytics event is recorded each time this view model is built, which is once per
            // page visit.
            Analytics.TrackEvent("Change Password page has been accessed");
        }

        #endregion

        #region Properties and Backing Field

        /// <summary>
        /// These fields hold the initial icon glyphs and must match the values the mask toggles
        /// switch between.
        /// </summary>
        private string _iconText1 = "\uf1d4";
        private string _iconText2 = "\uf1d4";

        public string TemplateTitle => "CHANGE PASSWORD";

        /// <summary>
        /// For getting icon text for back page button
        /// </summary>
        public string TemplateBackButton => "\uf111";

        /// <summary>
        /// For getting <see cref="MaskCommand_Password1Command"/> and assigning execution
        /// </summary>
        public DelegateCommand MaskCommand_Password1Command => _MaskCommand_Password1Command ?? (_MaskCommand_Password1Command = new DelegateCommand(MaskCommand_Password1));

        /// <summary>
        /// For getting <see cref="MaskCommand_Password2Command"/> and assigning execution
        /// </summary>
        public DelegateCommand MaskCommand_Password2Command => _MaskCommand_Password2Command ?? (_MaskCommand_Password2Command = new DelegateCommand(MaskCommand_Password2));

        /// <summary>
        /// For getting <see cref="PasswordSubmitCommand"/> and assigning execution
        /// </summary>
        public DelegateCommand PasswordSubmitCommand => _PasswordSubmitCommand ?? (_PasswordSubmitCommand = new DelegateCommand(ExecutePasswordChangeCommand, CanExecutePasswordChangeCommand));

        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));

        public string Page { get; set; }

        private string _DisplayID;
        /// <summary>
        /// The display id of the seafarer
        /// </summary>
        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }

        private bool _IsApplicant;
        /// <summary>
        /// The page is being accessed by the applicant or by the seafarer
        /// </summary>
        public bool IsApplicant
        {
            get => _IsApplicant;
            set => SetProperty(ref _IsApplicant, value);
        }

        private string _UserID;
        /// <summary>
        /// The user id of the applicant or seafarer
        /// </summary>
        public string UserID
        {
            get => _UserID;
            set => SetProperty(ref _UserID, value);
        }

        private string _userNameLocal;
        /// <summary>
        /// The username of the applicant or seafarer
        /// </summary>
        public string userNameLocal
        {
            get => _userNameLocal;
            set => SetProperty(ref _userNameLocal, value);
        }

        private string _DisplayName;
        /// <summary>
        /// The displayname applicant or seafarer
        /// </summary>
        public string DisplayName
        {
            get => _DisplayName;
            set => SetProperty(ref _DisplayName, value);
        }

        private string _FirstName;
        /// <summary>
        /// The firstname of the applicant or seafarer
        /// </summary>
        public string FirstName
        {
            get => _FirstName;
            set => SetProperty(ref _FirstName, value);
        }

        private string _LastName;
        /// <summary>
        /// The lastname of the applicant or seafarer
        /// </summary>
        public string LastName
        {
            get => _LastName;
            set => SetProperty(ref _LastName, value);
        }

        private string _ProfileImage;
        /// <summary>
        /// The profile image of the applicant or seafarer
        /// </summary>
        public string ProfileImage
        {
            get => _ProfileImage;
            set => SetProperty(ref _ProfileImage, value);
        }

        private string _CountryCode;
        /// <summary>
        /// The country code of the applicant or seafarer
        /// </summary>
        public string CountryCode
        {
            get => _CountryCode;
            set => SetProperty(ref _CountryCode, value);
        }

        #region Change Password Value Properties

        private string _Password1;
        /// <summary>
        /// New password of the applicant or seafarer
        /// </summary>
        public string Password1
        {
            get => _Password1;
            set
            {
                // Only an entry made while the field is empty (or equal to its current value) is
                // cut to six characters. Once the field holds text, later changes are stored in
                // full. For example, pasting "abcdefgh" into an empty field stores "abcdef".
                if (_Password1 != value && !string.IsNullOrEmpty(_Password1))
                    SetProperty(ref _Password1, value);
                else
                {
                    SetProperty(ref _Password1, value);

                    if (_Password1.Length > StandardLengthPassword)
                    {
                        // The shortened value goes through SetProperty so the screen shows what
                        // is stored.
                        SetProperty(ref _Password1, _Password1.Substring(0, 6));
                    }
                }

                // Either field changing can flip whether submit is allowed, so the command
                // re-queries CanExecutePasswordChangeCommand on every set.
                PasswordSubmitCommand.RaiseCanExecuteChanged();
            }
        }

        private int? _CountryId;
        /// <summary>
        /// The country id of the applicant or seafarer
        /// </summary>
        public int? CountryId
        {
            get => _CountryId;
            set => SetProperty(ref _CountryId, value);
        }

        private DateTime? _BirthDate;
        /// <summary>
        /// The birthdate of the applicant or seafarer
        /// </summary>
        public DateTime? BirthDate
        {
            get => _BirthDate;
            set => SetProperty(ref _BirthDate, value);
        }

        private string _Password2;
        /// <summary>
        /// The confirm password of the applicant or seafarer
        /// </summary>
        public string Password2
        {
            get => _Password2;
            set
            {
                // This follows the same rule as Password1: only an entry made while the field is
                // empty is cut to six characters.
                if (_Password2 != value && !string.IsNullOrEmpty(_Password2))
                    SetProperty(ref _Password2, value);
                else
                {
                    SetProperty(ref _Password2, value);

                    if (_Password2.Length > StandardLengthPassword)
                    {
                        SetProperty(ref _Password2, _Password2.Substring(0, 6));
                    }
                }
                // Confirm-password edits also gate the submit command, which needs both fields to
                // be non-empty.
                PasswordSubmitCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Both fields start masked. Each toggle flips this flag together with its icon glyph.
        /// </summary>
        private bool _IsPassPassword1 = true;
        /// <summary>
        /// The property that masks contents of the password text
        /// </summary>
        public bool IsPassPassword1
        {
            get => _IsPassPassword1;
            set
            {
                SetProperty(ref _IsPassPassword1, value);
                MaskCommand_Password1Command.RaiseCanExecuteChanged();
            }
        }

        private bool _IsPassPassword2 = true;
        /// <summary>
        /// The property that masks contents of the confirm password text
        /// </summary>
        public bool IsPassPassword2
        {
            get => _IsPassPassword2;
            set
            {
                SetProperty(ref _IsPassPassword2, value);
                MaskCommand_Password2Command.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Method that toggles masking of contents of the password text, change icon based on the state, and change state of the <see cref="IsPassPassword1"/>
        /// </summary>
        private void MaskCommand_Password1()
        {
            // The icon and the mask flag change together, so the glyph always reflects the current
            // state.
            if (IsPassPassword1)
            {
                IconText1 = "\uf1d5";
                IsPassPassword1 = false;
            }
            else
            {
                IconText1 = "\uf1d4";
                IsPassPassword1 = true;
            }
        }

        /// <summary>
        /// Method that toggles masking of contents of the confirm password text, change icon based on the state, and change state of the <see cref="IsPassPassword2"/>
        /// </summary>
        private void MaskCommand_Password2()
        {
            if (IsPassPassword2)
            {
                IconText2 = "\uf1d5";
                IsPassPassword2 = false;
            }
            else
            {
                IconText2 = "\uf1d4";
                IsPassPassword2 = true;
            }
        }

        /// <summary>
        /// The icon text for the show hide password
        /// </summary>
        public string IconText1
        {
            get => _iconText1;
            set => SetProperty(ref _iconText1, value);
        }

        /// <summary>
        /// The icon text for the show hide confirm password
        /// </summary>
        public string IconText2
        {
            get => _iconText2;
            set
            {
                SetProperty(ref _iconText2, value);
                // Only the confirm-password icon re-queries its command. Neither mask command has
                // a CanExecute, so the call has no effect on enabling.
                MaskCommand_Password2Command.RaiseCanExecuteChanged();
            }
        }

        private bool _IsBusy = false;
        /// <summary>
        /// Property for preventing button of this page being clickable while the background process is still running
        /// </summary>
        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }


        #endregion

        #region Applicant

        /// <summary>
        /// Property for checking the index of the applicant tab
        /// </summary>
        public int ApplicantTabIndex { get; set; }

        #endregion

        #endregion

        #region Command Execution Methods

        /// <summary>
        /// Method for <see cref="PasswordSubmitCommand"/> execution
        /// </summary>
        private async void ExecutePasswordChangeCommand()
        {
            // This localized text is used as the dismiss-button label of every alert in this
            // method.
            var valErrorForm = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            // IsBusy is set before any await, so the page can block a second tap while the network
            // check and the alerts run.
            IsBusy = true;

            // Connectivity is checked before the passwords are compared. With no connection, the
            // page shows an alert and goes back without touching the entered passwords.
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), valErrorForm);
                await NavigationService.GoBackAsync();
            }
            else if (Password1 == Password2)
            {
                try
                {
                    // The strength check runs only on Password1, because at this point Password2
                    // is known to be equal to it.
                    var checkValidPassword = await ValidatePassword();
                    if (checkValidPassword)
                    {
                        var _changePasswordResponse = await _userAuthenticationManager.UserChangePassword(Password1);

                        // A status code of zero counts as success. Any other code shows a generic
                        // error and leaves both fields filled so the user can retry.
                        if (_changePasswordResponse.StatusCode == 0)
                        {
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_INFO_008"), valErrorForm);
                            // This navigates away only after the user dismisses the success alert.
                            ExecutePinPasswordSelection();
                        }
                        else
                        {
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_020"), valErrorForm);

                        }
                    }
                    else 
                    {
                        // A password that fails the strength check clears both fields, which also
                        // disables the submit command again.
                        Password1 = string.Empty;
                        Password2 = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from validation or the change call is swallowed here. The
                    // finally block still clears IsBusy, so the button is usable again.
                    ex.ToString();
                }
                finally
                {
                    // This finally covers only the matching-password branch. The other two
                    // branches reset IsBusy themselves.
                    IsBusy = false;
                }
            }
            else
            {
                // On a mismatch, the page shows an alert, logs an analytics event, and clears both
                // fields before IsBusy is released.
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_018"), valErrorForm);
                Analytics.TrackEvent("Password1 and Password2 does not match");
                Password1 = string.Empty;
                Password2 = string.Empty;
                IsBusy = false;
            }

        }
        /// <summary>
        /// Method for determining the execution of <see cref="PasswordSubmitCommand"/> 
        /// </summary>
        private bool  CanExecutePasswordChangeCommand()
        {
            // Submitting is allowed only when both fields are non-empty. Whitespace-only entries
            // still pass this gate.
            if (String.IsNullOrEmpty(Password1) ||
                String.IsNullOrEmpty(Password2))
                return false;

            return true;
        }

        /// <summary>
        /// Method for going back to main menu
        /// </summary>
        private void BackToPreviousPage()
        {
            // These keys mirror the ones read in OnNavigatingTo, so the identity data travels back
            // to the destination page.
            NavigationParameters param = new NavigationParameters();
            param.Add("SeafarerID", UserID);
            param.Add("UserName", userNameLocal);
            param.Add("DisplayedName", DisplayName);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("DisplayID", DisplayID);

            // PageNavigation is forwarded only when a non-blank value was received.
            if (!string.IsNullOrWhiteSpace(Page))
                param.Add("PageNavigation", Page);

            // Applicants return to the previous page with their tab index. Other users reset the
            // stack to the main menu, because of the absolute path.
            if (IsApplicant)
            {
                param.Add("IsApplicant", IsApplicant);
                param.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
                // The navigation task is not awaited, so this method returns before navigation
                // completes.
                NavigationService.GoBackAsync(param);
            }
            else
            {
                NavigationService.NavigateAsync("/MainMenu", param);
            }
        }

        /// <summary>
        /// Method for going back to main menu after password selection
        /// </summary>
        private void ExecutePinPasswordSelection()
        {
            // This builds the same parameter set as BackToPreviousPage, so after a successful
            // change the user lands where the back button would take them.
            NavigationParameters param = new NavigationParameters();
            param.Add("SeafarerID", UserID);
            param.Add("UserName", userNameLocal);
            param.Add("DisplayedName", DisplayName);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("DisplayID", DisplayID);

            if (!string.IsNullOrWhiteSpace(Page))
                param.Add("PageNavigation", Page);

            // Only applicants carry IsApplicant and the tab index back. The main-menu route
            // receives neither.
            if (IsApplicant)
            {
                param.Add("IsApplicant", IsApplicant); 
                param.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
                NavigationService.GoBackAsync(param);
            }
            else
            {
                NavigationService.NavigateAsync("/MainMenu", param);
            }
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Checker for validating password
        /// </summary>
        /// <returns><c>true</c> if the password is valid and <c>false</c> otherwise</returns>
        private async Task<bool> ValidatePassword()
        {
            // These four localized strings are joined into one alert: a heading, a blank line,
            // then one rule per line.
            var valErrorPas = MessageHelperService.GetMessage("MESSAGE_ERROR_019");
            var valErrorPas1 = MessageHelperService.GetMessage("USER_INPUT_LABEL_013");
            var valErrorPas2 = MessageHelperService.GetMessage("USER_INPUT_LABEL_014");
            var valErrorPas3 = MessageHelperService.GetMessage("USER_INPUT_LABEL_015");
            
            // The strength rules are delegated to IValueHelper. This method only shows the
            // explanation and reports the result.
            if (!_valueHelper.IsValidPassword(Password1))
            {
                // Unlike the other alerts on this page, this one uses a fixed "OK" button label
                // instead of a localized one.
                await PageDialogService.DisplayAlertAsync(string.Empty, (valErrorPas + "\n\n" + valErrorPas1 + "\n" + valErrorPas2 + "\n" + valErrorPas3), "OK");
                return false;
            }
            return true;
            
        }

        #endregion

        #region INavigation

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // IsApplicant is reset on every navigation, so a missing key means non-applicant and
            // no earlier value is carried over.
            IsApplicant = false;
            // Each key is optional. An absent key leaves the earlier value of that property
            // unchanged.
            if (parameters.ContainsKey("UserName"))
                userNameLocal = (string)parameters["UserName"];
            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];
            if (parameters.ContainsKey("FirstName"))
                FirstName = (string)parameters["FirstName"];
            if (parameters.ContainsKey("LastName"))
                LastName = (string)parameters["LastName"];
            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];
            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];
            if (parameters.ContainsKey("EmailAddress"))
                userEmail = (string)parameters["EmailAddress"];
            if (parameters.ContainsKey("MobileNumber"))
                userMobileNumber = (string)parameters["MobileNumber"];
            // This key must hold a boxed int. Any other type makes the cast throw.
            if (parameters.ContainsKey("UserCountryId"))
                CountryId = (int)parameters["UserCountryId"];
            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];
            if (parameters.ContainsKey("IsApplicant"))
                IsApplicant = (bool)parameters["IsApplicant"];
            if(parameters.ContainsKey("PageNavigation"))
            {
                Page = (string)parameters["PageNavigation"];
            }
            // The tab index is read only for applicants. Because IsApplicant is set just above,
            // the IsApplicant key must be handled before this block.
            if (IsApplicant)
            {
                if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                    ApplicantTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }
            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];
        }

        #endregion
    }
}
