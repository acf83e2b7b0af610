/*
 * Lets a user set a new password after recovery, then sends them on through the account flow.
 * OnNavigatedTo clears both password fields and copies the user's details from the navigation
 * parameters into properties. ExecuteNextCommand then checks connectivity, validates the two
 * entries with ValidatePassword and calls the authentication manager; on success it repacks those
 * same properties into parameters for the next page. Which page comes next depends on whether pin
 * storage already holds a user id. Failure codes show an alert, and one of them also returns to
 * the login type choice.
 */
using System;
using MelviRix.Common.Network;
using MelviRix.Managers.UserAuthentication;

using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;

using MelviRix.Entities.Authentication;
using MelviRix.Helpers;
using MelviRix.Helpers.ValueHelpers;
using MelviRix.Common.LocalStorage;

namespace MelviRix.ViewModels.AuthorizationViewModels
{
    public class RecoverPasswordViewModel : BaseViewModel
    {
        #region -- Objects, Variables, Propeties declarations --

        /// <summary>
        /// Injected services kept for ExecuteNextCommand; none is replaced after construction.
        /// </summary>
        private IUserAuthenticationManager _userAuthenticationManager;
        private INetworkConnectivity _networkConnectivity;
        private IValueHelper _valueHelper;
        private IPinStorage _pinStorage;

        #region -- Public Properties --

        private bool _IsApplicant;
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }


        private string _WelcomeMessage;
        public string WelcomeMessage
        {
            get { return _WelcomeMessage; }
            set { SetProperty(ref _WelcomeMessage, value); }
        }

        private string _Password1;
        public string Password1
        {
            get { return _Password1; }
            set { SetProperty(ref _Password1, value); }
        }

        private string _Password2;
        public string Password2
        {
            get { return _Password2; }
            set { SetProperty(ref _Password2, value); }
        }

        /// <summary>
        /// Plain pass-through values without change notification: read from navigation parameters
        /// in OnNavigatedTo and written back out unchanged on success.
        /// </summary>
        public bool IsFromOTP { get; set; }
        public bool IsFromRecoverAccount { get; set; }
        public string Username { get; set; }
        public string SeafarerID { get; set; }
        public string MobileNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CountryCode { get; set; }
        public DateTime? BirthDate { get; set; }
        public string UserEmail { get; set; }
        #endregion -- Public Properties --

        #region -- Command Declarations --

        private DelegateCommand _NextCommand;
        /// <summary>
        /// Commands are built on first read and then reused.
        /// </summary>
        public DelegateCommand NextCommand => _NextCommand ?? (_NextCommand = new DelegateCommand(ExecuteNextCommand));

        private DelegateCommand _CancelCommand;
        public DelegateCommand CancelCommand => _CancelCommand ?? (_CancelCommand = new DelegateCommand(ExecuteCancelCommand));
        #endregion -- Command Declarations --

        #endregion -- Objects, Variables, Propeties declarations --

        #region -- Constructor --

        public RecoverPasswordViewModel(INavigationService navigationService,
                                IPageDialogService pageDialogService,
                                IMessageHelper messageHelperService,
                                IUserAuthenticationManager userAuthenticationManager,
                                INetworkConnectivity networkConnectivity,
                                IValueHelper valueHelper,
                                IPinStorage pinStorage) : base(navigationService, pageDialogService, messageHelperService)
        {
            //AppCenter - Track Events
            Analytics.TrackEvent("Recover Password Page has been accessed");


            _userAuthenticationManager = userAuthenticationManager;
            _networkConnectivity = networkConnectivity;
            _valueHelper = valueHelper;
            _pinStorage = pinStorage;

        }
        #endregion -- Constructor --

        #region -- Public helpers --

        private async void ExecuteNextCommand()
        {
            // The MESSAGE_INFO_001 text is passed as the alert's dismiss button label, since the
            // title argument is always empty in this method.
            var tempAlertTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var tempMessageLabel = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            // IsBusy goes true here, and each exit path below sets it back to false.
            IsBusy = true;
            if (!_networkConnectivity.CheckConnection())
            {

                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_010"), tempAlertTitle);
                return;
            }

            // ValidatePassword shows its own alert when it fails, so this branch only resets
            // state.
            var IsValidPassword = await ValidatePassword();

            if (!IsValidPassword)
            {
                IsBusy = false;
                // Both entries are cleared after a failed check, so the user retypes them from
                // scratch.
                Password1 = string.Empty;
                Password2 = string.Empty;
                return;
            }

            // Only Password1 is sent; by this point it equals Password2.
            var response = await _userAuthenticationManager.UserChangePassword(Password1);

            // Status codes 0, 100, 2 and 5 are handled individually; any other code clears IsBusy
            // and shows a general error.
            if (response.StatusCode == 0)
            {
                IsBusy = false;

                var navigationParameters = new NavigationParameters
                        {
                            {"UserName", Username},
                            {"IsFromOTP",  IsFromOTP },
                            {"FirstName", FirstName },
                            {"LastName", LastName },
                            {"SeafarerID", SeafarerID },
                            {"CountryCode", CountryCode },
                            {"UserBirthdate", BirthDate },
                            {"EmailAddress", UserEmail },
                            {"RecoverAccount", IsFromRecoverAccount },
                            {"MobileNumber", MobileNumber }
                };

                if (IsApplicant)
                {
                    // The key is added only for applicants, so a non-applicant run omits it rather
                    // than passing false.
                    navigationParameters.Add("ApplicantIsRegistered", IsApplicant);
                }

                // A null or empty stored user id selects the UserPin page; any other value selects
                // UpdateAccount.
                if (string.IsNullOrEmpty(_pinStorage.RetrieveUserID()))
                {
                    //# navigate to UserPIN Page; OTP.
                    await NavigationService.NavigateAsync("UserPin", navigationParameters, null, true);
                }
                else
                {
                    //# navigate to UpdateAccount; Login

                    await NavigationService.NavigateAsync("UpdateAccount", navigationParameters, null, true);

                }

            }
            else if (response.StatusCode == 100)
            {
                IsBusy = false;
                // Code 100 shares MESSAGE_ERROR_011 with the fallback branch below.
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_011"), tempAlertTitle);

            }
            else if (response.StatusCode == 2)
            {
                IsBusy = false;
                // Code 2 reuses MESSAGE_ERROR_010, the same text as the no-connection check.
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_010"), tempAlertTitle);

            }
            else if (response.StatusCode == 5)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_012"), tempAlertTitle);
                // After the alert is dismissed, the user is sent back to the login type choice,
                // which resets the navigation stack.
                ExecuteCancelCommand();
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_011"), tempAlertTitle);
            }
        }


        private void ExecuteCancelCommand()
        {
            // The leading slash makes this an absolute Prism navigation that replaces the stack.
            // The task is not awaited, so the method returns before navigation ends.
            NavigationService.NavigateAsync("/LoginUserTypeOptions");
        }


        /// <summary>
        /// Returns false after showing one alert for the first failing rule. The match check runs
        /// first, so a mismatched pair never reaches the strength check. Password1 must be non-null
        /// here; OnNavigatedTo sets it to empty.
        /// </summary>
        private async Task<bool> ValidatePassword()
        {

            var InvalidPW = MessageHelperService.GetMessage("MESSAGE_ERROR_019");
            var Line1 = MessageHelperService.GetMessage("USER_INPUT_LABEL_013");
            var Line2 = MessageHelperService.GetMessage("USER_INPUT_LABEL_014");
            var Line3 = MessageHelperService.GetMessage("USER_INPUT_LABEL_015");

            // string.Equals is an ordinal, case-sensitive comparison, so entries that differ only
            // in letter case fail.
            if (!Password1.Equals(Password2))
            {
                await PageDialogService.DisplayAlertAsync("", MessageHelperService.GetMessage("MESSAGE_ERROR_018"), "OK");
                return false;
            }


            if (!_valueHelper.IsValidPassword(Password1))
            {
                // Builds the rule text as the error line, a blank line, then the three requirement
                // labels, each on its own line.
                await PageDialogService.DisplayAlertAsync("", InvalidPW + "\n\n" + Line1 + "\n" + Line2 + "\n" + Line3, "OK");
                return false;
            }

            return true;
        }
        #endregion -- Public helpers --

        #region ------ Page  lifecycle ------

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Both entries are emptied on every arrival, so earlier input never carries over and
            // ValidatePassword can call Equals on Password1.
            Password1 = string.Empty;
            Password2 = string.Empty;
            // Each key is optional: a missing key leaves the property as it was, while a present
            // value must match the cast type or the cast throws.
            if (parameters.ContainsKey("UserName"))
            {
                Username = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                SeafarerID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("EmailAddress"))
            {
                UserEmail = (string)parameters["EmailAddress"];
            }
            if (parameters.ContainsKey("MobileNumber"))
            {
                MobileNumber = (string)parameters["MobileNumber"];
            }

            if (parameters.ContainsKey("UserBirthdate"))
            {
                // The nullable cast accepts either a null value or a boxed DateTime.
                BirthDate = (DateTime?)(parameters["UserBirthdate"]);
            }

            if (parameters.ContainsKey("IsFromOTP"))
            {
                IsFromOTP = (bool)parameters["IsFromOTP"];
            }
            if (parameters.ContainsKey("RecoverAccount"))
            {
                IsFromRecoverAccount = (bool)parameters["RecoverAccount"];
            }
            if (parameters.ContainsKey("ApplicantIsRegistered"))
            {
                // This is the same key ExecuteNextCommand writes when passing the flag on.
                IsApplicant = (bool)parameters["ApplicantIsRegistered"];

            }

            // Applicants get a fixed literal greeting; everyone else gets the LOGIN_LABEL_003
            // message text.
            WelcomeMessage = IsApplicant ? "Welcome Applicant!" : MessageHelperService.GetMessage("LOGIN_LABEL_003");
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        #endregion ------ Page  lifecycle ------
    }
}
