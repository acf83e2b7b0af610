/*
 * View model for a page where the user picks a photo, uploads it as their profile picture and is
 * sent back to a main menu. OnNavigatingTo copies identity values (names, user ID, country code,
 * current picture, applicant flag and tab index) from the incoming navigation parameters into
 * properties, and BackToPreviousPage sends most of them back out so the menu page gets them again.
 * SelectPhotoExecute runs in this order: connectivity check, file-access permission, photo bytes,
 * upload under the stored user ID, then a fresh fetch of the picture. A successful fetch updates
 * ProfileImage before leaving. IsBusy is the shared flag every step sets or clears.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using MelviRix.Entities.CommonEntities;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using MelviRix.Common;
using Prism.Services;
using MelviRix.Common.FileServices;
using Plugin.Media.Abstractions;
using MelviRix.Managers.CommonService;
using MelviRix.Common.Utilities;
using MelviRix.Common.Network;
using Plugin.Media;
using MelviRix.Managers.Conversation;
using MelviRix.Common.LocalStorage;
using MelviRix.Managers;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Settings;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Models;
using MelviRix.Helpers.PermissionsHelper;
using Plugin.Permissions.Abstractions;

namespace MelviRix.ViewModels.ChangeProfilePictureViewModels
{
    public class ChangeProfilePictureViewModel : BaseViewModel, INavigationAware

    {
        private RegexHelper regexHelper = new RegexHelper();        
        /// <summary>
        /// Supplies the raw photo bytes. A null result is treated as nothing picked and only clears
        /// IsBusy.
        /// </summary>
        private IMediaPlugin _picturePicker;
        private ICommonServiceManager _commonServiceManager;
        /// <summary>
        /// Source of the user ID sent with the upload. The same instance is also handed to the base
        /// class.
        /// </summary>
        private IPinStorage _pinStorage;
        private INetworkConnectivity _networkConnectivity;
        private IPermissionHelper _permissionHelper;

        public ChangeProfilePictureViewModel(
                INavigationService navigationService,
                IPageDialogService pageDialogService,
                IMessageHelper messageHelperService,
                INotificationManager notificationManager,
                IMediaPlugin picturePicker,
                ICommonServiceManager commonServiceManager,
                IPicture picture,
                INetworkConnectivity networkConnectivity,
                IConversationManager conversationManager,
                IAnnouncementManager announcementManager,
                IPinStorage pinStorage,
                ISettings settings,
                INotificationRegistrationService notificationRegistrationService,
                IPageTimeoutService pageTimeoutService,
                IPermissionHelper permissionHelper)
                : base(
                      navigationService,
                      pageDialogService,
                      messageHelperService,
                      notificationManager,
                      conversationManager,
                      announcementManager,
                      pinStorage,
                      settings,
                      notificationRegistrationService,
                      pageTimeoutService,
                      picture)
        {
            _picturePicker = picturePicker;
            _commonServiceManager = commonServiceManager;
            _pinStorage = pinStorage;
            _networkConnectivity = networkConnectivity;
            _permissionHelper = permissionHelper;
           
            // Logged each time a view model instance is constructed, not each time the page is
            // shown.
            Analytics.TrackEvent("CHANGE PROFILE PICTURE PAGE HAS BEEN ACCESED");
        }

        #region Public Properties and Commands

        private DelegateCommand _backCommand;
        /// <summary>
        /// Created on first access and reused afterwards. The same lazy pattern is used for
        /// SelectPhotoCommand.
        /// </summary>
        public DelegateCommand BackCommand =>
               _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));

        private DelegateCommand _selectPhotoCommand;
        public DelegateCommand SelectPhotoCommand =>
            _selectPhotoCommand ?? (_selectPhotoCommand = new DelegateCommand(SelectPhotoExecute));

        /// <summary>
        /// Runs as async void from a command, so exceptions thrown by the upload or the picker are
        /// caught here. Every exit path has to clear IsBusy itself.
        /// </summary>
        private async void SelectPhotoExecute()
        {
            // Both texts are looked up by key. msgNoConnection becomes the alert's button text,
            // not its message.
            var msgNoConnection = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var title = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            IsBusy = true;
            if (!_networkConnectivity.CheckConnection())
            {
                // Cleared before the alert is shown and the page is left, because this early
                // return skips the later clears.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(title, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), msgNoConnection);
                // Leaves with GoBackAsync instead of BackToPreviousPage, so no parameters travel
                // back on this path.
                await NavigationService.GoBackAsync();
                return;
            }
            else
            {
                // The upload uses the ID kept in pin storage, not the UserID property filled from
                // navigation parameters.
                var id = _pinStorage.RetrieveUserID();

                // Checked only when a connection exists. Any status other than Granted ends
                // silently with IsBusy cleared and no message.
                var permissionStatus = await _permissionHelper.CheckIfPermissionForFileAccessIsAccepted();

                if (permissionStatus.Equals(PermissionStatus.Granted))
                {
                    // Covers picking, uploading and re-fetching. An exception from any of them is
                    // swallowed after clearing IsBusy, with no alert.
                    try
                    {
                    var photoByte = await _picturePicker.GetPhotoByte();

                    if (photoByte != null)
                    {
                        // A StatusCode of 0 is taken as success. Any other value ends here with no
                        // message shown.
                        ProfilePictureEntity photoResult = await _commonServiceManager.UploadProfilePicture(id, photoByte);
                        if (photoResult.StatusCode == 0)
                        {
                            // Re-fetches rather than trusting the upload result. The ImageFilename
                            // from this call is what ProfileImage and the return navigation carry.
                            photoResult = await _commonServiceManager.GetProfilePicture();
                            if (photoResult.StatusCode == 0)
                            {
                                this.IsBusy = false;
                                ProfileImage = photoResult.ImageFilename;

                                // Awaited, so navigation starts only after the user dismisses the
                                // alert.
                                await PageDialogService.DisplayAlertAsync("", "Profile picture successfully uploaded!", "Ok");
                                BackToPreviousPage();
                            }
                            // Reached after both outcomes of the fetch. When the fetch status is
                            // non-zero, the user stays on the page without a message.
                            this.IsBusy = false;
                        }
                        else
                        {
                            this.IsBusy = false;
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                    }
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                }
                else
                {
                    this.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Builds the same keys OnNavigatingTo reads, except DisplayID, EmailAddress and
        /// MobileNumber, then opens this page under the applicant or regular menu. The finally
        /// clears IsBusy even if navigation throws, but such an exception still escapes this async
        /// void method.
        /// </summary>
        private async void ExecuteNavigateToChangeProfilePictureView()
        {
            try
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("DisplayedName", DisplayName);
                navigationParameters.Add("ProfilePicture", ProfileImage);
                navigationParameters.Add("CountryCode", CountryCode);
                navigationParameters.Add("SeafarerID", UserID);
                navigationParameters.Add("UserName", userNameLocal);
                navigationParameters.Add("FirstName", FirstName);
                navigationParameters.Add("LastName", LastName);
                if (IsApplicant)
                {
                    navigationParameters.Add("IsApplicant", IsApplicant);
                    navigationParameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
                    await NavigationService.NavigateAsync("/ApplicantMainMenu/ChangeProfilePicture", navigationParameters);
                }
                else
                {
                    await NavigationService.NavigateAsync("/MainMenu/ChangeProfilePicture", navigationParameters);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification. It is only set from parameters when
        /// IsApplicant is true.
        /// </summary>
        public int ApplicantTabIndex { get; set; }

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
            set
            {
                SetProperty(ref _IsApplicant, value);
            }
        }

        public string TemplateTitle => "CHANGE PROFILE PICTURE";
        public string TemplateBackButton => "\uF111";
        /// <summary>
        /// Reset to false on every OnNavigatingTo. It raises no change notification.
        /// </summary>
        public bool IsFinishedPickingPicture { get; set; }
        private string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }       
        
        /// <summary>
        /// Filled from the EmailAddress and MobileNumber parameters but not included in the
        /// parameters BackToPreviousPage sends.
        /// </summary>
        private string userEmail=string.Empty;
        private string userMobileNumber = string.Empty;

        private string _userNameLocal;
        /// <summary>
        /// Carried under the navigation key "UserName" in both directions.
        /// </summary>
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
        #endregion

        #region private functions
        /// <summary>
        /// The leading slash makes an absolute Prism navigation, so the menu page becomes the new
        /// root rather than being pushed. NavigateAsync is not awaited, so this returns before
        /// navigation finishes and its failures go unobserved.
        /// </summary>
        private void BackToPreviousPage()
        {
            var navigationParameters = new NavigationParameters();           
            navigationParameters.Add("DisplayedName", DisplayName);           
            navigationParameters.Add("SeafarerID", UserID);
            navigationParameters.Add("UserName", userNameLocal);
            navigationParameters.Add("ProfilePicture", ProfileImage);
            navigationParameters.Add("FirstName", FirstName);
            navigationParameters.Add("LastName", LastName);
            navigationParameters.Add("CountryCode", CountryCode);
            navigationParameters.Add("DisplayID", DisplayID);
            // IsApplicant and the tab index are added only for applicants. The regular menu
            // therefore receives no IsApplicant key at all.
            if (IsApplicant)
            {
                navigationParameters.Add("IsApplicant", IsApplicant);
                navigationParameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
                NavigationService.NavigateAsync("/ApplicantMainMenu", navigationParameters);
            }
            else
            {
                NavigationService.NavigateAsync("/MainMenu", navigationParameters);
                
            }
            
        }
        #endregion

        #region Navigation
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            // Only defers to the base class. No page state is saved on leaving.
            base.OnNavigatedFrom(parameters);

        }
        public override  void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

        }
        /// <summary>
        /// IsApplicant and IsFinishedPickingPicture are reset first, so an applicant flag from a
        /// previous visit does not linger when the key is absent. The other properties keep their
        /// earlier values when their keys are missing.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            IsFinishedPickingPicture = false;
            IsApplicant = false;

            // Each value is cast explicitly. A key present with a value of another type makes the
            // cast throw, and a null value under IsApplicant or ApplicantMainMenuTabIndex would
            // throw on unboxing.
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
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];                
            }
            // The tab index is read only for applicants. Otherwise ApplicantTabIndex keeps
            // whatever value it held before.
            if (IsApplicant)
            {
                if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                {
                    ApplicantTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
                }
            }
        }
        #endregion
    }
}
