/*
 * A Prism view model for a screen that lists a user's home allotment allottees and links to their
 * detail, add, feedback and help pages. On forward navigation, OnNavigatedTo copies the user's
 * identity values from the navigation parameters into bindable properties, checks connectivity and
 * calls LoadAllotees. LoadAllotees fetches summaries from the home allotment manager by Username,
 * handles error status codes, then builds display rows and sets the visibility flags. IsPrimary
 * and HomeAllotmentEntity are state left by the last load and read later by the add and detail
 * commands, so those commands rely on a load having finished. The identity values are passed on
 * again by each outgoing navigation, so the next screen can rebuild the same user context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Managers.Payroll.HomeAllotment;
using MelviRix.Entities.HomeAllotment;
using MelviRix.Models.HomeAllotment;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.LocalStorage;
using MelviRix.Managers.Feedback;
using MelviRix.Models;
using MelviRix.Common.Network;
using MelviRix.Entities;
using Xamarin.Forms;
using MelviRix.Common.Settings;
using MelviRix.PushNotification.Services;
using Microsoft.AppCenter.Analytics;
using Rg.Plugins.Popup.Extensions;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels.PayrollViewModels.HomeAllotment
{
    /// <summary>
    /// Implements the Prism navigation interfaces so that Prism calls OnNavigatingTo, OnNavigatedTo
    /// and OnNavigatedFrom on this view model as the page is shown or left.
    /// </summary>
    public class HomeAllotmentViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        #region Fields
        private IPinStorage _pinStorage;
        private IHomeAllotmentManager _homeAllotmentManager;
        private INetworkConnectivity _networkConnectivity;
        private IFeedbackManager _feedbackManager;
        /// <summary>
        /// Compared with the number of summaries returned by a load; a count equal to this value
        /// selects the empty-list branch.
        /// </summary>
        private int flag = 0;
        /// <summary>
        /// Compared with the summary count; a count equal to this value shows the add button with
        /// the second label in addition to the list.
        /// </summary>
        private int isEqualsOne = 1;
        #endregion

        #region Public Attributes
        /// <summary>
        /// Received as the "PageNavigation" parameter and passed back out unchanged by the back,
        /// feedback and detail navigations, but not by the add navigation.
        /// </summary>
        public string Page { get; set; }
        /// <summary>
        /// Reset to false at the start of every load and set to true only when the load returns no
        /// allottees.
        /// </summary>
        public bool IsPrimary { get; set; }
        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        private SmartObservableCollection<HomeAllotmentModel> _HomeAllotments;
        public SmartObservableCollection<HomeAllotmentModel> HomeAllotments
        {
            get { return _HomeAllotments; }
            set { SetProperty(ref _HomeAllotments, value); }
        }

        private bool _NoRecordIsVisible;
        public bool NoRecordIsVisible
        {
            get { return _NoRecordIsVisible; }
            set { SetProperty(ref _NoRecordIsVisible, value); }
        }

        private int _alloteeID;
        public int alloteeID
        {
            get { return _alloteeID; }
            set { SetProperty(ref _alloteeID, value); }
        }

        private string _userNameLocal;
        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }

        private string _firstName = string.Empty;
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

        private string _Username;
        public string Username
        {
            get { return _Username; }
            set { SetProperty(ref _Username, value); }
        }

        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }

        private string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        private string _ProfileImage;
        public string ProfileImage
        {
            get { return _ProfileImage; }
            set { SetProperty(ref _ProfileImage, value); }
        }

        private string _CountryCode;
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }

        /// <summary>
        /// Starts true, but LoadAllotees hides it before fetching and shows it again only on the
        /// empty and non-empty paths, not after an error status.
        /// </summary>
        private bool _HomeAllotmentIsVisible = true;
        public bool HomeAllotmentIsVisible
        {
            get { return _HomeAllotmentIsVisible; }
            set { SetProperty(ref _HomeAllotmentIsVisible, value); }
        }

        private bool _AddAllotteeIsVisible;
        public bool AddAllotteeIsVisible
        {
            get { return _AddAllotteeIsVisible; }
            set { SetProperty(ref _AddAllotteeIsVisible, value); }
        }

        /// <summary>
        /// Holds the raw summaries from the last non-empty load, in service order. The detail
        /// command finds the tapped row here by ID and treats the first entry as primary.
        /// </summary>
        private List<HomeAllotmentSummaryEntity> _HomeAllotmentEntity;
        public List<HomeAllotmentSummaryEntity> HomeAllotmentEntity
        {
            get { return _HomeAllotmentEntity; }
            set { SetProperty(ref _HomeAllotmentEntity, value); }
        }

        /// <summary>
        /// Set by LoadAllotees: the first label when no allottees exist, the second when exactly
        /// one exists; with two or more it keeps its previous text and the add button stays hidden.
        /// </summary>
        private string _lblAddAllotee = string.Empty;
        public string lblAddAllotee
        {
            get { return _lblAddAllotee; }
            set { SetProperty(ref _lblAddAllotee, value); }
        }
        #endregion

        #region Prop
        public string TemplateTitle
        {
            get
            {
                return MessageHelperService.GetMessage("HOME_ALLOTMENT_TITLE");
            }
        }

        public string TemplateBackButton => "\xF111";

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Returns to the previous page with the user's identity values so that page can restore
        /// its context. Being async void, callers such as LoadAllotees cannot await it.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var parameters = new NavigationParameters
                    {
                        { "UserName", Username},
                        { "SeafarerID", UserID},
                        { "DisplayedName",DisplayName },
                        { "ProfilePicture",ProfileImage },
                        { "CountryCode",CountryCode },
                        { "DisplayID",DisplayID },
                        {"FirstName", FirstName },
                        {"LastName", LastName },
                        { "PageNavigation",Page}
                    };

            await NavigationService.GoBackAsync(parameters);
        }

        DelegateCommand _navigateToSendCreateMessageCommand;
        public DelegateCommand NavigateToSendCreateMessageCommand =>
            _navigateToSendCreateMessageCommand ?? (_navigateToSendCreateMessageCommand = new DelegateCommand(async () =>
            {
                await ExecuteNavigateToSendCreateMessageCommand();
            }));

        /// <summary>
        /// Fetches the payroll feedback recipients and, on status 0, opens a new feedback
        /// conversation addressed to all of them with a fixed subject. Status 100 shows the
        /// MESSAGE_ERROR_011 alert; any other status, and a missing connection, show
        /// MESSAGE_ERROR_010. The last line clears IsBusy after every branch, so on success the
        /// busy state stays up until NavigateAsync returns.
        /// </summary>
        async Task ExecuteNavigateToSendCreateMessageCommand()
        {
            IsBusy = true;
            string errorTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string popupError = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            if (_networkConnectivity.CheckConnection())
            {
                //Get Feedback Users
                FeedbackUsersEntity feedbackUsersEntity = await _feedbackManager.GetFeedbackUsers("FeedbackPayroll");
                if (feedbackUsersEntity.StatusCode == 0)
                {
                    // The model only gathers the message values in one place; they are then copied
                    // into flat navigation parameters.
                    ConversationTypeModel conversationTypeModel = new ConversationTypeModel();
                    conversationTypeModel.MessageType = "Feedback";
                    conversationTypeModel.Subject = "Payroll-related Inquiry";
                    conversationTypeModel.MessageBody = "";
                    conversationTypeModel.Page = "AddConversation";

                    // Each feedback user is copied into a user entity with only first name, last
                    // name and ID set.
                    foreach (FeedbackUserEntity user in feedbackUsersEntity.Users)
                    {
                        conversationTypeModel.SelectedRecipients.Add(new Entities.User.UserEntity()
                        {
                            FirstName = user.FirstName,
                            LastName = user.LastName,
                            UserId = user.UserId,
                        });
                    }
                    var parameters = new NavigationParameters
                    {
                        {"MessageType",conversationTypeModel.MessageType },
                        {"SelectedRecipients",conversationTypeModel.SelectedRecipients},
                        {"Subject",conversationTypeModel.Subject },
                        {"MessageBody",conversationTypeModel.MessageBody },
                        {"SeafarerID", UserID},
                        {"UserName", Username},
                        {"DisplayedName", DisplayName},
                        {"FirstName", FirstName},
                        {"LastName", LastName },
                        {"ProfilePicture", ProfileImage},
                        {"CountryCode", CountryCode},
                        {"DisplayID",DisplayID },
                        {"PageNavigation",Page}
                    };
                    await NavigationService.NavigateAsync("AddConversation", parameters);

                }
                else if (feedbackUsersEntity.StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), errorTitle);
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), errorTitle);
                }
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), errorTitle);
            }
            IsBusy = false;
        }

        DelegateCommand<HomeAllotmentModel> _NavigateToHomeAllotmentDetailCommand;
        public DelegateCommand<HomeAllotmentModel> NavigateToHomeAllotmentDetailCommand =>
            _NavigateToHomeAllotmentDetailCommand ?? (_NavigateToHomeAllotmentDetailCommand = new DelegateCommand<HomeAllotmentModel>(ExecuteNavigateToHomeAllotmentDetail));

        /// <summary>
        /// Opens the detail page for a tapped row, passing the matching summary's ID and whether it
        /// is the primary allottee.
        /// </summary>
        async void ExecuteNavigateToHomeAllotmentDetail(HomeAllotmentModel homeAllotment)
        {
            try
            {
                IsBusy = true;
                // The primary allottee is whichever entry comes first in the list returned by the
                // service. isPrimary is true only when the tapped row has the same ID as that
                // first entry. The rows are built in the same order, so row position and entity
                // order agree.
                var summary = HomeAllotmentEntity.Where(ha => ha.ID == homeAllotment.ID).FirstOrDefault();
                var firstHomeAllotment = HomeAllotmentEntity.FirstOrDefault();
                // Example: with entity IDs [7, 12], tapping the row with ID 7 gives isPrimary true
                // and tapping ID 12 gives false.
                bool isPrimary = (summary.ID == firstHomeAllotment.ID);

                var parameters = new NavigationParameters
                    {
                        { "UserName", Username},
                        { "DisplayedName",DisplayName },
                        { "SeafarerID", UserID},
                        { "ProfilePicture",ProfileImage },
                        { "CountryCode",CountryCode },
                        { "HomeAllotmentID", summary.ID },
                        { "IsPrimary", isPrimary },
                        { "DisplayID",DisplayID },
                        { "FirstName", FirstName },
                        { "LastName", LastName },
                        { "PageNavigation",Page}
                    };

                await NavigationService.NavigateAsync("HomeAllotmentDetailedView", parameters);
            }
            finally
            {
                // Runs even if navigation throws, so the page is never left in the busy state by
                // this command.
                IsBusy = false;
            }
        }

        DelegateCommand _AddAllotteeCommand;
        public DelegateCommand AddAllotteeCommand => _AddAllotteeCommand ?? (_AddAllotteeCommand = new DelegateCommand(ExecuteAddAllotteeCommand));

        /// <summary>
        /// IsPrimary is whatever was set by the last load. After an empty load it is
        /// true, so the new allottee is created as primary.
        /// </summary>
        async void ExecuteAddAllotteeCommand()
        {
            // Unlike the other outgoing navigations, this set carries no DisplayID or
            // PageNavigation value.
            var parameters = new NavigationParameters
                    {
                        { "UserName", Username},
                        { "DisplayedName",DisplayName },
                        { "SeafarerID", UserID},
                        { "ProfilePicture",ProfileImage },
                        { "CountryCode",CountryCode },
                        { "FirstName", FirstName },
                        { "LastName", LastName },
                        { "IsPrimary", IsPrimary},
                    };

            await NavigationService.NavigateAsync("HomeAllotmentAddView", parameters);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Hands the shared services to BaseViewModel and keeps the four this page uses directly.
        /// An analytics event is recorded each time an instance is constructed.
        /// </summary>
        public HomeAllotmentViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            Helpers.IMessageHelper messageHelperService,
            Managers.Notification.INotificationManager notificationManager,
            IPinStorage pinStorage,
            IFeedbackManager feedbackManager,
            IHomeAllotmentManager homeAllotmentManager,
            INetworkConnectivity networkConnectivity,
            Managers.Conversation.IConversationManager conversationManager,
            Managers.IAnnouncementManager announcementManager,
            ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture)
            :
            base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _pinStorage = pinStorage;
            _homeAllotmentManager = homeAllotmentManager;
            this._networkConnectivity = networkConnectivity;
            _feedbackManager = feedbackManager;
            Analytics.TrackEvent("Home Allotment Page has been accessed", null);
        }
        #endregion

        #region on last page event

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }
        #endregion

        List<HomeAllotmentModel> tempList = new List<HomeAllotmentModel>();       

        #region LoadAllotees
        /// <summary>
        /// Fetches the user's allotment summaries and sets the list, the labels, the visibility
        /// flags and IsPrimary from the result. Error statuses are read from the first summary and
        /// end the method early: 100 shows an alert and goes back, 401 shows an alert and logs out.
        /// </summary>
        async Task LoadAllotees()
        {
            IsPrimary = false;

            // All three views are hidden while the request runs so none shows until the result is
            // known.
            HomeAllotmentIsVisible = false;
            NoRecordIsVisible = false;
            AddAllotteeIsVisible = false;

            // This local shadows the property of the same name; the property is written only
            // further down, in the non-empty branch.
            List<HomeAllotmentSummaryEntity> HomeAllotmentEntity = await _homeAllotmentManager.HomeAllotments(Username);

            if ((HomeAllotmentEntity != null && HomeAllotmentEntity.Count > 0))
            {
                string errorTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");

                // A status code is taken from the first summary only, so the whole result is
                // judged by that entry.
                if (HomeAllotmentEntity.FirstOrDefault().StatusCode == 100)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), errorTitle);

                    // Not awaited, because ExecuteBackCommand is async void; the return stops the
                    // empty and non-empty branches below from running.
                    ExecuteBackCommand();
                    return;
                }
                else if (HomeAllotmentEntity.FirstOrDefault().StatusCode == 401)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), errorTitle);
                    // Logout is awaited before SetNotAuthorized, so the session is cleared before
                    // the not-authorized state is set.
                    await ExecuteLogOut();
                    SetNotAuthorized();
                    return;
                }
            }

            // flag is 0, so this branch covers both a null result and an empty list. With no
            // allottees, IsPrimary is set to true, so the add page receives true and the first
            // allottee added is treated as primary. The empty list stays shown, since its footer
            // holds the add button.
            if (HomeAllotmentEntity == null || HomeAllotmentEntity.Count.Equals(flag))
            {
                lblAddAllotee = MessageHelperService.GetMessage("HOME_ALLOTMENT_VIEW_LABEL_001");
                HomeAllotmentIsVisible = true;
                AddAllotteeIsVisible = true;
                IsPrimary = true;
                // A fresh empty collection replaces any rows from an earlier load.
                HomeAllotments = new SmartObservableCollection<HomeAllotmentModel>();
                NoRecordIsVisible = true;
                IsBusy = false;
            }else
            {
                // With exactly one allottee the add button is shown with the second label; with
                // two or more it stays hidden because it was hidden at the start of the load.
                if (HomeAllotmentEntity.Count.Equals(isEqualsOne))
                {
                    HomeAllotmentIsVisible = true;
                    lblAddAllotee = MessageHelperService.GetMessage("HOME_ALLOTMENT_VIEW_LABEL_002");                            
                    AddAllotteeIsVisible = true;
                }
                else
                {
                    HomeAllotmentIsVisible = true;
                }

                List<HomeAllotmentModel> tempList = new List<HomeAllotmentModel>();
                // Stored before the rows are built so the detail command later searches the same
                // list the rows come from, in the same order.
                this.HomeAllotmentEntity = HomeAllotmentEntity;
                foreach (var item in HomeAllotmentEntity)
                {
                    // Example: FirstName "Ana" and LastName "Cruz" give Name "Ana Cruz"; an
                    // AmountBreakdown of 1500.5 formats as "1500.50" after the payment mode and a
                    // space; a null Description becomes an empty Relation.
                    tempList.Add(new HomeAllotmentModel
                    {
                        ID = item.ID,
                        Name = item.FirstName + " " + item.LastName,
                        Relation = item.Description != null ? item.Description : "",
                        Money = item.PaymentMode + " " + string.Format("{0:0.00}", item.AmountBreakdown),
                    });
                }

                // The whole collection is replaced in one assignment instead of adding rows one by
                // one.
                HomeAllotments = new SmartObservableCollection<HomeAllotmentModel>(tempList);
                IsBusy = false;
            }
        }
        #endregion

        /// <summary>
        /// On back navigation nothing is read or reloaded, so returning from the detail or add page
        /// keeps the list from the previous load. Otherwise each parameter is copied only when its
        /// key is present, so a missing key leaves the earlier value in place.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            string popupTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string popupError = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            if (NavigationMode != NavigationMode.Back)
            {
                if (parameters.ContainsKey("SeafarerID"))
                    UserID = (string)parameters["SeafarerID"];

                if (parameters.ContainsKey("DisplayedName"))
                    DisplayName = (string)parameters["DisplayedName"];

                if (parameters.ContainsKey("ProfilePicture"))
                    ProfileImage = (string)parameters["ProfilePicture"];

                if (parameters.ContainsKey("CountryCode"))
                    CountryCode = (string)parameters["CountryCode"];

                if (parameters.ContainsKey("UserName"))
                    Username = (string)parameters["UserName"];

                if (parameters.ContainsKey("DisplayID"))
                    DisplayID = (string)parameters["DisplayID"];

                if (parameters.ContainsKey("PageNavigation"))
                    Page = (string)parameters["PageNavigation"];

                if (parameters.ContainsKey("FirstName"))
                    FirstName = (string)parameters["FirstName"];

                if (parameters.ContainsKey("LastName"))
                    LastName = (string)parameters["LastName"];

                // Raised before the connection check; LoadAllotees or the offline branch clears
                // it.
                IsBusy = true;

                if (_networkConnectivity.CheckConnection())
                {
                    await LoadAllotees();
                }
                else
                {
                    // Without a connection the alert is shown and the page goes back with no
                    // parameters.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), popupTitle);
                    await NavigationService.GoBackAsync();
                }
            }
        }

        /// <summary>
        /// Shows the help control before the page appears.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            HelpVisibility = true;
        }

        #region Prop
        /// <summary>
        /// Bound through ObservesCanExecute, so HelpCommand is disabled while it is false.
        /// </summary>
        private bool _canPopup = true;
        public bool CanPopup
        {
            get { return _canPopup; }
            set { SetProperty(ref _canPopup, value); }
        }

        DelegateCommand _helpCommand;
        public DelegateCommand HelpCommand =>
            _helpCommand ?? (_helpCommand = new DelegateCommand(ExecuteHelpCommand).ObservesCanExecute(()=>CanPopup));

        /// <summary>
        /// Clears CanPopup before pushing the help popup, which disables the command and blocks a
        /// second push from a repeated tap. It is set back to true once the push call completes.
        /// </summary>
        async void ExecuteHelpCommand()
        {
            CanPopup = false;

            var parameters = new NavigationParameters
            {
                {"HomeAllotmentHelp", "HomeAllotmentHelp" }
            };
            await NavigationService.PushPopupPageAsync("HelpPopUp", parameters, true);
            CanPopup = true;
        }
        #endregion
    }
}
