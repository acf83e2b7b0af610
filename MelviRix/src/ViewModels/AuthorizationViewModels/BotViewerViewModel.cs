/*
 * Backs a help conversation page opened from the login flow. The constructor logs an analytics
 * event and keeps the connectivity checker. On arrival, OnNavigatedTo clears the applicant flag,
 * shows an error alert and goes back when offline, then reads an optional IsApplicant parameter.
 * The back command asks the user to confirm leaving, and on OK returns to the previous page,
 * passing the flag only when it is true.
 */
using MelviRix.Common.Network;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.AuthorizationViewModels
{
    public class BotViewerViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Set once in the constructor and queried on each arrival in OnNavigatedTo.
        /// </summary>
        INetworkConnectivity _networkConnectivity;

        public BotViewerViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService,
                                    INotificationManager notificationManager, INetworkConnectivity networkConnectivity) : base(navigationService, pageDialogService, messageHelperService,
                                        notificationManager)
        {
            // Logged in the constructor, so once per instance rather than once per visit.
            Analytics.TrackEvent("Bot Viewer on login page has been accessed");

            _networkConnectivity = networkConnectivity;
        }

        #region -- Template Properties --

        public string TemplateTitle
        {
            get { return "HELP"; }
        }

        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        /// <summary>
        /// Cleared on each arrival and set from the "IsApplicant" parameter; it decides whether
        /// back navigation carries the flag.
        /// </summary>
        public bool IsApplicant { get; set; }

        #endregion

        #region -- Commands --

        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand
        {
            // Built on first read and reused afterwards.
            get { return _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand)); }
        }
        private async void ExecuteBackCommand()
        {

            bool answer = await PageDialogService.DisplayAlertAsync(string.Empty, "Are you sure you want to leave this conversation?", "OK", "CANCEL");
            // Choosing CANCEL leaves the user on the page.
            if (answer)
            {
                //Passing applicant flag then navigate back
                if (IsApplicant)
                {
                    // Only a true flag is forwarded; when false, the previous page gets no
                    // "IsApplicant" key.
                    NavigationParameters param = new NavigationParameters();
                    param.Add("IsApplicant", IsApplicant);
                    await NavigationService.GoBackAsync(param);
                }
                else
                {
                    await NavigationService.GoBackAsync();
                }
            }
        }

        #endregion

        #region -- Overrides --


        public override async void OnNavigatedTo(NavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

			// Cleared first so a value from an earlier visit does not persist when the incoming
			// parameters lack the key.
			IsApplicant = false;

			// Used as the button text of the offline alert.
			string msg_001 = MessageHelperService.GetMessage("MESSAGE_INFO_001");
			MessageHelperService.GetMessage("MESSAGE_INFO_002");

			if (!_networkConnectivity.CheckConnection())
			{
				// Awaited so the user dismisses the alert before the page is left.
				await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), msg_001);

				await NavigationService.GoBackAsync();
			}

			// The cast needs a bool stored under this key.
			if (parameters.ContainsKey("IsApplicant"))
				IsApplicant = (bool)parameters["IsApplicant"];
        }
        #endregion
    }
}
