/*
 * A confirmation popup for cancelling or declining an appointment, with a user comment sent along
 * with the new status. OnNavigatedTo reads the appointment ID and current status from the
 * navigation parameters and chooses the prompt text. SaveCommand, whose CanExecute check requires
 * a non-blank comment, branches on that status: an accepted appointment is cancelled, and any
 * other status is declined. Both branches call UpdateAppointmentStatus on the calendar appointment
 * manager, show an alert, then close the popup, handing the appointment ID and a reschedule flag
 * back to the page underneath. CloseMenuCommand closes the popup without passing anything back.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.CalendarAppointment;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.PushNotification.Services;
using MelviRix.Common.Common;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.CalendarAppointment;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class AppointmentActionPopUpViewModel : BaseViewModel
    {
        #region Variable Declaration
        #region Private member
        /// <summary>
        /// Holds the appointment's status as received on navigation, not the status being saved;
        /// ExecuteSaveCommand compares it with Accept to pick the cancel or decline path.
        /// </summary>
        private int _appointmentStatusID;
        private string _actionDisplay;
        private string _appointmentID;
        private string _comment;
        #region Services
        private ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        private ICalendarService _calendarService;
        private IDocumentManager _documentManager;
        private ICalendarAppointmentManager _calendarAppointmentManager;
        #endregion
        private DelegateCommand _CloseMenuCommand;

        /// <summary>
        /// Captured once when the view model is constructed, not when Save runs, and used for Date,
        /// StartTime and EndTime alike. For example, if the popup opens at 14:05, both times are
        /// sent as 14:05 however long the user takes to type.
        /// </summary>
        private DateTime defaultDate = DateTime.Now;
        private DelegateCommand _SaveCommand;
        #endregion

        #region Public Properties

        public int AppointmentStatusID
        {
            get { return _appointmentStatusID; }
            set
            {
                SetProperty(ref _appointmentStatusID, value);
            }
        }
        public string ActionDisplay
        {
            get { return _actionDisplay; }
            set
            {
                SetProperty(ref _actionDisplay, value);
            }
        }

        public string AppointmentID
        {
            get { return _appointmentID; }
            set
            {
                SetProperty(ref _appointmentID, value);
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                SetProperty(ref _comment, value);
            }
        }

        #endregion
        #endregion

        #region Constructor
        public AppointmentActionPopUpViewModel(INavigationService navigationService,
                               IPageDialogService pageDialogService,
                                IMessageHelper messageHelperService,
                               INotificationManager notificationManager,
                               IPinStorage pinStorage, ISettings settings,
                               ISeafarerSeaServiceManager seafarerSeaServiceManager,
                               INetworkConnectivity networkConnectivity,
                               IPageTimeoutService pageTimeoutService,
                               IConversationManager conversationManager,
                               IAnnouncementManager announcementManager,
                               INotificationRegistrationService notificationRegistrationService,
                                ICalendarService calendarService,
                               IDocumentManager documentManager,
                               ICalendarAppointmentManager calendarAppointmentManager,
                                                    IPicture picture) : base(navigationService, pageDialogService, messageHelperService,
                                                            notificationManager, conversationManager, announcementManager, pinStorage, settings,
                                                             notificationRegistrationService, pageTimeoutService, picture)
        {
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _calendarService = calendarService;
            _documentManager = documentManager;
            _calendarAppointmentManager = calendarAppointmentManager;
        }

        #endregion
        #region Public Methods
        #region Navigation

        /// <summary>
        /// Closes the popup and passes back only the appointment ID, without the reschedule flag
        /// that ExecuteGoToDetailsCommand adds.
        /// </summary>
        async void ExecuteGoToListCommand()
        {
            var inputParameters = new NavigationParameters();
            inputParameters.Add("AppointmentID", AppointmentID);
            await NavigationService.PopupGoBackAsync(inputParameters,useModalNavigation:false);
        }

        /// <summary>
        /// Created on first access and cached, so every binding gets the same command instance.
        /// </summary>
        public DelegateCommand CloseMenuCommand =>
            _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));
        async void ExecuteCloseMenuCommand()
        {
            await NavigationService.PopupGoBackAsync(parameters: null, useModalNavigation: false);
        }
        public DelegateCommand SaveCommand =>
            _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand
                                                ,CanExecuteSave));

        /// <summary>
        /// Whitespace is treated as empty, so a comment of "   " returns false, the same as null or
        /// "".
        /// </summary>
        bool CanExecuteSave()
        {
            if (!string.IsNullOrWhiteSpace(Comment))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sets IsBusy before branching. The branch methods are async void and are not awaited, so
        /// this method returns at their first await, and they clear IsBusy themselves after the
        /// alert.
        /// </summary>
        async void ExecuteSaveCommand()
        {
            this.IsBusy = true;
            // The enum value is converted to int so it can be compared with the integer status
            // taken from the navigation parameters.
            if(this.AppointmentStatusID == Convert.ToInt32(AppointmentDetails.AppointStatus.Accept))
            {
                ExecuteCancelCommand();
            }
            else
            {
                ExecuteDeclineCommand();
            }     
          
        }
        /// <summary>
        /// Passes the flag as the string "TRUE", not a bool, so the receiving page has to read it
        /// as text.
        /// </summary>
        async void ExecuteGoToDetailsCommand()
        {
            var inputParameters = new NavigationParameters();
            inputParameters.Add("AppointmentID", AppointmentID);
            inputParameters.Add("IsFromReschedulePage", "TRUE");
            await NavigationService.PopupGoBackAsync(inputParameters, useModalNavigation: false);
        }

        #endregion
        #region Override
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Each key is read only if present, so a missing key leaves the earlier value in
            // place.
            if (parameters.ContainsKey("AppointmentID"))
            {
                this.AppointmentID = parameters["AppointmentID"].ToString();
            }
            if (parameters.ContainsKey("AppointmentStatusID"))
            {
                // Convert.ToInt32 accepts the value whether it arrives as a number or as numeric
                // text. An Accept status gets the cancel prompt, and every other status gets the
                // decline prompt, which matches the branch ExecuteSaveCommand takes.
                this.AppointmentStatusID = Convert.ToInt32(parameters["AppointmentStatusID"]);
                if(this.AppointmentStatusID == Convert.ToInt32(AppointmentDetails.AppointStatus.Accept))
                {
                    this.ActionDisplay = "Are you sure you want to cancel the appointment?";
                }
                else
                {
                    this.ActionDisplay = "Are you sure you want to decline the proposed schedule?";
                }               
            }           
        }
       /// <summary>
       /// Cancels an accepted appointment by sending the Cancelled status together with the
       /// comment, then confirms with an alert and returns to the details page.
       /// </summary>
       async void ExecuteCancelCommand()
        {
            // The comment is trimmed before the check, so a whitespace-only comment makes the
            // method do nothing at all.
            if (!string.IsNullOrEmpty(this.Comment.Trim()))
            {
                this.IsBusy = true;
                // The status sent is the new one, as the cancel page and the reschedule popup send
                // theirs; the manager receives it together with the comment.
                await _calendarAppointmentManager.UpdateAppointmentStatus(new CalendarAppointmentStatusEntity
                {
                    AppointmentID = Convert.ToInt32(this.AppointmentID),
                    AppointmentStatusID = Convert.ToInt32(AppointmentDetails.AppointStatus.Cancelled),
                    Comment = this.Comment,
                    Date = defaultDate,
                    StartTime = defaultDate.TimeOfDay,
                    EndTime = defaultDate.TimeOfDay
                });
                // The alert is awaited before IsBusy is cleared and before navigating, so the
                // popup stays open until the user dismisses the message.
                await this.PageDialogService.DisplayAlertAsync("", "You have successfully cancelled an appointment.", "OK");
                this.IsBusy = false;
                this.ExecuteGoToDetailsCommand();
            }
        }
        /// <summary>
        /// Declines a proposed schedule by sending the DeclineByUser status, following the same
        /// update, alert and navigation sequence as ExecuteCancelCommand.
        /// </summary>
        async void ExecuteDeclineCommand()
        {
            // Unlike the cancel path, this check does not trim, so whitespace-only text would pass
            // here; CanExecuteSave applies the whitespace rule before the command runs.
            if (!(string.IsNullOrEmpty(this.Comment)))
            {
                this.IsBusy = true;
                // AppointmentID is held as a string and converted here, so text that is not
                // numeric makes Convert.ToInt32 throw a FormatException before the request is
                // sent.
                await _calendarAppointmentManager.UpdateAppointmentStatus(new CalendarAppointmentStatusEntity
                {
                    AppointmentID = Convert.ToInt32(this.AppointmentID),
                    AppointmentStatusID = Convert.ToInt32(AppointmentDetails.AppointStatus.DeclineByUser),
                    Comment = this.Comment,
                    Date = defaultDate,
                    StartTime = defaultDate.TimeOfDay,
                    EndTime = defaultDate.TimeOfDay
                });
                await this.PageDialogService.DisplayAlertAsync("", "You have decline the appointment.", "OK");
                this.IsBusy = false;
                // Returns through ExecuteGoToDetailsCommand with the reschedule flag, so the
                // previous page receives the same parameters after a decline as after a cancel.
                this.ExecuteGoToDetailsCommand();
            }

        }

        #endregion
        #endregion

    }
}
