/*
 * Backs the help conversation page opened from the side menu, carrying the current user's profile
 * details in and back out. OnNavigatedTo copies each known key from the incoming parameters into
 * bindable properties, then checks connectivity; when offline it shows an error alert and goes
 * back, passing those details onward. The back command asks for confirmation and, on OK, returns
 * the same details to the previous page. It adds the applicant flag and tab index only when
 * IsApplicant is true. IsBusy stays raised for the whole of OnNavigatedTo.
 */
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.BotViewModels
{
    public class SidebarBotViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Set once in the constructor and queried in OnNavigatedTo.
        /// </summary>
        INetworkConnectivity _networkConnectivity;

        public SidebarBotViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService,
                                    INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings,
                                    INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture, INetworkConnectivity networkConnectivity) : base(navigationService, pageDialogService, messageHelperService,
                                        notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            // Logged in the constructor, so once per instance.
            Analytics.TrackEvent("Bot Viewer on side menu has been accessed");

            _networkConnectivity = networkConnectivity;
        }


        #region -- Public Property --
        /// <summary>
        /// These profile fields are filled only from navigation parameters and sent back only when
        /// leaving. Nothing in this class edits them.
        /// </summary>
        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        /// <summary>
        /// Travels under the key "SeafarerID" in both directions, so the key and property names
        /// differ.
        /// </summary>
        private string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        /// <summary>
        /// Travels under the key "UserName".
        /// </summary>
        private string _UserNameLocal;
        public string UserNameLocal
        {
            get { return _UserNameLocal; }
            set { SetProperty(ref _UserNameLocal, value); }
        }

        /// <summary>
        /// Travels under the key "DisplayedName".
        /// </summary>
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

        /// <summary>
        /// Travels under the key "ProfilePicture".
        /// </summary>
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

        /// <summary>
        /// True from the start of OnNavigatedTo to its end, including while the offline alert and
        /// back navigation are awaited.
        /// </summary>
        private bool _IsBusy;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        /// <summary>
        /// Null until an "ApplicantMainMenuTabIndex" parameter arrives, and reset to null on each
        /// arrival.
        /// </summary>
        public int? ApplicantTabIndex { get; set; }

        public bool IsApplicant { get; set; }
        #endregion

        #region -- Template Property --
        public string TemplateTitle
        {
            get { return "HELP"; }
        }

        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }
        #endregion

        #region -- Command --
        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand
        {
            // Built on first read and reused afterwards.
            get { return _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand)); }
        }
        private async void ExecuteBackCommand()
        {

            bool answer = await PageDialogService.DisplayAlertAsync(string.Empty, "Are you sure you want to leave this conversation?", "OK", "CANCEL");
            // Choosing CANCEL keeps the user on the page.
            if (answer)
            {
                //Passing mentioned user then navigate back
                NavigationParameters param = new NavigationParameters();
                // All eight profile keys are added even when a property is null, so the previous
                // page gets back the same keys it may have sent.
                param.Add("SeafarerID", UserID);
                param.Add("UserName", UserNameLocal);
                param.Add("DisplayedName", DisplayName);
                param.Add("FirstName", FirstName);
                param.Add("LastName", LastName);
                param.Add("ProfilePicture", ProfileImage);
                param.Add("CountryCode", CountryCode);
                param.Add("DisplayID", DisplayID);

                // When false, neither applicant key is added.
                if (IsApplicant)
                {
                    param.Add("IsApplicant", IsApplicant);
                    // Added even when null, whereas the offline path in OnNavigatedTo skips a null
                    // index.
                    param.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
                }

                await NavigationService.GoBackAsync(param);
            }
        }
        #endregion


        #region -- Overrides --
        /// <summary>
        /// Pass-through overrides that only call the base class.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
		{
			base.OnNavigatedFrom(parameters);
		}

		public override async void OnNavigatedTo(NavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

			IsBusy = true;

			// Cleared so applicant values from an earlier visit do not persist when the incoming
			// parameters lack them.
			IsApplicant = false;
			ApplicantTabIndex = null;

			// Each key is optional, and a missing key leaves the property at its earlier value.
			// Each cast needs a string, or null, under the key.
			if (parameters.ContainsKey("SeafarerID"))
				UserID = (string)parameters["SeafarerID"];

			if (parameters.ContainsKey("UserName"))
				UserNameLocal = (string)parameters["UserName"];

			if (parameters.ContainsKey("DisplayedName"))
				DisplayName = (string)parameters["DisplayedName"];

			if (parameters.ContainsKey("FirstName"))
				FirstName = (string)parameters["FirstName"];

			if (parameters.ContainsKey("LastName"))
				LastName = (string)parameters["LastName"];

			if (parameters.ContainsKey("CountryCode"))
				CountryCode = (string)parameters["CountryCode"];

			if (parameters.ContainsKey("ProfilePicture"))
				ProfileImage = (string)parameters["ProfilePicture"];

			if (parameters.ContainsKey("DisplayID"))
				DisplayID = (string)parameters["DisplayID"]; 

			if (parameters.ContainsKey("IsApplicant"))
				IsApplicant = (bool)parameters["IsApplicant"];

			// The cast needs a non-null int under this key.
			if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
				ApplicantTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];

			// Used as the button text of the offline alert.
			string msg_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
			MessageHelperService.GetMessage("MESSAGE_INFO_002");

			if (!_networkConnectivity.CheckConnection())
			{
				await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), msg_001);

				// Builds the same set of parameters as the back command, so the previous page gets
				// its details back even when the connection fails.
				NavigationParameters param = new NavigationParameters();
				param.Add("SeafarerID", UserID);
				param.Add("UserName", UserNameLocal);
				param.Add("DisplayedName", DisplayName);
				param.Add("FirstName", FirstName);
				param.Add("LastName", LastName);
				param.Add("ProfilePicture", ProfileImage);
				param.Add("CountryCode", CountryCode);
				param.Add("DisplayID", DisplayID);

				if (IsApplicant)
				{
					param.Add("IsApplicant", IsApplicant);
					// Sent only when set, so a missing index is not passed on as null.
					if (ApplicantTabIndex != null)
						param.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
				}

				await NavigationService.GoBackAsync(param);
			}

			// Also reached after the offline back navigation has completed.
			IsBusy = false;
        }
        #endregion
    }
}
