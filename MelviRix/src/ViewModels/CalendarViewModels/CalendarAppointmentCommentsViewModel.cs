/*
 * A view model for a page that lists the comments on one calendar appointment and then returns to
 * the seafarer page it came from. OnNavigatingTo reads the appointment id from the navigation
 * parameters and loads that appointment's comments from the appointment manager. It orders them by
 * comment id, gives each a name color and publishes them as a fresh Comments collection.
 * OnNavigatedTo stores the seafarer's identity fields from the incoming parameters. The back paths
 * send those same fields back under the same keys, so the previous page can rebuild its state.
 */
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.CalendarAppointment;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.PushNotification.Services;
using ObjectModel = System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;

namespace MelviRix.ViewModels.CalendarViewModels
{
    public class CalendarAppointmentCommentsViewModel : BaseViewModel, INavigationAware
    {
        ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        ICalendarService _calendarService;
        IDocumentManager _documentManager;
        /// <summary>
        /// Source of the comment list loaded in OnNavigatingTo.
        /// </summary>
        ICalendarAppointmentManager _calendarAppointmentManager;

        /// <summary>
        /// Replaced as a whole rather than changed in place, so SetProperty raises one change
        /// notification for the bound list.
        /// </summary>
        private SmartObservableCollection<CalendarAppointmentCommentEntity> _comments;
        public SmartObservableCollection<CalendarAppointmentCommentEntity> Comments
        {
            get { return _comments; }
            set { SetProperty(ref _comments, value); }
        }
        private string _appointmentID;
        public string AppointmentID
        {
            get { return _appointmentID; }
            set { SetProperty(ref _appointmentID, value); }
        }
        /// <summary>
        /// Comes from the "DisplayID" parameter or, when that is absent, from a fallback built from
        /// UserID; it is also copied into BaseDisplayID.
        /// </summary>
        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        public string TemplateTitle
        {
            get { return "APPOINTMENT COMMENTS"; }
        }
        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        private string _userID;
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        private string _firstName;
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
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

        private string _userNameLocal;
        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }

        DelegateCommand _backCommand;
        /// <summary>
        /// Created on first access and then reused, so bindings always see the same command
        /// instance.
        /// </summary>
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
        /// <summary>
        /// The keys here must match the ones OnNavigatedTo reads, so the page going back receives
        /// the identity it first passed in; async void means a failure in GoBackAsync is not
        /// returned to the caller.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var seaDataViewModelParamater = new NavigationParameters();
            seaDataViewModelParamater.Add("DisplayedName", DisplayName);
            seaDataViewModelParamater.Add("ProfilePicture", ProfileImage);
            seaDataViewModelParamater.Add("CountryCode", CountryCode);
            seaDataViewModelParamater.Add("SeafarerID", UserID);
            seaDataViewModelParamater.Add("UserName", UserNameLocal);
            seaDataViewModelParamater.Add("FirstName", FirstName);
            seaDataViewModelParamater.Add("LastName", LastName);
            seaDataViewModelParamater.Add("DisplayID", DisplayID);

            await NavigationService.GoBackAsync(seaDataViewModelParamater);
        }

        public CalendarAppointmentCommentsViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IPinStorage pinStorage,
            ISettings settings,
            ISeafarerSeaServiceManager seafarerSeaServiceManager,
            INetworkConnectivity networkConnectivity,
            IPageTimeoutService pageTimeoutService,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            INotificationRegistrationService notificationRegistrationService,
            ICalendarService calendarService,
            IDocumentManager documentManager,
            ICalendarAppointmentManager calendarAppointmentManager,
            IPicture picture
        )
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager,
                    pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _calendarService = calendarService;
            _documentManager = documentManager;
            _calendarAppointmentManager = calendarAppointmentManager;
        }

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Each field is set only when its key is present, so a missing key keeps the earlier
        /// value; a value under a present key that is not a string throws InvalidCastException on
        /// the cast.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }
            // UserID is read above this point, so the fallback uses the new id: SeafarerID "42"
            // with no DisplayID gives "Seafarer ID 42", and with no SeafarerID either the result
            // is "Seafarer ID " plus whatever UserID already held.
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }
            else
            {
                DisplayID = "Seafarer ID " + UserID;
            }
            // Copies the chosen id into the base class property so the base page state shows the
            // same value.
            this.BaseDisplayID = DisplayID;
        }

        /// <summary>
        /// async void: the await returns control before the comments arrive, so other navigation
        /// callbacks can run first, and exceptions here are not observed by the caller.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // AppointmentID is required; a missing or null value fails at ToString.
            string appointmentId = parameters["AppointmentID"].ToString();

            // Convert.ToInt32 throws FormatException for non-numeric text and OverflowException
            // for values outside the Int32 range.
            var commentList = await _calendarAppointmentManager.RetrieveAppointmentComments(Convert.ToInt32(appointmentId));
            var groupList = new SmartObservableCollection<CalendarAppointmentCommentEntity>();
            // Sorting by AppointmentCommentID fixes the display order regardless of the order the
            // manager returns.
            foreach (CalendarAppointmentCommentEntity comment in commentList.OrderBy(a => a.AppointmentCommentID))
            {
                // Comments whose Name is exactly "me" get #555555 and every other name gets
                // #1A67CE; the match is case-sensitive, so "Me" stays blue.
                string color = "#1A67CE";
                if (comment.Name == "me")
                    color = "#555555";
                // Only Name, Comment, DateCreated and the computed NameColor are carried over;
                // other fields of the loaded entity are left at their defaults in the copy.
                var groupMessageList = new CalendarAppointmentCommentEntity()
                {
                    Name = comment.Name,
                    Comment = comment.Comment,
                    DateCreated = comment.DateCreated,
                    NameColor = color
                };

                // The list is filled in a local collection and assigned once below, so the view
                // updates in a single step instead of once per comment.
                groupList.Add(groupMessageList);
            }
            Comments = groupList;
        }

        /// <summary>
        /// Sends the same keys and values as ExecuteBackCommand in a different order; lookups on
        /// the receiving side are by key, so the order has no effect.
        /// </summary>
        private async void NavigateToPreviousPage()
        {
            var seaDataViewModelParamater = new NavigationParameters();
            seaDataViewModelParamater.Add("SeafarerID", UserID);
            seaDataViewModelParamater.Add("DisplayedName", DisplayName);
            seaDataViewModelParamater.Add("ProfilePicture", ProfileImage);
            seaDataViewModelParamater.Add("CountryCode", CountryCode);
            seaDataViewModelParamater.Add("UserName", UserNameLocal);
            seaDataViewModelParamater.Add("FirstName", FirstName);
            seaDataViewModelParamater.Add("LastName", LastName);
            seaDataViewModelParamater.Add("DisplayID", DisplayID);

            await NavigationService.GoBackAsync(seaDataViewModelParamater);
        }
    }
}
