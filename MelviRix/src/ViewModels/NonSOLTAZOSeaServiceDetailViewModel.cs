/*
 * Shows the detail of one non-SOLTAZO sea service record. On arrival it copies the seafarer's
 * identity values from the navigation parameters into bindable properties. If a sea service id is
 * also present, it fetches that record through the sea service manager and sets the visibility
 * flags from the returned status code. The back command sends the same identity values back, so
 * the previous page gets its state again. The identity values are read before the fetch because
 * the user name sent to the manager comes from them.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.Entities;
using MelviRix.Common.LocalStorage;
using MelviRix.Entities.SeafarerSeaService;
using MelviRix.Common.Constants;
using MelviRix.Managers.Conversation;
using MelviRix.Common.Settings;
using MelviRix.PushNotification.Services;
using MelviRix.Managers;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels
{
	public class NonSOLTAZOSeaServiceDetailViewModel : BaseViewModel, INavigationAware
	{
		IPinStorage _pinStorage;
		INonSOLTAZOSeafarerSeaServiceManager _seafarerSeaServiceManager;
		/// <summary>
		/// User name taken from navigation; it is sent to the manager and returned on back, and
		/// stays empty if the parameter never arrives.
		/// </summary>
		string userNameLocal = string.Empty;
		string FirstName = string.Empty;
		string LastName = string.Empty;
		string _DisplayID;
		public NonSOLTAZOSeaServiceDetailViewModel(
			INavigationService navigationService,
			IPageDialogService pageDialogService,
			IMessageHelper messageHelperService,
			INotificationManager notificationManager,
			INonSOLTAZOSeafarerSeaServiceManager seafarerSeaServiceManager,
			IPinStorage pinStorage,
			IConversationManager conversationManager,
			IAnnouncementManager announcementManager,
			ISettings settings,
			INotificationRegistrationService notificationRegistrationService,
			IPageTimeoutService pageTimeoutService,
			IPicture picture)
			: base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
		{
			_pinStorage = pinStorage;
			_seafarerSeaServiceManager = seafarerSeaServiceManager;
			Analytics.TrackEvent("Non SOLTAZO Sea Service Page has been accessed");
		}
		public string DisplayID
		{
			get { return _DisplayID; }
			set { SetProperty(ref _DisplayID, value); }
		}
		private NonSOLTAZOSeaServiceDetailEntity _detailEntity;
		public NonSOLTAZOSeaServiceDetailEntity DetailEntity
		{
			get { return _detailEntity; }
			set { SetProperty(ref _detailEntity, value); }
		}

		private string _displayName;
		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value); }
		}
		private string _userID;
		public string UserID
		{
			get { return _userID; }
			set { SetProperty(ref _userID, value); }
		}
		private string _profileImage;
		public string ProfileImage
		{
			get { return _profileImage; }
			set { SetProperty(ref _profileImage, value); }
		}
		private string _countryCode;
		public string CountryCode
		{
			get { return _countryCode; }
			set { SetProperty(ref _countryCode, value); }
		}
		private bool _isDetailVisible;
		public bool IsDetailVisible
		{
			get { return _isDetailVisible; }
			set { SetProperty(ref _isDetailVisible, value); }
		}
		private bool _noRecordIsVisible;
		public bool NoRecordIsVisible
		{
			get
			{
				return _noRecordIsVisible;
			}
			set { SetProperty(ref _noRecordIsVisible, value); }
		}
		#region Template
		public string TemplateTitle { get { return "NON-SOLTAZO SEASERVICE"; } }
		public string TemplateBackButton { get { return "\uF111"; } }
		#endregion
		private DelegateCommand _backCommand;
		/// <summary>
		/// The command is created on first access and the same instance is reused after that.
		/// </summary>
		public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

		/// <summary>
		/// Packs the six identity values under the same keys OnNavigatedTo reads, so the previous
		/// page receives what this page was given. The error branch of OnNavigatedTo also calls it,
		/// without awaiting.
		/// </summary>
		async void ExecuteBackCommand()
		{
			NavigationParameters param = new NavigationParameters();
			param.Add(ParameterKeys.SeafarerID, UserID);
			param.Add(ParameterKeys.DisplayedName, DisplayName);
			param.Add(ParameterKeys.UserName, userNameLocal);
			param.Add(ParameterKeys.ProfilePicture, ProfileImage);
			param.Add(ParameterKeys.CountryCode, CountryCode);
			param.Add(ParameterKeys.DisplayID, DisplayID);
			await NavigationService.GoBackAsync(param);
		}

		public override void OnNavigatedFrom(NavigationParameters parameters) { base.OnNavigatedFrom(parameters); }

		public override async void OnNavigatedTo(NavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			// Each key is optional; a missing key leaves the property at its previous value, which
			// is null or empty on a first visit.
			if (parameters.ContainsKey(ParameterKeys.UserName))
				userNameLocal = (string)parameters[ParameterKeys.UserName];

			if (parameters.ContainsKey(ParameterKeys.SeafarerID))
				UserID = (string)parameters[ParameterKeys.SeafarerID];

			if (parameters.ContainsKey(ParameterKeys.DisplayedName))
				DisplayName = (string)parameters[ParameterKeys.DisplayedName];

			if (parameters.ContainsKey(ParameterKeys.ProfilePicture))
				ProfileImage = (string)parameters[ParameterKeys.ProfilePicture];

			if (parameters.ContainsKey(ParameterKeys.CountryCode))
				CountryCode = (string)parameters[ParameterKeys.CountryCode];

			if (parameters.ContainsKey(ParameterKeys.DisplayID))
				DisplayID = (string)parameters[ParameterKeys.DisplayID];
			if (parameters.ContainsKey(ParameterKeys.NonSOLTAZOSeaServiceID))
			{
				// Convert.ToInt32 accepts a boxed int or a numeric string, turns null into 0 and
				// throws on a non-numeric string.
				int NONOSMSeaServiceID = Convert.ToInt32(parameters[ParameterKeys.NonSOLTAZOSeaServiceID]);
				// This text is used as the dismiss-button label of the error alerts below, not as
				// their message.
				string DisplayPageSessionMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");
				// Busy is shown and both panels are hidden before the request, so stale detail or
				// the no-record text can't show while it loads.
				IsBusy = true;
				IsDetailVisible = false;
				NoRecordIsVisible = false;
				// The 200 ms wait comes after the flag changes, so bindings see the busy state
				// before the request starts.
				await Task.Delay(200);
				DetailEntity = await _seafarerSeaServiceManager.GetSeaServiceDetail(userNameLocal, NONOSMSeaServiceID);
				// Only OK shows the detail panel. A status code other than the four handled here
				// leaves both panels hidden, and the only change is that busy is cleared.
				if (DetailEntity.StatusCode == (int)HttpStatusCodeEnum.OK)
				{
					IsDetailVisible = true;
				}
				else if (DetailEntity.StatusCode == (int)HttpStatusCodeEnum.InternalServerError)
				{
					// Busy is cleared first so the indicator is off while the alert is shown.
					IsBusy = false;
					await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), DisplayPageSessionMessage);
					// Not awaited, so the back navigation starts and execution goes on to clear
					// busy below.
					ExecuteBackCommand();
				}
				else if (DetailEntity.StatusCode == (int)HttpStatusCodeEnum.Unauthorized)
				{
					IsBusy = false;
					await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), DisplayPageSessionMessage);
					// Logout is awaited before the view model is marked not authorized.
					await ExecuteLogOut();
					SetNotAuthorized();
				}
				else if (DetailEntity.StatusCode == (int)HttpStatusCodeEnum.NoContent)
				{
					// An empty result shows the no-record message instead of the detail panel.
					NoRecordIsVisible = true;
				}
				// Reached after every branch, so busy ends cleared whatever status came back.
				IsBusy = false;
				DisplayPageSessionMessage = null;
			}
		}

		public override void OnNavigatingTo(NavigationParameters parameters) { base.OnNavigatingTo(parameters); }
	}
}
