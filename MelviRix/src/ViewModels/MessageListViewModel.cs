/*
 * Backs an inbox message list page by holding the user's identity fields as bindable properties
 * and passing them on through Prism navigation parameters. OnNavigatingTo checks connectivity
 * first and, when offline, shows an alert and goes back. OnNavigatedTo then copies whichever
 * identity keys are present into the properties. The two commands rebuild parameter sets from
 * those properties, so the keys read in OnNavigatedTo and the keys written by the commands must
 * stay in step.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.ObjectModel;
using MelviRix.Entities;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Settings;
using MelviRix.Common.Network;
using System.Threading.Tasks;
using Prism.Services;
using MelviRix.Helpers;

namespace MelviRix.ViewModels
{
    public class MessageListViewModel : BaseViewModel , INavigationAware
    {
        #region Private Members
		private INavigationService _navigationService;
		private ISettings _settings;
        private readonly IPageDialogService _dialogService; 
        private IMessageHelper _messageHelper;
        private INetworkConnectivity _networkConnectivity;
        /// <summary>
        /// Defaults to false and is reset to false on every OnNavigatedTo.
        /// </summary>
        private bool _IsApplicant = false;
		private string _userNameLocal;
        /// <summary>
        /// Starts as an empty string, while the other identity fields start as null until a
        /// navigation parameter sets them.
        /// </summary>
        private string _firstName = string.Empty;
		private string _lastName;
		private string _displayName;
		private string _userID;
		private string _profileImage;
		private string _countryCode;
		private bool _isBusy;

		private ObservableCollection<InboxMessageShortEntity> _inboxMessageEntities;

	    #endregion

		#region Constructor
		public MessageListViewModel(INavigationService navigationService, IMessageHelper messageHelper, ISettings settings, INetworkConnectivity networkConnectivity , IPageDialogService dialogService)
        {
			_navigationService = navigationService;
			_settings = settings;
			_dialogService = dialogService;
		    _messageHelper = messageHelper;
            _networkConnectivity = networkConnectivity;
            // Sent once per constructed instance, not on each time the page is shown.
            Analytics.TrackEvent("Message inbox Page has been accessed");
        }

		

		#endregion
		#region Public Properties
		public bool IsApplicant
		{
			get => _IsApplicant;
			set => SetProperty(ref _IsApplicant, value);
		}
		public string UserNameLocal
        {
            get => _userNameLocal;
            set => SetProperty(ref _userNameLocal, value);
        }
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }
        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value);
        }
		public bool IsBusy
		{
			get => _isBusy;
			set => SetProperty(ref _isBusy, value);
		}
		public ObservableCollection<InboxMessageShortEntity> InboxMessageEntities
		{
			get => _inboxMessageEntities;
			set => SetProperty(ref _inboxMessageEntities, value);
		}
		public string TemplateTitle
		{
			get
			{
				// Looked up through the message helper on every read, since the getter has no
				// cache.
				return  _messageHelper.GetMessage("INBOX_ITEM_LABEL_001");
			}
		}
		public string TemplateBackButton
		{
			get
			{
				return "\uF111";
			}
		}
		public string AttachmentIcon
		{
			get
			{
				return "\uF2AA";
			}
		}
		#endregion

		#region Command
		private DelegateCommand<InboxMessageShortEntity> _navigateToDetailPageCommand;
        /// <summary>
        /// Created on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public DelegateCommand<InboxMessageShortEntity> NavigateToDetailPageCommand => _navigateToDetailPageCommand ?? (_navigateToDetailPageCommand = new DelegateCommand<InboxMessageShortEntity>(NavigateToDetailsPage));

		private DelegateCommand _backCommand;
		public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

		/// <summary>
		/// Returns the identity fields to the previous page under the keys that OnNavigatedTo
		/// reads, including IsApplicant, so the earlier page can restore them. Being async void,
		/// any failure from GoBackAsync is not reported to the command's caller.
		/// </summary>
		private async void ExecuteBackCommand()
		{
			var navigationParameters = new NavigationParameters();
			navigationParameters.Add("SeafarerID", UserID);
			navigationParameters.Add("DisplayedName", DisplayName);
            navigationParameters.Add("FirstName", FirstName);
            navigationParameters.Add("LastName", LastName);
            navigationParameters.Add("UserName", UserNameLocal);
			navigationParameters.Add("ProfilePicture", ProfileImage);
			navigationParameters.Add("CountryCode", CountryCode);
			navigationParameters.Add("IsApplicant", IsApplicant);
			await _navigationService.GoBackAsync(navigationParameters);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// inboxMessage must not be null, because its Id is read to build the "MessageId" value,
		/// which is passed as a string. Unlike the back command, IsApplicant is not forwarded here.
		/// </summary>
		private void NavigateToDetailsPage(InboxMessageShortEntity inboxMessage)
		{
			var navigationParameter = new NavigationParameters();
			navigationParameter.Add("MessageId", Convert.ToString(inboxMessage.Id));
			navigationParameter.Add("DisplayedName", DisplayName);
			navigationParameter.Add("SeafarerID", UserID);
            navigationParameter.Add("FirstName", FirstName);
			navigationParameter.Add("LastName", LastName);
			navigationParameter.Add("UserName", UserNameLocal);
			navigationParameter.Add("ProfilePicture", ProfileImage);
			navigationParameter.Add("CountryCode", CountryCode);
			IsBusy = true;
            // Marks the entity as read in memory before navigating; this method makes no other
            // call to record that.
            inboxMessage.IsRead = true;
            _navigationService.NavigateAsync("MessageDetail", navigationParameter);
		    IsBusy = false;
		}
		#endregion
        #region INavigation
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

		public async void OnNavigatedTo(NavigationParameters parameters)
        {
            var value = _messageHelper.GetMessage("MESSAGE_INFO_001");
			// Reset first so that arriving without an "IsApplicant" key leaves the flag false
			// instead of keeping the value from an earlier visit.
			IsApplicant = false;
			if (parameters.ContainsKey("UserName"))
			{
				// Each value is cast directly, so a value of another type under one of these keys
				// throws InvalidCastException. A missing key leaves that property unchanged.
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
				// This is an unboxing cast, so a null or non-bool value under this key throws.
				IsApplicant = (bool)parameters["IsApplicant"];
			}
			await Task.Delay(500);
        }

		public async void OnNavigatingTo(NavigationParameters parameters)
		{
			// When offline, this clears the busy flag, waits for the alert to be dismissed, and
			// then goes back. It uses the base class's PageDialogService, MessageHelperService and
			// NavigationService members, not the injected fields.
			if (!_networkConnectivity.CheckConnection())
			{
				IsBusy = false;
				await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
				await NavigationService.GoBackAsync();
			}
		}
		#endregion
	}
}
