/*
 * Drives the applicant main menu: it builds a two-tab layout, fills the applicant's identity from
 * navigation parameters and turns navigation events raised by child views into Prism page
 * navigation. OnNavigatingTo takes identity either from an ApplicantCreationModel, for a newly
 * created applicant, or from separate parameter keys, mirrors each value into the matching Base
 * property and then publishes it all through ApplicantMainMenuParametersEvent. The event handlers
 * only run between EventAggregatorSubscribe and EventAggregatorUnsubscribe. Two of them build
 * their parameters from identity fields that OnNavigatingTo filled in, so they depend on that
 * method having run first.
 */
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Common.FileServices;
using MelviRix.Entities;
using MelviRix.Events;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.UserProfile;
using MelviRix.Models;
using MelviRix.Models.EventModels;
using MelviRix.Views.Applicant.Menus;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using System;
using MelviRix.Managers.SeafarerSeaService;
using MelviRix.Models.Applicant.ApplicantCreation;
using Prism.Events;
using MelviRix.Entities.SeafarerProfile;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.ApplicantViewModels.MenusViewModels
{
    /// <summary>
    /// Implements the Prism navigation-aware interfaces, so Prism calls OnNavigatingTo,
    /// OnNavigatedTo and OnNavigatedFrom as this page is entered and left.
    /// </summary>
    public class ApplicantMainMenuViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        /// <summary>
        /// Replaced by each call to RegisterPushNotification, which cancels the previous source
        /// first.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        
        /// <summary>
        /// The applicant's user name as received on navigation; it is compared with the stored user
        /// ID to decide CanRemove and is sent as "UserName" by the handlers that use this view
        /// model's own state.
        /// </summary>
        private string userNameInput = string.Empty;
        /// <summary>
        /// Kept as a string even when it comes from the numeric ApplicantID, because it is passed
        /// on unchanged as the "SeafarerID" navigation parameter.
        /// </summary>
        private string seafarerID = string.Empty;
        private IEventAggregator _eventAggregator;
        private IDocumentManager _documentManager;
        private ISeafarerSeaServiceManager _seafarerSeaServiceManager;
        private IUserProfileManager _userProfileManager;
        private string _PageTitle;
        private int _ApplicantMainMenuTabIndex;
        private bool _IsNewCreatedApplicant;
        private bool? _IsApplicant;

        private ApplicantCreationModel _ApplicantContentCreated;

        private string _firstName;
        private string _lastName;
        private string _displayName;
        private string _profileImage;
        private string _userID;
        private string _DisplayID;
        private string _countryCode;
        private bool _canRemove;
        private string _userLoggedOn;

        public int _selectedTab;

        private IEnumerable<TabItems> _pages;
        private TabItems _currentPage;

        public string PageTitle
        {
            get { return _PageTitle; }
            set { SetProperty(ref _PageTitle, value); }
        }

        /// <summary>
        /// Always false, so a view bound to it never shows a back button on this menu.
        /// </summary>
        public bool IsBackButtonVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Selected main menu tab: reset to 0 on every OnNavigatingTo and then taken from the
        /// "ApplicantMainMenuTabIndex" parameter when present.
        /// </summary>
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }

        /// <summary>
        /// True when the page was reached with "IsNewApplicant" set, which makes OnNavigatingTo
        /// read identity from ApplicantCreationModel instead of from separate keys.
        /// </summary>
        public bool IsNewCreatedApplicant
        {
            get { return _IsNewCreatedApplicant; }
            set { SetProperty(ref _IsNewCreatedApplicant, value); }
        }

        /// <summary>
        /// Nullable, but OnNavigatingTo sets it to false before anything reads it, so the later
        /// bool cast never sees null.
        /// </summary>
        public bool? IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        public ApplicantCreationModel ApplicantContentCreated
        {
            get { return _ApplicantContentCreated; }
            set { SetProperty(ref _ApplicantContentCreated, value); }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }
        /// <summary>
        /// True only when the applicant's user name equals the user ID in PinStorage.
        /// </summary>
        public bool CanRemove
        {
            get { return _canRemove; }
            set { SetProperty(ref _canRemove, value); }
        }
        public string UserLoggedOn
        {
            get { return _userLoggedOn; }
            set { SetProperty(ref _userLoggedOn, value); }
        }
        public int SelectedTab
        {
            get { return _selectedTab; }
            set { SetProperty(ref _selectedTab, value); }
        }

        public IEnumerable<TabItems> TabPages
        {
            get { return _pages; }
            set { SetProperty(ref _pages, value); }
        }

        public TabItems CurrentPage
        {
            get { return _currentPage; }
            set { SetProperty(ref _currentPage, value); }
        }

        /// <summary>
        /// Set by CustomTabIndexEvent and used as "ApplicantMainMenuTabIndex" when a conversation
        /// navigation is built from a ConversationTypeModel.
        /// </summary>
        public int TabIndex { get; set; }

        #region Constructor
        public ApplicantMainMenuViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
            ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture,
            IEventAggregator eventAggregator,
            IDocumentManager documentManager,
            ISeafarerSeaServiceManager seafarerSeaServiceManager,
            IUserProfileManager userProfileManager)
            : base(
                  navigationService,
                  pageDialogService,
                  messageHelperService,
                  notificationManager,
                  conversationManager,
                  announcementManager,
                  pinStorage,
                  settings,
                  notificationRegistrationService,
                  pageTimeoutService,
                  picture)
        {
            // Records an App Center analytics event each time this view model is created.
            Analytics.TrackEvent("Access Applicant Main Menu Page");

            _eventAggregator = eventAggregator;
            _documentManager = documentManager;
            _seafarerSeaServiceManager = seafarerSeaServiceManager;
            _userProfileManager = userProfileManager;
            // The first tab holds the side bar content and is flagged IsIcon, so its Tab text is
            // treated as an icon; the second holds the menu content with the text "HOME".
            TabPages = new List<TabItems>
            {
                new TabItems
                {
                    TabContent = new ApplicantSideBar().Content,
                    Tab = "\xF131",
                    IsIcon = true
                },
                new TabItems
                {
                    TabContent = new ApplicantMenu().Content,
                    Tab = "HOME",
                    IsIcon = false
                    }
            };

            // Default image shown until a "ProfilePicture" navigation parameter replaces it.
            ProfileImage = "user5.png";
            // Skip(1).First() picks the second entry, the menu tab, and needs TabPages to have at
            // least two items or First throws.
            CurrentPage = TabPages.Skip(1).First(); // new ApplicantMenu when application start
        }

        /// <summary>
        /// Binds each event to the CustomNavigate overload that matches its payload type, which the
        /// compiler resolves. Prism's events accept duplicate subscriptions, so calling this twice
        /// without EventAggregatorUnsubscribe would run every handler twice and navigate twice.
        /// </summary>
        public void EventAggregatorSubscribe()
        {
            _eventAggregator.GetEvent<ApplicantCustomNavigateEvent>()
                .Subscribe(CustomNavigate);
            _eventAggregator.GetEvent<ConversationNavigateEvent>()
                .Subscribe(CustomNavigate);
            _eventAggregator.GetEvent<JobNavigateEvent>()
                .Subscribe(CustomNavigate);
            _eventAggregator.GetEvent<DocumentNavigateEvent>()
                .Subscribe(CustomDocumentNavigate);
            _eventAggregator.GetEvent<NewConversationNavigateEvent>()
                .Subscribe(CustomNavigate);
            _eventAggregator.GetEvent<CustomNavigateEvent>()
                .Subscribe(UpdateMainMenuTabContentTitle);
            _eventAggregator.GetEvent<CustomTabIndexEvent>()
                .Subscribe(GetTabIndex);
        }

        /// <summary>
        /// Removes exactly the handlers added by EventAggregatorSubscribe. It should mirror that
        /// method, or this view model keeps reacting to events after it has been left.
        /// </summary>
        public void EventAggregatorUnsubscribe()
        {
            _eventAggregator.GetEvent<ApplicantCustomNavigateEvent>()
                .Unsubscribe(CustomNavigate);
            _eventAggregator.GetEvent<ConversationNavigateEvent>()
                .Unsubscribe(CustomNavigate);
            _eventAggregator.GetEvent<JobNavigateEvent>()
                .Unsubscribe(CustomNavigate);
            _eventAggregator.GetEvent<DocumentNavigateEvent>()
                .Unsubscribe(CustomDocumentNavigate);
            _eventAggregator.GetEvent<NewConversationNavigateEvent>()
                .Unsubscribe(CustomNavigate);
            _eventAggregator.GetEvent<CustomNavigateEvent>()
                .Unsubscribe(UpdateMainMenuTabContentTitle);
            _eventAggregator.GetEvent<CustomTabIndexEvent>()
                .Unsubscribe(GetTabIndex);
        }

        /// <summary>
        /// Handler for CustomNavigateEvent; a child view sets the header text directly and bypasses
        /// the index-to-title mapping in OnNavigatingTo.
        /// </summary>
        void UpdateMainMenuTabContentTitle(string Title)
        {
            PageTitle = Title;
        }
        void GetTabIndex(int obj)
        {
            TabIndex = obj;
        }

        /// <summary>
        /// Copies every value from the event payload, not from this view model, so the target page
        /// gets the identity the sender chose. ProfileImage is sent under the key "ProfilePicture".
        /// </summary>
        void CustomNavigate(NewConversationNavigateModel obj)
        {
            var navParam = new NavigationParameters();

            navParam.Add("DisplayedName", obj.DisplayedName);
            navParam.Add("SeafarerID", obj.SeafarerID);
            navParam.Add("FirstName", obj.FirstName);
            navParam.Add("LastName", obj.LastName);
            navParam.Add("UserName", obj.UserName);
            navParam.Add("ProfilePicture", obj.ProfileImage);
            navParam.Add("CountryCode", obj.CountryCode);
            navParam.Add("IsApplicant", obj.IsApplicant);
            navParam.Add("TemplateTitle", obj.TemplateTitle);
            navParam.Add("ConversationId", obj.ConversationId);
            navParam.Add("DisplayID", obj.DisplayID);
            navParam.Add("ApplicantMainMenuTabIndex", obj.ApplicantMainMenuTabIndex);

            // The navigation task is not awaited, so the handler returns before navigation
            // completes.
            NavigationService.NavigateAsync(obj.Page, navParam);
        }

        /// <summary>
        /// Same pattern as the conversation handler, except that the payload's TabIndex is sent as
        /// "JobTabIndex" so the target page can open a given job tab.
        /// </summary>
        void CustomNavigate(JobNavigateModel obj)
        {
            var navParam = new NavigationParameters();

            navParam.Add("DisplayedName", obj.DisplayedName);
            navParam.Add("SeafarerID", obj.SeafarerID);
            navParam.Add("FirstName", obj.FirstName);
            navParam.Add("LastName", obj.LastName);
            navParam.Add("UserName", obj.UserName);
            navParam.Add("ProfilePicture", obj.ProfileImage);
            navParam.Add("CountryCode", obj.CountryCode);
            navParam.Add("IsApplicant", obj.IsApplicant);
            navParam.Add("JobTabIndex", obj.TabIndex);
            navParam.Add("DisplayID", obj.DisplayID);
            navParam.Add("ApplicantMainMenuTabIndex", obj.ApplicantMainMenuTabIndex);

            NavigationService.NavigateAsync(obj.Page, navParam);
        }

        //Custom navigate function for documents
        void CustomDocumentNavigate(DocumentNavigateModel obj)
        {
            // DocumentURL is sent under "ApplicantDocumentURL", matching the "Applicant" prefix
            // used for the document keys.
            var navParam = new NavigationParameters();

            navParam.Add("DisplayedName", obj.DisplayedName);
            navParam.Add("SeafarerID", obj.SeafarerID);
            navParam.Add("FirstName", obj.FirstName);
            navParam.Add("LastName", obj.LastName);
            navParam.Add("UserName", obj.UserName);
            navParam.Add("ProfilePicture", obj.ProfileImage);
            navParam.Add("CountryCode", obj.CountryCode);
            navParam.Add("IsApplicant", obj.IsApplicant);
            navParam.Add("TemplateTitle", obj.TemplateTitle);
            navParam.Add("ApplicantDocumentURL", obj.DocumentURL);
            navParam.Add("DisplayID", obj.DisplayID);
            // "ApplicantDocumentId" is added only when DocumentId is not null, so the target page
            // can use ContainsKey to tell an existing document from a new one.
            if (obj.DocumentId != null)
            {
                navParam.Add("ApplicantDocumentId", obj.DocumentId);
            }
            navParam.Add("ApplicantMainMenuTabIndex", obj.ApplicantMainMenuTabIndex);

            NavigationService.NavigateAsync(obj.Page, navParam);
        }

        /// <summary>
        /// Unlike the payload-driven handlers, this one takes identity from the fields filled by
        /// OnNavigatingTo and always sends IsApplicant true. Only DisplayID, the tab index and the
        /// target page come from the event.
        /// </summary>
        void CustomNavigate(ApplicantCustomNavigateModel obj)
        {
            var navParam = new NavigationParameters();

            navParam.Add("DisplayedName", DisplayName);
            navParam.Add("SeafarerID", seafarerID);
            navParam.Add("FirstName", FirstName);
            navParam.Add("LastName", LastName);
            navParam.Add("UserName", userNameInput);
            navParam.Add("ProfilePicture", ProfileImage);
            navParam.Add("CountryCode", CountryCode);
            navParam.Add("IsApplicant", true);
            navParam.Add("DisplayID", obj.DisplayID);
            navParam.Add("ApplicantMainMenuTabIndex", obj.ApplicantMainMenuTabIndex);

            // Only a navigation to "PINVerification" gets the extra "PageNavigation" value
            // "ReplacePinPasswordSelection". Equals is case-sensitive, so "pinverification" would
            // not match.
            if (obj.Page.Equals("PINVerification"))
                navParam.Add("PageNavigation", "ReplacePinPasswordSelection");

            NavigationService.NavigateAsync(obj.Page, navParam);
        }

        /// <summary>
        /// Combines this view model's identity with the message details from the payload (type,
        /// recipients, subject, body). The tab index comes from the TabIndex property rather than
        /// the payload.
        /// </summary>
        void CustomNavigate(ConversationTypeModel conversationType)
        {
            var navParam = new NavigationParameters();

            navParam.Add("DisplayedName", DisplayName);
            navParam.Add("SeafarerID", seafarerID);
            navParam.Add("FirstName", FirstName);
            navParam.Add("LastName", LastName);
            navParam.Add("UserName", userNameInput);
            navParam.Add("ProfilePicture", ProfileImage);
            navParam.Add("CountryCode", CountryCode);
            navParam.Add("MessageType", conversationType.MessageType);
            navParam.Add("SelectedRecipients", conversationType.SelectedRecipients);
            navParam.Add("Subject", conversationType.Subject);
            navParam.Add("MessageBody", conversationType.MessageBody);
            navParam.Add("DisplayID", DisplayID);
            navParam.Add("IsApplicant", true);
            navParam.Add("ApplicantMainMenuTabIndex", TabIndex);

            NavigationService.NavigateAsync(conversationType.Page, navParam);
        }

        /// <summary>
        /// Register user to push notification, subscribe to a tag to receive message from a specific user.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        async Task RegisterPushNotification(string userID)
        {
            // Cancelling the old source and then creating a new one means only the latest
            // registration's token is live. The token is passed only to Task.Run, so it stops a
            // queued run from starting but does not interrupt one already running.
            tokenSource.Cancel();
            tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;

            await Task.Run(async () =>
           {
               // The new tags are appended to those already registered, so earlier subscriptions
               // are kept. For userID "42" the list gains "user:42" and "announcement:all".
               var registeredTags = await NotificationRegistrationService.GetTags();

               registeredTags.Add(string.Concat("user:", userID));
               registeredTags.Add("announcement:all");

               var regTask = NotificationRegistrationService.RegisterDeviceAsync(registeredTags.ToArray());
               await Task.WhenAll(regTask);
               var result = regTask.Result;

           }, token);
        }

        async Task DeRegisterPushNotification()
        {
            // Any exception thrown inside the body is caught and discarded, so the returned task
            // always completes without error.
            await Task.Run(async () =>
            {
                try
                {
                    var userId = PinStorage.RetrieveUserID();
                    var registeredTags = Settings.GetValue("SeafarerID");

                    // Deregistration takes no tags, so the whole device registration is removed
                    // rather than single tags.
                    var deRegTask = (NotificationRegistrationService.DeregisterDeviceAsync());

                    await Task.WhenAll(deRegTask);
                } catch
                {

                }
            });
        }
        #endregion

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Cleared on leaving, so App.CurrentViewModel only names this view model while the
            // page is current; OnNavigatingTo sets it again.
            App.CurrentViewModel = "";
        }
       
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// This is async void: Prism does not wait for it, and on a New navigation the
        /// ApplicantMainMenuParametersEvent is published only after the contact address check has
        /// returned.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            App.CurrentViewModel = "ApplicantMainMenuViewModel";
            // Each navigation starts from these defaults, so flags from an earlier visit do not
            // carry over when the parameters leave them out.
            IsApplicant = false; // Fixed : If receive as null content will not load the profile data
            IsNewCreatedApplicant = false;
            ApplicantMainMenuTabIndex = 0;

            if (parameters.ContainsKey("IsNewApplicant"))
            {
                IsNewCreatedApplicant = (bool)parameters["IsNewApplicant"];
            }

            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"]; // Used to know if the user is F2 and J before login and upgraded to S
            }


            // If the page is reached as a new applicant or with IsApplicant true, both this view
            // model and the base are marked as applicant.
            if ((bool)IsApplicant || IsNewCreatedApplicant == true)
            {
                IsApplicant = BaseIsApplicant = true;
            }
            
            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];

                // Maps the tab index to the header text. For example, 2 gives "Experience". Values
                // outside 0 to 3 leave PageTitle as it was.
                switch (ApplicantMainMenuTabIndex)
                {
                    case 0:
                        PageTitle = "Home";
                        break;
                    case 1:
                        PageTitle = "Personal";
                        break;
                    case 2:
                        PageTitle = "Experience";
                        break;
                    case 3:
                        PageTitle = "Documents";
                        break;
                }
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
                BaseProfileImage = ProfileImage;
            }

            // A new applicant's identity comes from one ApplicantCreationModel. Each value that is
            // blank or missing there leaves the current property and its Base copy unchanged.
            if (IsNewCreatedApplicant == true)
            {
                var LoggedInUser = PinStorage.RetrieveUserID();

                // ApplicantContentCreated is replaced only when the parameter is present;
                // otherwise the value kept from an earlier navigation is read below.
                if (parameters.ContainsKey("ApplicantCreationModel"))
                {
                    ApplicantContentCreated = new ApplicantCreationModel();
                    ApplicantContentCreated = (ApplicantCreationModel)parameters["ApplicantCreationModel"];
                }

                if (!string.IsNullOrWhiteSpace(ApplicantContentCreated.ApplicantUsername))
                {
                    userNameInput = ApplicantContentCreated.ApplicantUsername;
                    UserLoggedOn = userNameInput;
                    BaseUserName = userNameInput;
                }

                if (!string.IsNullOrWhiteSpace(ApplicantContentCreated.ApplicantFirstName))
                {
                    FirstName = ApplicantContentCreated.ApplicantFirstName;
                    BaseFirstName = FirstName;
                }

                if (!string.IsNullOrWhiteSpace(ApplicantContentCreated.ApplicantLastName))
                {
                    LastName = ApplicantContentCreated.ApplicantLastName;
                    BaseLastName = LastName;
                }

                // The display name is rebuilt when either name is present. A first name "Ana" with
                // a null LastName gives "Ana " because string concatenation treats null as empty.
                if (!string.IsNullOrWhiteSpace(ApplicantContentCreated.ApplicantLastName) || !string.IsNullOrWhiteSpace(ApplicantContentCreated.ApplicantFirstName))
                {
                    DisplayName = FirstName + " " + LastName;
                    BaseDisplayName = DisplayName;
                }

                // Unlike the names, the ID is always copied and converted to its string form.
                seafarerID = ApplicantContentCreated.ApplicantID.ToString();
                BaseSeafarerID = seafarerID;

                if (ApplicantContentCreated.ApplicantNationality != null)
                {
                    CountryCode = ApplicantContentCreated.ApplicantNationality.CountryCode;
                    BaseCountryCode = CountryCode;
                }

                // Compared with ordinal string equality; this field gates the CanRemove flag
                // exposed to the view.
                if (userNameInput == LoggedInUser)
                {
                    CanRemove = true;
                }
                else
                {
                    CanRemove = false;
                }

                UserID = seafarerID;
            }
            else
            {
                var LoggedInUser = PinStorage.RetrieveUserID();

                // For a returning user each key is optional; a missing key leaves the property and
                // its Base copy as they were.
                if (parameters.ContainsKey("UserName"))
                {
                    userNameInput = (string)parameters["UserName"];
                    UserLoggedOn = userNameInput;
                    BaseUserName = userNameInput;
                }

                if (parameters.ContainsKey("FirstName"))
                {
                    FirstName = (string)parameters["FirstName"];
                    BaseFirstName = FirstName;
                }

                if (parameters.ContainsKey("SeafarerID"))
                {
                    seafarerID = (string)parameters["SeafarerID"];
                    BaseSeafarerID = seafarerID;
                }

                if (parameters.ContainsKey("DisplayedName"))
                {
                    DisplayName = (string)parameters["DisplayedName"];
                    BaseDisplayName = DisplayName;
                }

                if (parameters.ContainsKey("LastName"))
                {
                    LastName = (string)parameters["LastName"];
                    BaseLastName = LastName;
                }

                if (parameters.ContainsKey("CountryCode"))
                {
                    CountryCode = (string)parameters["CountryCode"];
                    BaseCountryCode = CountryCode;
                }

                // Both branches build "FirstName LastName". A "DisplayedName" parameter is
                // therefore always overwritten here, and missing names give leading or trailing
                // spaces.
                if (!string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName))
                {
                    DisplayName = FirstName + " " + LastName;
                    BaseDisplayName = DisplayName;
                }
                else
                {
                    DisplayName = FirstName + " " + LastName;
                    BaseDisplayName = DisplayName;
                }

                UserID = seafarerID;
                if (userNameInput == LoggedInUser)
                {
                    CanRemove = true;
                }
                else
                {
                    CanRemove = false;
                }

                // Prism supplies "__NavigationMode" so this page can tell a fresh navigation from
                // a return.
                if (parameters.ContainsKey("__NavigationMode"))
                {
                    var navType = (NavigationMode)parameters["__NavigationMode"];
                    if (navType == NavigationMode.New)
                    {
                        // Runs only on a fresh navigation. A false Result sets
                        // BaseIsContactAddressInfoUpdated to true.
                        var response = await _userProfileManager.CheckIfUserHasUpdatedContactAddressInformation();

                        if (!response.Result)
                        {
                            BaseIsContactAddressInfoUpdated = true;
                        }
                    }

                    if (navType == NavigationMode.Back)
                    {
                        var isFromWalkthrough = false;
                        if (parameters.ContainsKey("IsFromWalkthrough"))
                        {
                            isFromWalkthrough = Convert.ToBoolean(parameters["IsFromWalkthrough"]);
                        }
                    }
                }
            }

            // Without a "DisplayID" parameter the label is built from UserID. A UserID of "1507"
            // gives "Applicant ID 1507", and an empty UserID gives "Applicant ID ".
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }
            else
            {
                DisplayID = "Applicant ID " + UserID;
            }

            // For a New navigation the tab index is read from the parameters again, with the same
            // value as the earlier read.
            if (NavigationMode.Equals(NavigationMode.New))
            {
                if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                {
                    ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
                }
            }

            // Sends the final identity and tab state to subscribers such as the tab contents. It
            // runs last, so they receive the values after all the branches above have been
            // applied.
            _eventAggregator.GetEvent<ApplicantMainMenuParametersEvent>()
                .Publish(new ApplicantMainMenuEntity
                {
                    FirstName = FirstName,
                    LastName = LastName,
                    SeafarerID = seafarerID,
                    UserName = userNameInput,
                    DisplayedName = DisplayName,
                    ProfileImage = ProfileImage,
                    CountryCode = CountryCode,
                    IsApplicant = IsApplicant,
                    ApplicantMainMenuTabIndex = ApplicantMainMenuTabIndex,
                    DisplayID = DisplayID
                });
        }
    }
}
