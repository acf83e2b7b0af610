/*
 * Backs a conversation list page: on arrival it binds a live query of locally stored conversations
 * to Conversations, copies the user's identity fields out of the navigation parameters, then, if
 * the device is online, asks the conversation manager to fetch conversations for the user name and
 * reacts to the returned status code. The list itself is filled only by the local subscription
 * callback and by SearchConversations. The back, open and add commands pass the same identity
 * fields on, so the next page can rebuild its state. All three commands share CanTapped, which
 * each clears while its navigation is awaited. Token holds the local-data subscription and is
 * released when the page is left.
 */
using System;
using Microsoft.AppCenter.Analytics;
using MvvmHelpers;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using MelviRix.Repository.DataObjects;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Realms;
using Xamarin.Forms;
using System.Linq;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels
{
    public class ConversationListViewModel : BaseViewModel, INavigationAware
    {
        ISettings _settings;
        IConversationManager _conversationManager;
        INetworkConnectivity _networkConnectivity;

        /// <summary>
        /// Read from the parameters only when IsApplicant is true, and each command sends it on
        /// only in that case.
        /// </summary>
        public int ApplicantMainMenuTabIndex { get; set; }
		/// <summary>
		/// Reset to false on each full load before the parameters are read, so a value from an
		/// earlier visit is not kept unless the caller supplies IsApplicant again.
		/// </summary>
		public bool IsApplicant { get; set; }

		public string DisplayID
		{
			get => _DisplayID;
			set => SetProperty(ref _DisplayID, value, nameof(DisplayID));
		}
		string _DisplayID;
		/// <summary>
		/// Used as the key for GetConversations and sent on under the parameter name UserName.
		/// </summary>
		public string UserNameLocal
        {
            get => _userNameLocal;
            set => SetProperty(ref _userNameLocal, value, nameof(UserNameLocal));
        }
        string _userNameLocal;

        string _firstName = string.Empty;
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value, nameof(FirstName));
        }
        string _lastName;
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value, nameof(LastName));
        }
        string _displayName;
        /// <summary>
        /// Read from and sent on under the parameter name DisplayedName, not DisplayName.
        /// </summary>
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value, nameof(DisplayName));
        }
        string _userID;
        /// <summary>
        /// Read from and sent on under the parameter name SeafarerID.
        /// </summary>
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value, nameof(UserID));
        }
        string _profileImage;
        /// <summary>
        /// Read from and sent on under the parameter name ProfilePicture.
        /// </summary>
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value, nameof(ProfileImage));
        }
        string _countryCode;
        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value, nameof(CountryCode));

        }
        /// <summary>
        /// Hidden before the network fetch and shown again at the end of LoadConversations whatever
        /// status comes back; it stays hidden on the offline path because that path returns early.
        /// </summary>
        bool _isContainerVisible;
        public bool IsContainerVisible
        {
            get => _isContainerVisible;
            set => SetProperty(ref _isContainerVisible, value, nameof(IsContainerVisible));

        }
        bool _isNoRecordVisible;
        /// <summary>
        /// Shown together with ResultRecord when the list is empty; the subscription callback and
        /// the search path set different texts.
        /// </summary>
        public bool IsNoRecordVisible
        {
            get => _isNoRecordVisible;
            set => SetProperty(ref _isNoRecordVisible, value, nameof(IsNoRecordVisible));
        }

        string _resultRecord;
        public string ResultRecord
        {
            get => _resultRecord;
            set => SetProperty(ref _resultRecord, value, nameof(ResultRecord));
        }

        /// <summary>
        /// Looked up from the message helper each time the property is read.
        /// </summary>
        public string TemplateTitle
        {
            get => MessageHelperService.GetMessage("INBOX_ITEM_LABEL_001");
        }

        public string TemplateBackButton
        {
            get => "\uF111";
        }

        public string AttachmentIcon
        {
            get => "\uF2AA";
        }

        string _searchString;
        public string SearchString
        {
            get => _searchString;
            set => SetProperty(ref _searchString, value, nameof(SearchString));
        }

        ObservableRangeCollection<ConversationDto> _Conversations;
        public ObservableRangeCollection<ConversationDto> Conversations
        {
            get => _Conversations;
            set => SetProperty(ref _Conversations, value, nameof(Conversations));

        }

        /// <summary>
        /// Handle for the local-conversations subscription. It is disposed before a new one is made
        /// and when leaving the page, so only one callback at a time writes into Conversations.
        /// </summary>
        public IDisposable Token;

        /// <summary>
        /// Most services go straight to the base class; only settings, the conversation manager and
        /// network connectivity are kept in fields here. An analytics event is sent for every
        /// instance constructed.
        /// </summary>
        public ConversationListViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
                                         IMessageHelper messageHelperService, INotificationManager notificationManager,
                                         INetworkConnectivity networkConnectivity, ISettings settings, IConversationManager conversationManager,
                                         IAnnouncementManager announcementManager, IPinStorage pinStorage, INotificationRegistrationService notificationRegistrationService
                                         , IPageTimeoutService pageTimeoutService, IPicture picture) : base (navigationService, 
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
            _settings = settings;
            _conversationManager = conversationManager;
            _networkConnectivity = networkConnectivity;

            Analytics.TrackEvent("Conversation Page has been accessed");
        }

        /// <summary>
        /// Shared gate for all three commands through ObservesCanExecute: setting it false disables
        /// every command at once, and each command sets it back to true after its navigation is
        /// awaited.
        /// </summary>
        bool _canTapped = true;
		public bool CanTapped
		{
			get => _canTapped;
			set => SetProperty(ref _canTapped, value, nameof(CanTapped));
		}

		DelegateCommand _backCommand;
		public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand).ObservesCanExecute(() => CanTapped));

        /// <summary>
        /// Clears BaseIsFromConversationList and returns the identity fields to the previous page,
        /// adding the applicant values only for applicants. LoadConversations calls this without
        /// awaiting it on its offline and error paths.
        /// </summary>
        async void ExecuteBackCommand()
        {
			CanTapped = false;
			BaseIsFromConversationList = false;
			NavigationParameters _parameter = new NavigationParameters();
			_parameter.Add("SeafarerID", UserID);
			_parameter.Add("DisplayedName", DisplayName);
			_parameter.Add("FirstName", FirstName);
			_parameter.Add("LastName", LastName);
			_parameter.Add("UserName", UserNameLocal);
			_parameter.Add("ProfilePicture", ProfileImage);
			_parameter.Add("CountryCode", CountryCode);
			_parameter.Add("DisplayID", DisplayID);
			if (IsApplicant)
			{
				_parameter.Add("IsApplicant", IsApplicant);
				_parameter.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
			}
			await NavigationService.GoBackAsync(_parameter);
			CanTapped = true;

		}

        DelegateCommand<ConversationDto> _navigateToConversionCommand;
        public DelegateCommand<ConversationDto> NavigateToConversionCommand =>
            _navigateToConversionCommand ?? (_navigateToConversionCommand = new DelegateCommand<ConversationDto>(ExecuteNavigateToConversionCommand).ObservesCanExecute(() => CanTapped));

        /// <summary>
        /// Reads conversation.ConversationId directly, so a null argument throws. The id is sent
        /// together with the same identity fields the other commands pass.
        /// </summary>
        async void ExecuteNavigateToConversionCommand(ConversationDto conversation)
        {
			CanTapped = false;
			NavigationParameters parameters = new NavigationParameters();

            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
			parameters.Add("UserName", UserNameLocal);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("ConversationId", conversation.ConversationId);
			parameters.Add("DisplayID", DisplayID);
			if (IsApplicant)
			{
				parameters.Add("IsApplicant", IsApplicant);
				parameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
			}
			await NavigationService.NavigateAsync("Conversation", parameters);
			CanTapped = true;

		}

        DelegateCommand _navigateToAddCommand;
        public DelegateCommand NavigateToAddCommand =>
            _navigateToAddCommand ?? (_navigateToAddCommand = new DelegateCommand(ExecuteNavigateToAddCommand).ObservesCanExecute(() => CanTapped));

        /// <summary>
        /// Sends the same parameters as the open command, minus ConversationId, to the
        /// AddConversation page.
        /// </summary>
        async void ExecuteNavigateToAddCommand()
        {
			CanTapped = false;
			NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
			parameters.Add("UserName", UserNameLocal);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
			parameters.Add("DisplayID", DisplayID);
			if (IsApplicant)
			{
				parameters.Add("IsApplicant", IsApplicant);
				parameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
			}
			await NavigationService.NavigateAsync("AddConversation", parameters);
			CanTapped = true;

		}

		#region -- Overrides --

		/// <summary>
		/// Disposing Token stops change callbacks while the page is not shown. The next
		/// OnNavigatedTo makes a fresh subscription through LoadConversations.
		/// </summary>
		public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            Token?.Dispose();
        }

        /// <summary>
        /// On iOS, OnNavigatingTo also calls LoadConversations, so on that platform the load steps
        /// run on both events.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            LoadConversations(parameters);

        }

        /// <summary>
        /// Realm calls the callback once with the initial results and again after each change. The
        /// callback replaces the whole contents of Conversations with the current set rather than
        /// applying the change set, and it writes into whatever collection Conversations holds when
        /// it fires.
        /// </summary>
        void GetLocalConversations()
        {
            var data = _conversationManager.GetLocalConversations();
            Token?.Dispose();
            Token = data.SubscribeForNotifications((sender, changes, error) =>
            {
                IsNoRecordVisible = false;
                Conversations.Clear();
                Conversations.AddRange(sender);
                if (Conversations.Count() == 0)
                {
                    IsNoRecordVisible = true;
                    ResultRecord = "No Conversation Found.";
                }
                else
                {
                    IsNoRecordVisible = false;
                }
            });

        }

        /// <summary>
        /// Runs a one-off search, not a subscription. Any later change in local data fires the
        /// Token callback, which puts the full local set back in place of these results.
        /// </summary>
        public void SearchConversations()
        {
            Conversations.Clear();
            Conversations.AddRange(_conversationManager.SearchConversations(SearchString));
            if (Conversations.Count() == 0)
            {
                IsNoRecordVisible = true;
                ResultRecord = "No Results.";
            }
            else
            {
                IsNoRecordVisible = false;
            }
        }

        /// <summary>
        /// Always recreates Conversations and resubscribes first, so the local list refreshes even
        /// when the rest is skipped. Example: a back navigation carrying IsFromConversationList =
        /// true stops after the resubscription and keeps the identity fields already held.
        /// </summary>
        async void LoadConversations(NavigationParameters parameters)
        {
            // A new collection must exist before the callback fires, since the callback clears and
            // fills it. Replacing it also raises a change on Conversations so the view rebinds.
            Conversations = new ObservableRangeCollection<ConversationDto>();
            GetLocalConversations();

            var navMode = NavigationMode;
            // Only a back navigation can skip the load. Forward navigations always read the
            // parameters and fetch from the network.
            if (navMode.Equals(NavigationMode.Back))
            {
                var backFromApp = false;
                if (parameters.ContainsKey("IsFromConversationList"))
                {
                    backFromApp = (bool)parameters["IsFromConversationList"];
                }
                if (backFromApp)
                {
                    return;
                }
            }

            IsApplicant = false;
            IsBusy = true;
            BaseIsFromConversationList = true;

            // Each key is read only if present, so a missing key leaves that property's earlier
            // value in place. The casts throw if a key carries a value of another type.
            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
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
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }
            if (IsApplicant)
            {
                if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                {
                    ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
                }
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            // Passed as the third argument of DisplayAlertAsync, which is the dialog's
            // cancel-button text.
            var error = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var loginError = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            IsContainerVisible = false;

            // Offline: clears busy, shows the alert, starts going back and returns without a
            // fetch.
            var isConnected = _networkConnectivity.CheckConnection();
            if (isConnected.Equals(false))
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), error);
                ExecuteBackCommand();
                return;
            }

            // Fetches conversations for the user name read from the parameters; an empty or
            // missing name is passed through as is.
            var response = await _conversationManager.GetConversations(UserNameLocal);

            if (response.StatusCode == 0)
            {
                // Status 0 is the success path: the unread count and the last unread date are
                // handed to the notification manager with this text template.
                await NotificationManager.AddNotification("ACT01", "You have {number} unread message(s)", response.LastUnreadMessageDate, response.UnreadCount);
            }
            else if (response.StatusCode == 100)
            {
                // Status 100 shows its own message and goes back. Unlike the offline path it does
                // not return, so the last two lines of the method still run.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), error);
                ExecuteBackCommand();
            }
            else if (response.StatusCode == 401)
            {
                // Status 401 shows a message, awaits the logout and then marks the session not
                // authorized; this branch has no back navigation.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), error);

                await ExecuteLogOut();
                SetNotAuthorized();
            }
            else
            {
                // Every other status gets the same message as the offline case and goes back.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), error);
                ExecuteBackCommand();
            }

            // Reached after every status branch, so busy is cleared and the container shown even
            // after an error alert.
            IsBusy = false;
            IsContainerVisible = true;
        }


		#endregion

		/// <summary>
		/// Runs the same load as OnNavigatedTo, but only on iOS.
		/// </summary>
		public override void OnNavigatingTo(NavigationParameters parameters)
		{
			base.OnNavigatingTo(parameters);

			if (Device.RuntimePlatform == Device.iOS)
			{
				LoadConversations(parameters);
			}

		}
	}
}
