/*
 * Popup menu for a value, such as a phone number, that offers to copy it or open the phone dialer
 * with it. OnNavigatedTo reads the value from "ItemToBeCopied" and decides by platform and device
 * idiom whether the dial option is shown. Each command closes the popup when done. Copy and dial
 * failures are reported through toasts.
 */
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.PhoneMessaging;
using MelviRix.Common.Toast;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class CopyMenuNumberPopUpViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Services used only by the commands; they are supplied through the constructor and not
        /// passed to the base class.
        /// </summary>
        private readonly ICopyToClipboardService _copyToClipboardService;
        private readonly IPhoneMessagingService _phoneMessagingService;
        private readonly IStringHelper _stringHelper;
        private readonly IUserDialogService _userDialogService;

        #region -- Public Properties --
        /// <summary>
        /// Value from navigation; on iOS the dial command overwrites it with the cleaned text, so
        /// the view then shows that form.
        /// </summary>
        string _Value;
        public string Value
        {
            get => _Value;
            set => SetProperty(ref _Value, value);
        }

        /// <summary>
        /// Controls whether the dial option is shown; on platforms other than iOS and Android it
        /// stays false.
        /// </summary>
        bool _IsDialerVisible;
        public bool IsDialerVisible
        {
            get => _IsDialerVisible;
            set => SetProperty(ref _IsDialerVisible, value);
        }

        #endregion

        #region -- Public Command --
        DelegateCommand _CopyCommand;
        public DelegateCommand CopyCommand => _CopyCommand ?? (_CopyCommand = new DelegateCommand(ExecuteCopyCommand));
        /// <summary>
        /// Passes Value to the clipboard service, confirms with a toast naming the value, then
        /// closes the popup.
        /// </summary>
        void ExecuteCopyCommand()
        {
            _copyToClipboardService.CopyTextFromClipboard(Value);
            _userDialogService.Toast($"{Value} has been copied successfully", 3000);
            NavigationService.PopupGoBackAsync();
        }

        DelegateCommand _DialerCommand;
        public DelegateCommand DialerCommand => _DialerCommand ?? (_DialerCommand = new DelegateCommand(ExecuteDialerCommand));
        void ExecuteDialerCommand()
        {
            // Only iOS passes the number through RemoveSpecialCharacters before dialing; Android
            // leaves Value unchanged.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    Value = _stringHelper.RemoveSpecialCharacters(Value);
                    break;
                case Device.Android:
                    Value = Value;
                    break;
            }

            // OpenDialer reports success as a bool; on false a toast explains the failure, and the
            // popup closes in both cases.
            var DialerOpen = _phoneMessagingService.OpenDialer(Value);
            if (!DialerOpen)
            {
                _userDialogService.Toast("Unable to open phone's dialer", 3000);
            }
            NavigationService.PopupGoBackAsync();
        }

        DelegateCommand _CloseMenuCommand;
        public DelegateCommand CloseMenuCommand => _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));
        /// <summary>
        /// Closes the popup without copying or dialing.
        /// </summary>
        void ExecuteCloseMenuCommand()
        {
            NavigationService.PopupGoBackAsync();
        }
        #endregion

        #region -- Public Methods --
        /// <summary>
        /// Uses the four-argument base constructor, unlike the other popups, and keeps the extra
        /// services locally.
        /// </summary>
        public CopyMenuNumberPopUpViewModel(INavigationService navigationService,
                                        IPageDialogService pageDialogService,
                                        IMessageHelper messageHelper,
                                        IStringHelper stringHelper,
                                        IPhoneMessagingService phoneMessagingService,
                                        INotificationManager notificationManager,
                                        ICopyToClipboardService copyToClipboardService,
                                        IUserDialogService userDialogService) : base(navigationService, pageDialogService, messageHelper, notificationManager)
        {
            _copyToClipboardService = copyToClipboardService;
            _phoneMessagingService = phoneMessagingService;
            _stringHelper = stringHelper;
            _userDialogService = userDialogService;
            // Logs an App Center analytics event each time this view model is constructed, which
            // is once per opening of the menu when a new instance is created.
            Analytics.TrackEvent("Copy Menu has been accessed");
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without this parameter, Value stays null and both copy and dial act on null.
            if (parameters.ContainsKey("ItemToBeCopied"))
            {
                Value = (string)parameters["ItemToBeCopied"];
            }

            // iOS shows dialing only on phone idiom, so a tablet hides it; Android always shows
            // it.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    IsDialerVisible = Device.Idiom.Equals(TargetIdiom.Phone);
                    break;
                case Device.Android:
                    IsDialerVisible = true;
                    break;
            }

        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }
        #endregion
    }
}
