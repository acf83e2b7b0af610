/*
 * A dial-code picker popup. OnNavigatingTo records which phone field opened it and loads the full
 * code list the caller passes. ContainerDialCodes keeps that full list, and DialCodes is what the
 * view shows. Each search builds DialCodes anew from the full list, so narrowing and widening the
 * text never loses entries. Picking a code closes the popup and returns the code together with the
 * opening field's key set to true, so the calling page knows which field to fill. Closing sends
 * nothing back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Models.CommonModels;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.PopUpViewModels
{
    /// <summary>
    /// Pop-up that lists dial codes, narrows them by typed text and returns the tapped one with
    /// the flag of the phone field that opened it.
    /// </summary>
    public class CountryCodePopUpViewModel : BaseViewModel
    {
        public CountryCodePopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService,
            INotificationManager notificationManager, IConversationManager conversationManager,
            IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings,
            INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
        }

        /// <summary>
        /// Key of the phone field that opened the pop-up (IsFromPhone1, IsFromPhone2,
        /// IsFromMobilePhone1 or IsFromMobilePhone2); it goes back with the selection.
        /// </summary>
        public string FromField { get; set; }

        /// <summary>
        /// Replaced with a new collection on each search rather than changed in place, so the view
        /// rebinds to the whole result.
        /// </summary>
        private SmartObservableCollection<DialCodesModel> _DialCodes;
        public SmartObservableCollection<DialCodesModel> DialCodes
        {
            get => _DialCodes;
            set => SetProperty(ref _DialCodes, value);
        }

        /// <summary>
        /// Full unfiltered list that every search runs against.
        /// </summary>
        public List<DialCodesModel> ContainerDialCodes { get; set; } = new List<DialCodesModel>();

        private string _SearchItem;
        public string SearchItem { set { SetProperty(ref _SearchItem, value); } get { return _SearchItem; } }

        private DelegateCommand _SearchItemCommand;
        public DelegateCommand SearchItemCommand =>
            _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));

        /// <summary>
        /// Blank or whitespace text restores the full list. Any other text keeps codes whose
        /// country name contains it, ignoring case. For example "an" matches a name holding "An" or
        /// "an", and entries with no name are skipped.
        /// </summary>
        private void ExecuteSearchItemCommand()
        {
            if (String.IsNullOrWhiteSpace(SearchItem))
            {
                DialCodes = new SmartObservableCollection<DialCodesModel>(ContainerDialCodes);
            }
            else
            {
                var searchResult = ContainerDialCodes.Where(x => x.DialCode_CountryName != null && x.DialCode_CountryName.ToLower().Contains(SearchItem.ToLower())).ToList();
                DialCodes = new SmartObservableCollection<DialCodesModel>(searchResult);
            }
        }

        private DelegateCommand<DialCodesModel> _GetDialCodeItemCommand;
        public DelegateCommand<DialCodesModel> GetDialCodeItemCommand =>
            _GetDialCodeItemCommand ?? (_GetDialCodeItemCommand = new DelegateCommand<DialCodesModel>(ExecuteGetDialCodeItemCommand));

        /// <summary>
        /// The opening field's key, when known, goes back as true beside SelectedDialCode. If none
        /// was recorded, only the selection goes back.
        /// </summary>
        private async void ExecuteGetDialCodeItemCommand(DialCodesModel obj)
        {
            var navigationparameter = new NavigationParameters();
            if (!string.IsNullOrEmpty(FromField))
            {
                navigationparameter.Add(FromField, true);
            }
            navigationparameter.Add("SelectedDialCode", obj);
            await NavigationService.PopupGoBackAsync(navigationparameter);
        }

        private DelegateCommand _CloseMenuCommand;
        public DelegateCommand CloseMenuCommand =>
            _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));

        private async void ExecuteCloseMenuCommand()
        {
            // Closes without parameters, so the calling page receives no selection and no field
            // key.
            await NavigationService.PopupGoBackAsync();
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Cleared on each arrival so a key from an earlier opening cannot carry over. If more
            // than one key is true, the last in this order wins, for example IsFromPhone1 and
            // IsFromMobilePhone2 together leave IsFromMobilePhone2.
            FromField = null;
            foreach (var key in new[] { "IsFromPhone1", "IsFromPhone2", "IsFromMobilePhone1", "IsFromMobilePhone2" })
            {
                if (parameters.ContainsKey(key) && (bool)parameters[key])
                {
                    FromField = key;
                }
            }

            // Falls back to an empty list when the parameter is missing, of another type or has no
            // codes. Otherwise it holds the caller's own list object.
            ContainerDialCodes = new List<DialCodesModel>();
            if (parameters.ContainsKey("DialCodesModel") && parameters["DialCodesModel"] is DialCodesList list && list.DialCodes != null)
            {
                ContainerDialCodes = list.DialCodes;
            }
            // The popup opens showing every code, whatever SearchItem held before.
            DialCodes = new SmartObservableCollection<DialCodesModel>(ContainerDialCodes);
        }
    }
}
