/*
 * Shows account-activation details and sends the user on to the walkthrough screen. OnNavigatedTo
 * reads the incoming navigation parameters and, depending on the ApplicantIsRegistered flag,
 * stores either applicant data or regular user data, then builds the welcome, mobile and email
 * texts for display. Submit must run after that, because it branches on the same flag and reuses
 * the stored values. It fetches the profile picture for the stored username, adds its URL to the
 * forwarded values, and navigates to /Walkthrough. Any failure is logged to analytics and shown to
 * the user in an alert.
 */
using System;
using Prism.Navigation;
using MelviRix.Entities.SeafarerProfile;
using System.Threading.Tasks;
using MelviRix.Managers.UserProfile;
using MelviRix.Helpers;
using MelviRix.Common.LocalStorage;
using MelviRix.Models.Applicant.ApplicantCreation;
using Prism.Commands;
using Microsoft.AppCenter.Analytics;
using MelviRix.ViewModels.ApplicantViewModels;

namespace MelviRix.ViewModels.AuthorizationViewModels
{
    /// <summary>
    /// View model for the account activation page; Prism calls its navigation overrides and the
    /// view binds to its properties and SubmitCommand.
    /// </summary>
    public class AccountActivationInfoViewModel : BaseViewModel, INavigationAware
    {
        #region -- Private properties --

        private INavigationService _navigationService;
        private IUserProfileManager _userProfileManager;
        private IMessageHelper _messageHelper;
        private IPinStorage _pinStorage;

        // Bool that indicates if the User is Applying as A Applicant
        bool? _IsRegisteredApplicant;
        /// <summary>
        /// Bindable text values; MobileInfo and EmailInfo are composed from MobileNumber and
        /// EmailAddress on arrival rather than set directly.
        /// </summary>
        string _WelcomeText, _MobileNumber, _EmailAddress, _MobileInfo, _EmailInfo, _countryCode;

        /// <summary>
        /// Filled only on the applicant path; Submit reads its ApplicantUsername and forwards the
        /// whole model.
        /// </summary>
        ApplicantCreationModel _ApplicantContent;
        #endregion

        #region -- Public properties --

        /// <summary>
        /// Plain fields with no change notification; they are read only when Submit forwards them
        /// on the non-applicant path.
        /// </summary>
        string userFirstName = string.Empty;
        string userLastName = string.Empty;
        string seafarerID = string.Empty;

        public bool? IsRegisteredApplicant
        {
            get { return _IsRegisteredApplicant; }
            set { SetProperty(ref _IsRegisteredApplicant, value); }
        }
        public string WelcomeText
        {
            get { return _WelcomeText; }
            set { SetProperty(ref _WelcomeText, value); }
        }
        public string MobileNumber
        {
            get { return _MobileNumber; }
            set { SetProperty(ref _MobileNumber, value); }
        }
        public string EmailAddress
        {
            get { return _EmailAddress; }
            set { SetProperty(ref _EmailAddress, value); }
        }
        public string MobileInfo
        {
            get { return _MobileInfo; }
            set { SetProperty(ref _MobileInfo, value); }
        }
        public string EmailInfo
        {
            get { return _EmailInfo; }
            set { SetProperty(ref _EmailInfo, value); }
        }
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        public ApplicantCreationModel ApplicantContent
        {
            get { return _ApplicantContent; }
            set { SetProperty(ref _ApplicantContent, value); }
        }

        /// <summary>
        /// Auto-property without SetProperty, so changes to it do not notify the view.
        /// </summary>
        public string Username { get; set; }


        DelegateCommand _SubmitCommand;
        /// <summary>
        /// Created on first access and reused after that, so every binding gets the same command
        /// instance.
        /// </summary>
        public DelegateCommand SubmitCommand =>
            _SubmitCommand ?? (_SubmitCommand = new DelegateCommand(Submit));
        #endregion

        #region -- Constructor --
        public AccountActivationInfoViewModel(INavigationService navigationService,
                                              IUserProfileManager userProfileManager,
                                              IMessageHelper messageHelper, IPinStorage pinStorage)
        {
            _navigationService = navigationService;
            _messageHelper = messageHelper;
            _pinStorage = pinStorage;
            _userProfileManager = userProfileManager;
            // Runs on each construction, so one event is logged per page instance.
            Analytics.TrackEvent("Account Activation Page has been accessed");
        }
        #endregion

        #region -- Private helpers --
        /// <summary>
        /// async void because DelegateCommand needs a void handler; all exceptions are caught
        /// inside, so none escapes to the caller.
        /// </summary>
        async void Submit()
        {
            try
            {
                // Set before any awaited work and cleared in the finally block, so the view can
                // show progress for the whole submit.
                IsBusy = true;
                Analytics.TrackEvent("Account Activation: User clicked the submit button.");

                NavigationParameters parameters = new NavigationParameters();

                // Differentiate if User is applicant or regular login
                if (IsRegisteredApplicant.Value)
                {
                    // The walkthrough gets the applicant flag and the full creation model instead
                    // of separate name fields.
                    parameters.Add("IsNewApplicant", true);
                    parameters.Add("ApplicantCreationModel", ApplicantContent);

                    // The same applicant username is passed as both of the first two arguments.
                    Task<SeafarerProfilePicEntity> applicantProfilePicTask = _userProfileManager.GetSeafarerProfilePic(
                        ApplicantContent.ApplicantUsername, ApplicantContent.ApplicantUsername, true);
                    // WhenAll over a single task just awaits it, so Result on the next line reads
                    // an already completed task and does not block.
                    await Task.WhenAll(applicantProfilePicTask);
                    SeafarerProfilePicEntity applicantProfilePic = applicantProfilePicTask.Result;

                    // If the picture call throws, control jumps to the catch block and no
                    // navigation takes place.
                    parameters.Add("ProfilePicture", applicantProfilePic.PictureURL);
                }
                else
                {
                    // Forwards the values captured in OnNavigatedTo under the same keys it read
                    // them from.
                    parameters.Add("UserName", Username);
                    parameters.Add("FirstName", userFirstName);
                    parameters.Add("LastName", userLastName);
                    parameters.Add("SeafarerID", seafarerID);
                    parameters.Add("CountryCode", CountryCode);

                    Task<SeafarerProfilePicEntity> applicantProfilePicTask = _userProfileManager.GetSeafarerProfilePic
                        (Username, Username, true);
                    await Task.WhenAll(applicantProfilePicTask);
                    SeafarerProfilePicEntity applicantProfilePic = applicantProfilePicTask.Result;

                    parameters.Add("ProfilePicture", applicantProfilePic.PictureURL);
                }

                // The leading slash makes this an absolute Prism navigation, so the walkthrough
                // replaces the current navigation stack rather than being pushed onto it.
                await _navigationService.NavigateAsync("/Walkthrough", parameters);
                parameters = null;
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("Account Activation: Submit failed.");
                // The raw exception message is shown to the user after the failure is logged.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                // This runs on success and on any exception, so the busy indicator is always
                // cleared. An exception is handled above and shown to the user.
                IsBusy = false;
            }
        }
        #endregion

        #region -- INavigationAware implementation --
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Reset on every arrival so Value is never null and no flag is carried over from an
            // earlier visit when the key is absent.
            IsRegisteredApplicant = false;


            // Check if user is registering as a new Applicant
            if (parameters.ContainsKey("ApplicantIsRegistered"))
                IsRegisteredApplicant = (bool)parameters["ApplicantIsRegistered"];

            // Each branch reads only the keys it needs; a key that is absent leaves the earlier
            // value unchanged.
            if (IsRegisteredApplicant.Value)
            {
                if (parameters.ContainsKey("EmailAddress"))
                    EmailAddress = (string)parameters["EmailAddress"];

                if (parameters.ContainsKey("MobileNumber"))
                    MobileNumber = (string)parameters["MobileNumber"];


                if (parameters.ContainsKey("ApplicantCreationModel"))
                {
                    ApplicantContent = new ApplicantCreationModel();
                    // The cast throws if the stored value is not an ApplicantCreationModel.
                    ApplicantContent = (ApplicantCreationModel)parameters["ApplicantCreationModel"];
                }

                // A fixed string here, while the other branch looks its text up through the
                // message helper.
                WelcomeText = "Welcome Applicant!";
            }
            else
            {
                if (parameters.ContainsKey("EmailAddress"))
                    EmailAddress = (string)parameters["EmailAddress"];

                if (parameters.ContainsKey("UserName"))
                    Username = (string)parameters["UserName"];

                if (parameters.ContainsKey("MobileNumber"))
                    MobileNumber = (string)parameters["MobileNumber"];

                if (parameters.ContainsKey("FirstName"))
                    userFirstName = (string)parameters["FirstName"];

                if (parameters.ContainsKey("LastName"))
                    userLastName = (string)parameters["LastName"];

                if (parameters.ContainsKey("SeafarerID"))
                    seafarerID = (string)parameters["SeafarerID"];

                if (parameters.ContainsKey("CountryCode"))
                    CountryCode = (string)parameters["CountryCode"];

                // The welcome text comes from a message key, so it follows whatever the helper
                // returns for that key.
                WelcomeText = _messageHelper.GetMessage("ACTIVATION_INFO_LABEL_001");

            }




            // If the label is L and the number is N, the result is "L: N"; with no MobileNumber
            // given it ends in ": ".
            MobileInfo = $"{_messageHelper.GetMessage("UPDATE_ACCOUNT_LABEL_002")}: {MobileNumber}"; ;
            EmailInfo = $"{_messageHelper.GetMessage("UPDATE_ACCOUNT_LABEL_003")}: {EmailAddress}";
                      
        }

        /// <summary>
        /// Left empty; all parameter handling happens in OnNavigatedTo.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {

        }
        #endregion
    }
}
