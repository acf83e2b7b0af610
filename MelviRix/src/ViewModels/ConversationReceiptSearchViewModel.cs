/*
 * Backs a popup that searches for recipients of a conversation and hands the chosen user back to
 * the page that opened it. OnNavigatedTo stores the caller's user name and profile values.
 * SearchReceipts sends UserNameLocal and SearchString to the conversation manager and publishes
 * the users it finds in Recipients. A counter of running searches lets only a search that finishes
 * when no other is still running fill the list, so results from overlapping searches are dropped.
 * The select and close commands both pop the popup with a FromSelectRecipient flag, and CanClose
 * blocks repeat taps while that navigation runs.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Entities.User;
using MelviRix.Helpers;
using MelviRix.Helpers.Chat;
using MelviRix.Managers.Conversation;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels
{
	public partial class ConversationReceiptSearchViewModel : BaseViewModel, INavigationAware
	{
		#region Private Variables

		ISettings _settings;
		IConversationManager _conversationManager;
		INetworkConnectivity _networkConnectivity;
		string _userNameLocal;
		string _firstName;
		string _lastName;
		string _displayName;
		string _userID;
		string _profileImage;
		string _countryCode;
		bool _isBusy;
		bool _isContainerVisible;
		string _searchString;
		bool _isSearching;
		bool _canClose;
		bool _isNoRecordVisible;
		int _currentSearchCount;

		#endregion

		#region Constructor

		/// <summary>
		/// Starts Recipients as an empty list, so bindings and the Count check never see null
		/// before the first search. CanClose starts true, so both commands are enabled at first. An
		/// analytics event is tracked on every construction.
		/// </summary>
		public ConversationReceiptSearchViewModel(
			INavigationService navigationService
			, IPageDialogService pageDialogService
			, IMessageHelper messageHelperService
			, ISettings settings
			, IConversationManager conversationManager
			, INetworkConnectivity networkConnectivity)
			: base(navigationService, pageDialogService, messageHelperService)
		{
			_firstName = string.Empty;
			_recipients = new List<UserEntity>();
			_canClose = true;

			_settings = settings;
			_conversationManager = conversationManager;
			_networkConnectivity = networkConnectivity;

            //Analytics Tracking
            Analytics.TrackEvent("Search Recipients for Conversation Page has been accessed");
		}

		#endregion

		#region Public Properties

		public string UserNameLocal
		{
			get { return _userNameLocal; }
			set { SetProperty(ref _userNameLocal, value); }
		}

		public string FirstName
		{
			get { return _firstName; }
			set { SetProperty(ref _firstName, value); }
		}

		public string LastName
		{
			get { return _lastName; }
			set { SetProperty(ref _lastName, value); }
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value); }
		}

		public string UserID
		{
			get { return _userID; }
			set { SetProperty(ref _userID, value); }
		}

		public string ProfileImage
		{
			get { return _profileImage; }
			set { SetProperty(ref _profileImage, value); }
		}

		public string CountryCode
		{
			get { return _countryCode; }
			set { SetProperty(ref _countryCode, value); }
		}

		public bool IsBusy
		{
			get { return _isBusy; }
			set { SetProperty(ref _isBusy, value); }
		}

		public bool IsContainerVisible
		{
			get { return _isContainerVisible; }
			set { SetProperty(ref _isContainerVisible, value); }
		}

		public string SearchString
		{
			get { return _searchString; }
			set { SetProperty(ref _searchString, value); }
		}

		List<UserEntity> _recipients;
		public List<UserEntity> Recipients
		{
			get { return _recipients; }
			set { this.SetProperty(ref _recipients, value); }
		}

		public bool IsSearching
		{
			get { return _isSearching; }
			set { SetProperty(ref _isSearching, value); }
		}

		/// <summary>
		/// True only while the network check passes and no search is running; the value is worked
		/// out on each read and is not stored.
		/// </summary>
		public bool CanSearch
		{
			get { return _networkConnectivity.CheckConnection() && !IsSearching; }
		}

		public bool CanClose
		{
			get { return _canClose; }
			set { SetProperty(ref _canClose, value); }
		}

		public bool IsNoRecordVisible
		{
			get { return _isNoRecordVisible; }
			set { SetProperty(ref _isNoRecordVisible, value); }
		}

		public int CurrentSearchCount
		{
			get { return _currentSearchCount; }
			set { SetProperty(ref _currentSearchCount, value); }
		}

		#endregion

		#region Commands

		DelegateCommand<UserEntity> _selectRecipientCommand;
		/// <summary>
		/// Created on first access. ObservesCanExecute ties its enabled state to CanClose, so it
		/// stays disabled while a navigation from either command is in progress.
		/// </summary>
		public DelegateCommand<UserEntity> SelectRecipientCommand => _selectRecipientCommand ?? (_selectRecipientCommand = new DelegateCommand<UserEntity>(async x =>
		{
			await ExecuteSelectRecipientCommand(x);
		}).ObservesCanExecute(() => CanClose));

		/// <summary>
		/// Disables both commands and pops the popup with the chosen user under SelectedRecipient.
		/// It then empties Recipients and re-enables the commands after the navigation completes.
		/// </summary>
		async Task ExecuteSelectRecipientCommand(UserEntity user)
		{
			CanClose = false;

			NavigationParameters parameters = new NavigationParameters();
			parameters.Add("FromSelectRecipient", true);
			parameters.Add("SelectedRecipient", user);
			await NavigationService.PopupGoBackAsync(parameters);

			// clear values
			Recipients = new List<UserEntity>();

			CanClose = true;
		}

		DelegateCommand _closeCommand;
		public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(async () =>
		{
			await ExecuteCloseCommand();
		}).ObservesCanExecute(() => CanClose));

		/// <summary>
		/// Works like selecting a recipient, but the parameters carry only the FromSelectRecipient
		/// flag and no SelectedRecipient entry.
		/// </summary>
		async Task ExecuteCloseCommand()
		{
			CanClose = false;

			NavigationParameters parameters = new NavigationParameters();
			parameters.Add("FromSelectRecipient", true);
			await NavigationService.PopupGoBackAsync(parameters);

			CanClose = true;
		}
		#endregion

		#region Public Helpers

		//Perform Search
		public async Task SearchReceipts()
		{
			// Records whether this call has already lowered the running count, so the catch block
			// lowers it at most once per call.
			bool countReduced = false;
			try
			{
				// Each call marks searching and hides the no-record message, then adds itself to
				// CurrentSearchCount before awaiting, so overlapping calls can tell whether others
				// are still pending.
				IsSearching = true;
				IsNoRecordVisible = false;

				// set current search count
				CurrentSearchCount += 1;

				// clear previous seafarer
				Recipients = new List<UserEntity>();
				// Status codes other than 200 and the dummy 204 are only logged, and the
				// response's Users are still used below.
				var response = await _conversationManager.SearchRecipients(UserNameLocal, SearchString);
				if (response.StatusCode != (int)UsersModel.StatusCodeEnum.E200_OK && response.StatusCode != (int)UsersModel.StatusCodeEnum.E204_DUMMY)
				{
					Debug.WriteLine($"ResponseMessage => {response.Message}");
				}

				// reduce count
				CurrentSearchCount -= 1;
				countReduced = true;

				// ignore result if count is not yet zero, this shows that there are other search running
				if (CurrentSearchCount > 0)
				{
					// Example: searches A and B start, and the count is 2. A finishes first and
					// the count drops to 1, so A's users are dropped and the current list is
					// cleared. When B finishes, the count drops to 0, and B's users fill
					// Recipients and clear IsSearching.
					Recipients.Clear();
				}
				else
				{
					// add found seafarer
					Recipients = response.Users;

					// An empty result shows the no-record message. IsSearching is cleared only
					// here, by the search that brings the count to zero.
					if (Recipients.Count == 0)
					{
						IsNoRecordVisible = true;
					}

					IsSearching = false;
				}
			}
			catch (Exception e)
			{
				// An exception still reduces the count once, and the last running search clears IsSearching.
				Debug.WriteLine($"{GetType().FullName}.SearchReceipts() EXCEPTION: {e.Message}");
				// If the failure came after the decrement, for example while reading the
				// response's users, the count is not lowered a second time.
				if (!countReduced)
				{
					CurrentSearchCount -= 1;
				}
				if (CurrentSearchCount <= 0)
				{
					IsSearching = false;
				}
			}
		}
		#endregion

		#region Overrides

		public override void OnNavigatedFrom(NavigationParameters parameters)
		{

		}

		/// <summary>
		/// Copies whichever of these optional keys are present, and absent keys leave earlier
		/// values unchanged. Each value is cast to string, so a value of another type throws
		/// InvalidCastException. The SeafarerID entry is stored in UserID.
		/// </summary>
		public override void OnNavigatedTo(NavigationParameters parameters)
		{
			if (parameters.ContainsKey("UserName"))
			{
				UserNameLocal = (string)parameters["UserName"];
			}

			if (parameters.ContainsKey("SeafarerID"))
			{
				UserID = (string)parameters["SeafarerID"];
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
		}

		public override void OnNavigatingTo(NavigationParameters parameters)
		{

		}

		#endregion
	}
}
