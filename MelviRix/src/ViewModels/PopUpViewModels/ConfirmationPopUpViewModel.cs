/*
 * Backs a yes/no confirmation popup. It shows the text passed in the "ActionDisplay" navigation
 * parameter. Whichever button the user presses closes the popup and hands the opening page a
 * boolean under "ActionResponse": true for yes, false for no. The opening page reads that key to
 * decide whether to go on with the action.
 */
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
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

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class ConfirmationPopUpViewModel : BaseViewModel
    {
        
        #region -- Public Properties --
        /// <summary>
        /// Prompt shown in the popup; it is filled from navigation in OnNavigatingTo.
        /// </summary>
        string _ActionDisplay;
        public string ActionDisplay
        {
            get => _ActionDisplay;
            set => SetProperty(ref _ActionDisplay, value);
        }
        #endregion

        #region -- Public Commands --
        DelegateCommand _YesCommand;
        public DelegateCommand YesCommand => _YesCommand ?? (_YesCommand = new DelegateCommand(ExecuteYesCommand));

        /// <summary>
        /// Returns true under "ActionResponse"; the opening page should treat this as consent to
        /// the action.
        /// </summary>
        void ExecuteYesCommand()
        {
            var navigationParam = new NavigationParameters()
            {
                {"ActionResponse", true }
            };
            NavigationService.PopupGoBackAsync(navigationParam, false);
        }


        DelegateCommand _NoCommand;
        public DelegateCommand NoCommand => _NoCommand ?? (_NoCommand = new DelegateCommand(ExecuteNoCommand));

        /// <summary>
        /// Returns false under the same key, so the opening page can tell a refusal apart from a
        /// missing response.
        /// </summary>
        void ExecuteNoCommand()
        {
            var navigationParam = new NavigationParameters()
            {
                {"ActionResponse", false }
            };
            NavigationService.PopupGoBackAsync(navigationParam, false);
        }

        #endregion

        
        #region -- Public Methods --
        public ConfirmationPopUpViewModel(INavigationService navigationService,
                                        IPageDialogService pageDialogService,
                                        IMessageHelper messageHelperService,
                                        INotificationManager notificationManager,
                                        IConversationManager conversationManager,
                                        IAnnouncementManager announcementManager,
                                        IPinStorage pinStorage,
                                        ISettings settings,
                                        INotificationRegistrationService notificationRegistrationService,
                                        IPageTimeoutService pageTimeoutService,
                                        IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

        }
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // When the key is absent, ActionDisplay keeps its earlier value, which is null for a
            // new view model.
            if (parameters.ContainsKey("ActionDisplay"))
            {
                ActionDisplay = (string)parameters["ActionDisplay"];
            }
        }

        #endregion
    }
}
