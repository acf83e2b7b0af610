/*
 * Backs a page that shows a privacy statement in a web view and records the user's agreement. The
 * constructor marks the page busy, picks a statement URL, repeats an alert until a connection
 * exists, then starts a one-shot 15-second timer. The web view's navigating and navigated commands
 * set and clear IsBusy, and the timer reads that flag to decide whether loading has stalled.
 * OnNavigatingTo reads the applicant and notification flags, picks the URL again and chooses which
 * layout to show. Agree and Back then route the user onward according to IsApplicant.
 */
using MelviRix.Common.Network;
using MelviRix.Helpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels
{
    public class PrivacyStatementViewModel : BaseViewModel
    {
        INetworkConnectivity _networkConnectivity;
        private bool _isFromLoginPage;
        private bool _isLayoutForApplicantVisible;

        /// <summary>
        /// Shown to non-applicants; GetTermsAndConditionURL picks between this and the applicant
        /// URL.
        /// </summary>
        private string seafarerURLValue = "https://app-storage.example/terms/PrivacyPolicy.html";
        private string applicantURLValue = "https://crew-portal.example/ApplicantManagement/GDPRTermsAndCondition";

        public bool IsFromLoginPage
        {
            get { return _isFromLoginPage; }
            set
            {
                SetProperty(ref _isFromLoginPage, value);
            }
        }

        public bool IsLayoutForApplicantVisible
        {
            get { return _isLayoutForApplicantVisible; }
            set
            {
                SetProperty(ref _isLayoutForApplicantVisible, value);
            }
        }

        /// <summary>
        /// Starts true so the new-install layout shows until OnNavigatingTo sets the layout flags.
        /// </summary>
        private bool _isLayoutForNewInstallVisible = true;

        public bool IsLayoutForNewInstallVisible
        {
            get { return _isLayoutForNewInstallVisible; }
            set
            {
                SetProperty(ref _isLayoutForNewInstallVisible, value);
            }
        }

        private string _privacyPolicyurl;

        public string PrivacyPolicyURL
        {
            get { return _privacyPolicyurl; }
            set
            {
                SetProperty(ref _privacyPolicyurl, value);
            }
        }

        public Action Refresh { get; set; }

        private DelegateCommand _backCommand;

        /// <summary>
        /// Created on first access and reused afterwards, like the other commands here.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        private async void ExecuteBackCommand()
        {
            ExecuteBackNavigation();
        }

        /// <summary>
        /// Sends IsApplicant to Login so that page gets the same mode this one was opened with.
        /// </summary>
        private async void ExecuteBackNavigation()
        {            
            var navParams = new NavigationParameters();
            navParams.Add("IsApplicant", IsApplicant);
            await NavigationService.NavigateAsync("Login", navParams, null, false);
        }

        private DelegateCommand _agreeCommand;
        public DelegateCommand AgreeCommand => _agreeCommand ?? (_agreeCommand = new DelegateCommand(ExecuteAgreeCommand));

        /// <summary>
        /// Bound to the web view's navigated event; clearing IsBusy here tells the 15-second timer
        /// that the page finished loading.
        /// </summary>
        private DelegateCommand _webViewNavigated;
        public DelegateCommand WebViewNavigated => _webViewNavigated ?? (_webViewNavigated = new DelegateCommand(ExecuteWebViewNavigated));

        /// <summary>
        /// Bound to the web view's navigating event; a new load marks the page busy again.
        /// </summary>
        private DelegateCommand _webViewNavigating;
        public DelegateCommand WebViewNavigating => _webViewNavigating ?? (_webViewNavigating = new DelegateCommand(ExecuteWebViewNavigating));

        private bool _IsApplicant;
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        /// <summary>
        /// Runs before OnNavigatingTo, so IsApplicant is still false here and the first URL chosen
        /// is the non-applicant one.
        /// </summary>
        public PrivacyStatementViewModel(INavigationService navigationService, IPageDialogService pageDialogService, INetworkConnectivity networkConnectivity, IMessageHelper messageHelperService)
            : base(navigationService, pageDialogService, messageHelperService)
        {
            _networkConnectivity = networkConnectivity;
            Analytics.TrackEvent("Privacy Policy Startup has been accessed");
            IsBusy = true;
            CheckInternetConnection();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("IsFromNotification"))
            {
                IsFromLoginPage = (bool)parameters["IsFromNotification"];
            }
            // Picks the URL again now that IsApplicant may have been set from the parameters.
            GetTermsAndConditionURL();
            // The two layout flags are always opposite: IsFromNotification true shows the
            // applicant layout and hides the new-install one.
            IsLayoutForApplicantVisible = IsFromLoginPage ? true : false;
            IsLayoutForNewInstallVisible = IsFromLoginPage ? false : true;
        }

        /// <summary>
        /// Applicants go on to disclaimer creation; other users get FirstStartUp stored in the
        /// application properties and the popup is closed.
        /// </summary>
        private async void ExecuteAgreeCommand()
        {
            if (IsApplicant)
            {
                NavigationParameters navParams = new NavigationParameters();
                navParams.Add("IsApplicant", IsApplicant);
                await NavigationService.NavigateAsync("ApplicantDisclaimerCreation", navParams, null, false);
            }
            else
            {
                Application.Current.Properties["FirstStartUp"] = true;
                await NavigationService.PopupGoBackAsync(null, false);
            }
        }

        private void ExecuteWebViewNavigated()
        {
            IsBusy = false;
        }

        private void ExecuteWebViewNavigating()
        {
            IsBusy = true;
        }

        private void GetTermsAndConditionURL()
        {
            PrivacyPolicyURL = IsApplicant ? applicantURLValue : seafarerURLValue;
        }

        public async void CheckInternetConnection()
        {
            string strAlertMessageValue = MessageHelperService.GetMessage("MESSAGE_INFO_001");

            GetTermsAndConditionURL();

            // Each pass shows an alert and checks again only after the user dismisses it, so the
            // method stays here until a connection exists; on iOS a 250 ms delay comes before each
            // alert.
            while (!_networkConnectivity.CheckConnection())
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Task.Delay(250);
                }
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), strAlertMessageValue);
            }

            // Every path of the callback returns false, so it runs once. If the web view finished
            // within 15 seconds, IsBusy is false and the callback just returns.
            Device.StartTimer(TimeSpan.FromSeconds(15), () =>
            {
                if (IsBusy == false)
                    return false;

                // When loading is still pending, the popup is closed and pushed again with the
                // same IsApplicant value once the user dismisses the alert.
                ShowMessage(string.Empty, "Looks like you have unstable network at the moment, please try again.", "Ok", async () =>
                {
                    await NavigationService.PopupGoBackAsync(null, true);
                    var navParams = new NavigationParameters();
                    navParams.Add("IsApplicant", IsApplicant);
                    await NavigationService.PushPopupPageAsync("PrivacyStatement", navParams, false);
                });
                IsBusy = true;

                return false;
            });

        }

        /// <summary>
        /// Awaits the alert before running the callback, so the callback runs only after the dialog
        /// is closed.
        /// </summary>
        public async Task ShowMessage(string title, string message, string buttonText, Action afterHideCallback)
        {
            await PageDialogService.DisplayAlertAsync(title, message, buttonText);
            afterHideCallback?.Invoke();
        }
    }
}
