/*
 * Loads one announcement when the page is navigated to and shows its body either as a URL or as
 * HTML in a web view source. OnNavigatedTo first copies the identity fields and AnnouncementId
 * from the navigation parameters, then fetches using them. The same identity values are handed
 * back on back navigation and passed, along with settings writes, to the photo or video viewer
 * opened by ExecutePlayback. A failed fetch shows an alert and then either navigates back or, for
 * status 401, logs out.
 */
using Prism.Commands;
using System;
using Prism.Navigation;
using MelviRix.Entities;
using System.Linq;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Notification;
using MelviRix.Common.Network;
using Prism.Services;
using MelviRix.Common.LocalStorage;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using Xamarin.Forms;
using MelviRix.Common.FileServices;
using MelviRix.Common.Common;
using MelviRix.Common.Constants;
using MelviRix.Common.Utilities;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Holds the announcement content plus the identity values it received on arrival, so that it
    /// can return them to whichever page it navigates to next.
    /// </summary>
    public class AnnouncementDetailViewModel : BaseViewModel, INavigationAware
    {
        private readonly IAnnouncementManager _announcementManager;
        private readonly ISettings _settings;
        private readonly INetworkConnectivity _networkConnectivity;

        public AnnouncementDetailViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IMessageHelper messageHelperService, INotificationManager notificationManager, ISettings settings,
            INetworkConnectivity networkConnectivity, IAnnouncementManager announcementManager, Managers.Conversation.IConversationManager conversationManager,
            IPinStorage pinStorage, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService
            , IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            // Sends an analytics event each time an instance is constructed.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Announcement Detail Page has been accessed");
            _settings = settings;
            _networkConnectivity = networkConnectivity;
            _announcementManager = announcementManager;
            // The Html setter writes into this object, so it has to exist before OnNavigatedTo
            // first assigns Html.
            HtmlWebViewSource = new HtmlWebViewSource();
        }

        private string _DisplayID;
        private string _userNameLocal;
        private string _firstName = string.Empty;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        private string _countryCode;
        /// <summary>
        /// IsFromUrl and IsFromUrlNot both stay false until a fetch succeeds; after that,
        /// OnNavigatedTo keeps them opposite.
        /// </summary>
        private bool _isFromUrl = false;
        private bool _isFromUrlNot = false;
        private string _subject;
        private string _html;
        private string _url;
        private DateTimeOffset _dateSent;
        private int _announcementId;
        private string _senderName;
        private bool _isSenderNameVisible = false;
        private HtmlWebViewSource _htmlWebViewSource;
        private DelegateCommand _backCommand;

        public string DisplayID
        {
            get
            {
                return _DisplayID;
            }
            set
            {
                SetProperty(ref _DisplayID, value, "DisplayID");
            }
        }

        public string UserNameLocal
        {
            get
            {
                return _userNameLocal;
            }

            set
            {
                SetProperty(ref _userNameLocal, value, "UserNameLocal");
            }
        }

        public string FirstName
        {
            get
            {
                return _firstName;
            }

            set
            {
                SetProperty(ref _firstName, value, "FirstName");
            }
        }
        public string LastName
        {
            get
            {
                return _lastName;
            }

            set
            {
                SetProperty(ref _lastName, value, "LastName");
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }

            set
            {
                SetProperty(ref _displayName, value, "DisplayName");
            }
        }

        public string UserID
        {
            get
            {
                return _userID;
            }

            set
            {
                SetProperty(ref _userID, value, "UserID");
            }
        }

        public string ProfileImage
        {
            get
            {
                return _profileImage;
            }

            set
            {
                SetProperty(ref _profileImage, value, "ProfileImage");
            }
        }

        public string CountryCode
        {
            get
            {
                return _countryCode;
            }

            set
            {
                SetProperty(ref _countryCode, value, "CountryCode");
            }
        }

        public bool IsFromUrl
        {
            get
            {
                return _isFromUrl;
            }

            set
            {
                SetProperty(ref _isFromUrl, value, "IsFromUrl");
            }
        }
        public bool IsFromUrlNot
        {
            get
            {
                return _isFromUrlNot;
            }

            set
            {
                SetProperty(ref _isFromUrlNot, value, "IsFromUrlNot");
            }
        }

        public string Subject
        {
            get
            {
                return _subject;
            }

            set
            {
                SetProperty(ref _subject, value, "Subject");
            }
        }

        public string Html
        {
            get
            {
                return _html;
            }

            set
            {
                SetProperty(ref _html, value, "Html");
                // This changes the existing source object rather than replacing it, so the
                // HtmlWebViewSource property itself raises no change here.
                HtmlWebViewSource.Html = value;


            }
        }

        public string Url
        {
            get
            {
                return _url;
            }

            set
            {
                SetProperty(ref _url, value, "Url");
            }
        }

        public DateTimeOffset DateSent
        {
            get
            {
                return _dateSent;
            }

            set
            {
                SetProperty(ref _dateSent, value, "DateSent");
            }
        }

        public int AnnouncementId
        {
            get
            {
                return _announcementId;
            }

            set
            {
                SetProperty(ref _announcementId, value, "AnnouncementId");
            }
        }
        public string SenderName
        {
            get
            {
                return _senderName;
            }

            set
            {
                SetProperty(ref _senderName, value, "SenderName");
                // Visibility follows the name: null or "" hides it, and any non-empty name shows
                // it.
                IsSenderNameVisible = !string.IsNullOrEmpty(SenderName);
            }
        }

        public bool IsSenderNameVisible
        {
            get
            {
                return _isSenderNameVisible;
            }

            set
            {
                SetProperty(ref _isSenderNameVisible, value, "IsSenderNameVisible");
            }
        }

        public string TemplateTitle
        {
            get
            {
                // The title is looked up through the message helper on every read; it is not
                // cached.
                return MessageHelperService.GetMessage("ANNOUNCEMENT_001");
            }

        }

        public string TemplateBackButton
        {
            get
            {
                return "\uf111";
            }
        }

        public HtmlWebViewSource HtmlWebViewSource
        {
            get
            {
                return _htmlWebViewSource;
            }

            set
            {
                SetProperty(ref _htmlWebViewSource, value, "HtmlWebViewSource");
            }
        }

        public DelegateCommand BackCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
            }
        }

        /// <summary>
        /// ExecuteBackNavigation is async void, so neither this method nor its callers can await
        /// the back navigation finishing.
        /// </summary>
        private async void ExecuteBackCommand()
        {
            ExecuteBackNavigation();
        }
        private async void ExecuteBackNavigation()
        {
            // These keys match the ones OnNavigatedTo reads, so the page below gets the same
            // identity values back.
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("SeafarerID", UserID);
            navigationParameters.Add("DisplayedName", DisplayName);
            navigationParameters.Add("ProfilePicture", ProfileImage);
            navigationParameters.Add("UserName", UserNameLocal);
            navigationParameters.Add("CountryCode", CountryCode);
            navigationParameters.Add("DisplayID", DisplayID);

            await NavigationService.GoBackAsync(navigationParameters);
        }

        /// <summary>
        /// The url must be non-null because Contains is called on it. URLs containing
        /// "playbutton.png" are ignored. Otherwise the connection check, alert, settings writes and
        /// navigation all run later on the main thread, and the method returns before they finish.
        /// </summary>
        public void ExecutePlayback(string url)
        {

            if (url.Contains("playbutton.png"))
            {
                return;
            }
            // The button label is read before dispatching so the offline alert can use it.
            var OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");

            Device.BeginInvokeOnMainThread(async () =>
            {
                // When offline, only an alert is shown; nothing is written to settings and no
                // navigation happens.
                if (!_networkConnectivity.CheckConnection())
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGING_ERROR_001"), OK);
                    return;
                }
                var navigationParams = new Prism.Navigation.NavigationParameters
                {
                    { "DisplayedName", DisplayName },
                    { "SeafarerID", UserID },
                    { "UserName", UserNameLocal },
                    { "ProfilePicture", ProfileImage },
                    { "CountryCode", CountryCode },
                    { "DisplayID", DisplayID }

                };

                // Settings get their own copy of the identity, with AnnouncementId stored as a
                // string under "MessageId". The video viewer also receives it as an int in the
                // navigation parameters.
                _settings.SetValue("MessageId", AnnouncementId.ToString());
                _settings.SetValue("DisplayedName", DisplayName);
                _settings.SetValue("SeafarerID", UserID);
                _settings.SetValue("UserName", UserNameLocal);
                _settings.SetValue("ProfilePicture", ProfileImage);
                _settings.SetValue("CountryCode", CountryCode);

                MediaFileType mediaFileType = PathHelper.GetMediaFileType(url);
                switch (mediaFileType)
                {
                    case MediaFileType.Video:
                        // The shared flag is set just before navigating to a viewer.
                        AppSettings.NavigateToViewer = true;
                        navigationParams.Add("VideoPath", url);
                        navigationParams.Add("MessageId", AnnouncementId);
                        await NavigationService.NavigateAsync("InboxVideoPlaybackNative", navigationParams);
                        break;
                    case MediaFileType.Photo:
                        // This catches any URL containing "playbutton", not only "playbutton.png",
                        // so such photos open no viewer.
                        if(!url.Contains("playbutton"))
                        {
                            AppSettings.NavigateToViewer = true;
                            navigationParams.Add("PhotoUrl", url);

                            await NavigationService.NavigateAsync("InboxPhotoPlayback", navigationParams);
                        }
                        break;
                    // Other media types open nothing, even though the settings above have already
                    // been written.
                    default:
                        break;
                }

            });



        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // When arriving back from a page above, the method returns early, so the already
            // loaded content is kept and nothing is fetched again.
            if (NavigationMode == NavigationMode.Back) return;
            // Each key is copied only if present; missing keys keep their earlier values. The
            // direct casts throw if a value has a different type, while AnnouncementId goes
            // through Convert.ToInt32 and accepts, for example, the string "42" or a long 42.
            if (parameters.ContainsKey("UserName")) UserNameLocal = (String)parameters["UserName"];
            if (parameters.ContainsKey("SeafarerID")) UserID = (String)parameters["SeafarerID"];
            if (parameters.ContainsKey("DisplayedName")) DisplayName = (String)parameters["DisplayedName"];
            if (parameters.ContainsKey("ProfilePicture")) ProfileImage = (String)parameters["ProfilePicture"];
            if (parameters.ContainsKey("CountryCode")) CountryCode = (String)parameters["CountryCode"];
            if (parameters.ContainsKey("Subject")) Subject = (String)parameters["Subject"];
            if (parameters.ContainsKey("DateSent")) DateSent = (DateTimeOffset)parameters["DateSent"];
            if (parameters.ContainsKey("SenderName")) SenderName = (String)parameters["SenderName"];
            if (parameters.ContainsKey("AnnouncementId")) AnnouncementId = Convert.ToInt32(parameters["AnnouncementId"]);
            if (parameters.ContainsKey("DisplayID")) DisplayID = (String)parameters["DisplayID"];

            // IsBusy stays true for the whole fetch.
            IsBusy = true;
            var OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            // The fetch uses the values just copied; if no "AnnouncementId" parameter was given,
            // it asks for id 0.
            var result = await _announcementManager.GetAnnouncement(UserNameLocal, AnnouncementId);

            // With status 0, the body is a URL when result.IsFromUrl is true and HTML otherwise,
            // and the unused one is cleared to "". For example, a URL result sets Html to "" and
            // Url to the body.
            if (result.StatusCode == 0)
            {
                if (result.IsFromUrl)
                {
                    IsFromUrl = true;
                    Html = "";
                    Url = result.Body;
                }
                else
                {
                    IsFromUrl = false;
                    Html = result.Body;
                    Url = "";
                }
                IsFromUrlNot = !IsFromUrl;

            }
            else if (result.StatusCode == 100)
            {
                // IsBusy is cleared before the alert so the busy state does not stay under the
                // dialog. After the user dismisses it, the page navigates back.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                
                ExecuteBackCommand();
            }
            else if (result.StatusCode == 401)
            {
                // Status 401 shows an alert, awaits logout and then marks the view model not
                // authorized instead of navigating back.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                await ExecuteLogOut();
                SetNotAuthorized();
            }
            else
            {
                // Any status other than 0, 100 or 401 is handled the same way as 100.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
            }
            // Clears the busy state on the success path; the failure branches have already cleared
            // it.
            IsBusy = false;
        }


        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }





    }
}
