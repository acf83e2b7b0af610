/*
 * A popup view model that lets a job seeker pick a rank and hands it back to the page that opened
 * it. When opening, the selection is reset to an empty rank and the rank list arrives under
 * "RanksContainer". ShowPopUpCommand with "Rank" opens "RankPopUp" with that list. When that popup
 * returns, OnNavigatedTo stores the chosen rank, and its name becomes the Rank text. Done goes
 * back with the rank only if it has an id, while Cancel goes back with just the two origin flags.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using System;
using Xamarin.Forms;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class ApplicantSearchJobPopUpViewModel : BaseViewModel
    {
        private RanksEntity _rankContainer;
        private RankEntity _SelectedRank;
        private string _Rank;
        private string _IsFrom;
        public ApplicantSearchJobPopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {

        }

        #region PROPERTY MEMBERS
        /// <summary>
        /// The rank list received when this popup opens; it is passed on unchanged to the rank
        /// popup.
        /// </summary>
        public RanksEntity rankContainer
        {
            get { return _rankContainer; }
            set { SetProperty(ref _rankContainer, value); }
        }

        /// <summary>
        /// Setting a rank also refreshes the Rank display text. A rank with an id shows its name,
        /// and one without an id, like the empty RankEntity set when opening, shows the
        /// placeholder.
        /// </summary>
        public RankEntity SelectedRank
        {
            get { return _SelectedRank; }
            set
            {
                SetProperty(ref _SelectedRank, value);

                if (_SelectedRank.RankId.HasValue)
                {
                    Rank = _SelectedRank.RankName;
                }
                else
                {
                    Rank = "Select Rank";
                }
            }
        }

        public string Rank
        {
            get { return _Rank; }
            set { SetProperty(ref _Rank, value); }
        }

        /// <summary>
        /// Name of the popup that last returned here. It keeps its old value when a return carries
        /// no "IsFrom" key.
        /// </summary>
        public string IsFrom
        {
            get { return _IsFrom; }
            set { SetProperty(ref _IsFrom, value); }
        }


        #endregion


        #region BINDABLE COMMAND
        DelegateCommand<string> _ShowPopUpCommand;
        /// <summary>
        /// The command is built on first access and reused after that.
        /// </summary>
        public DelegateCommand<string> ShowPopUpCommand => _ShowPopUpCommand ?? (_ShowPopUpCommand = new DelegateCommand<string>(ExecuteShowPopUpCommand));

        void ExecuteShowPopUpCommand(string parameter)
        {
            var navigationParams = new NavigationParameters();
            // Every call adds this flag, but only the "Rank" parameter opens a popup; any other
            // value does nothing.
            navigationParams.Add("IsFromJob", true);

            if (parameter == "Rank")
            {
                navigationParams.Add("RanksContainer", rankContainer);
                // The push is not awaited, so the command returns before the popup is shown.
                NavigationService.PushPopupPageAsync("RankPopUp", navigationParams, true);

            }
        }

        DelegateCommand _CancelCommand;
        public DelegateCommand CancelCommand => _CancelCommand ?? (_CancelCommand = new DelegateCommand(ExecuteCancelCommand));

        async void ExecuteCancelCommand()
        {
            NavigationParameters navParam = new NavigationParameters();
            navParam.Add("IsFromSearchPopUp", true);
            navParam.Add("IsFromJobBoard", true);
            await NavigationService.PopupGoBackAsync(navParam, false);
        }

        DelegateCommand _DoneCommand;
        public DelegateCommand DoneCommand => _DoneCommand ?? (_DoneCommand = new DelegateCommand(ExecuteDoneCommand));

        async void ExecuteDoneCommand()
        {
            NavigationParameters navParam = new NavigationParameters();
            // An unchosen rank has a null RankId, so in that case the opener receives no
            // "SelectedRank" key at all, only the two flags.
            if (SelectedRank.RankId != null)
            {
                navParam.Add("SelectedRank", SelectedRank);
            }
            navParam.Add("IsFromJobBoard", true);
            navParam.Add("IsFromSearchPopUp", true);

            await NavigationService.PopupGoBackAsync(navParam, false);
        }

        #endregion


        #region INavigations
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Only returns from a child popup are handled here. If "IsFrom" is missing, the switch
            // acts on the previous value.
            if (NavigationMode == NavigationMode.Back)
            {
                if (parameters.ContainsKey("IsFrom"))
                {
                    IsFrom = (string)parameters["IsFrom"];
                }

                switch (IsFrom)
                {
                    case "Rank":
                        if (parameters.ContainsKey("SelectedRank"))
                        {
                            // Assigning through the property also updates the Rank text.
                            SelectedRank = (RankEntity)parameters["SelectedRank"];                                
                        }
                        break;
                }
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Each fresh opening clears any earlier choice. The setter already shows the
            // placeholder because the new rank has no id, and the next line sets the same text
            // again.
            SelectedRank = new RankEntity();
            Rank = "Select Rank";

            // Without this key, rankContainer keeps whatever it held, and the rank popup receives
            // that.
            if (parameters.ContainsKey("RanksContainer"))
            {
                rankContainer = (RanksEntity)parameters["RanksContainer"];
            }

        }
        #endregion
    }
}
