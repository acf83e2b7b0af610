/*
 * Shows one inbox message and sends taps on its media links to a video or photo viewer page.
 * OnNavigatedTo fills the user identity properties (user name, ID, names, display name, picture,
 * country code) from navigation parameters. BackCommand sends that same set back. ExecutePlayback
 * forwards it to the viewer and also writes it to _settings, so the identity travels with every
 * navigation out of this page. ExecutePlayback checks connectivity and does its dialog and
 * navigation work on the main thread. A fresh forward navigation holds IsBusy true for about a
 * second.
 */
using System;
using System.Threading.Tasks;
using MelviRix.APIService;
using MelviRix.Common.Common;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Common.Utilities;
using MelviRix.Entities;
using MelviRix.Helpers;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace MelviRix.ViewModels
{
    public class MessageDetailViewModel : BaseViewModel ,INavigationAware
    {
        INavigationService _navigationService;
        ISettings _settings;
        IMessageHelper _messageHelper;
        IPageDialogService _dialogService;
        INetworkConnectivity _networkConnectivity;
        /// <summary>
        /// Creates an empty HtmlWebViewSource so a binding has a non-null source from the start,
        /// and records an analytics event on each construction.
        /// </summary>
        public MessageDetailViewModel(INavigationService navigationService,IMessageHelper messageHelper, 
        ISettings settings, 
        INetworkConnectivity networkConnectivity, 
        IPageDialogService pageDialogService)
		{
            _navigationService = navigationService;
            _settings = settings;
            _networkConnectivity = networkConnectivity;
            _dialogService = pageDialogService;
            _messageHelper = messageHelper;
            HtmlWebViewSource = new HtmlWebViewSource();
            Analytics.TrackEvent("Message Detail page has been accessed");
        }

        #region -------Properties-----

        private string _userNameLocal;
        public string UserNameLocal
        {
            get
            {
                return _userNameLocal;
            }
            set
            {
                SetProperty(ref _userNameLocal, value);
            }
        }

        private string _firstName = string.Empty;
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                SetProperty(ref _firstName, value);
            }
        }

        private string _lastName;
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                SetProperty(ref _lastName, value);
            }
        }

        private string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                SetProperty(ref _displayName, value);
            }
        }

        private string _userID;
        public string UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                SetProperty(ref _userID, value);
            }
        }

        private string _profileImage;
        public string ProfileImage
        {
            get
            {
                return _profileImage;
            }
            set
            {
                SetProperty(ref _profileImage, value);
            }
        }

        private string _countryCode;
        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                SetProperty(ref _countryCode, value);
            }
        }
        
        private bool _isBusy;
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                SetProperty(ref _isBusy, value);
            }
        }

        /// <summary>
        /// Looked up through the message helper on every read rather than cached.
        /// </summary>
        public string TemplateTitle { get { return _messageHelper.GetMessage("INBOX_ITEM_LABEL_001"); } }

        /// <summary>
        /// Returns a fixed one-character string rather than localized text.
        /// </summary>
        public string TemplateBackButton { get { return "\uF111"; } }

        private string _messageId;
        public string MessageId
        {
            get
            {
                return _messageId;
            }
            set
            {
                SetProperty(ref _messageId, value);
            }
        }

        private InboxMessageEntity _selectedInboxMessage;
        public InboxMessageEntity SelectedInboxMessage
        {
            get
            {
                return _selectedInboxMessage;
            }
            set
            {
                SetProperty(ref _selectedInboxMessage, value);
            }
        }

        private HtmlWebViewSource _htmlWebViewSource;
        public HtmlWebViewSource HtmlWebViewSource
        {
            get
            {
                return _htmlWebViewSource;
            }
            set
            {
                SetProperty(ref _htmlWebViewSource, value);
            }
        }


        #endregion

        #region -------Commands--------
        DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Returns the identity values so the previous page gets them back; the final false turns
        /// off the transition animation.
        /// </summary>
        async void ExecuteBackCommand()
        {
            NavigationParameters navigationParams = new NavigationParameters();
            navigationParams.Add("DisplayedName", DisplayName);
            navigationParams.Add("SeafarerID", UserID);
            navigationParams.Add("FirstName", FirstName);
            navigationParams.Add("LastName", LastName);
            navigationParams.Add("UserName", UserNameLocal);
            navigationParams.Add("ProfilePicture", ProfileImage);
            navigationParams.Add("CountryCode", CountryCode);
            await _navigationService.GoBackAsync(navigationParams, null, false);
        }


        #endregion

        #region -------Events---------
        /// <summary>
        /// Handles a tapped link URL. Any URL containing "playbutton.png" is ignored before any
        /// connectivity check or dialog.
        /// </summary>
        public void ExecutePlayback(string url)
        {
            if (url.Contains("playbutton.png"))
            {
                return;
            }
            // The OK label is resolved on the calling thread before the work is dispatched.
            var OK = _messageHelper.GetMessage("MESSAGE_INFO_001");
            // The body runs later on the main thread and the method returns at once, so callers
            // cannot await or observe its outcome.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // With no connection, the user gets an alert and nothing is written to settings or
                // navigated.
                if (!_networkConnectivity.CheckConnection())
                {
                    await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGING_ERROR_001"), OK);
                    return;
                }

                var navigationParams = new NavigationParameters();
                navigationParams.Add("DisplayedName", DisplayName);
                navigationParams.Add("SeafarerID", UserID);
                navigationParams.Add("FirstName", FirstName);
                navigationParams.Add("LastName", LastName);
                navigationParams.Add("UserName", UserNameLocal);
                navigationParams.Add("ProfilePicture", ProfileImage);
                navigationParams.Add("CountryCode", CountryCode);

                // The same values go to _settings under the same keys, plus MessageId, which is
                // not among the navigation parameters at this point.
                _settings.SetValue("MessageId", MessageId);
                _settings.SetValue("DisplayedName", DisplayName);
                _settings.SetValue("SeafarerID", UserID);
                _settings.SetValue("FirstName", FirstName);
                _settings.SetValue("LastName", LastName);
                _settings.SetValue("UserName", UserNameLocal);
                _settings.SetValue("ProfilePicture", ProfileImage);
                _settings.SetValue("CountryCode", CountryCode);

                // Video is checked first. The photo branch also rejects any URL containing
                // "playbutton", which is broader than the earlier "playbutton.png" test. Any other
                // type ends with no navigation, although the settings above have already been
                // written.
                var messageType = PathHelper.GetMediaFileType(url);
                if (messageType == MediaFileType.Video)
                {
                    // Set on both viewer paths just before navigating.
                    AppSettings.NavigateToViewer = true;
                    navigationParams.Add("VideoPath", url);
                    navigationParams.Add("MessageId", MessageId);
                    // A relative name pushes the viewer on top of this page, with animation off,
                    // so back navigation returns here.
                    await _navigationService.NavigateAsync("InboxVideoPlaybackNative", navigationParams, null, false);
                    return;
                }

                if (messageType == MediaFileType.Photo && !url.Contains("playbutton"))
                {
                    AppSettings.NavigateToViewer = true;
                    navigationParams.Add("PhotoUrl", url);
                    await _navigationService.NavigateAsync("InboxPhotoPlayback", navigationParams, null, false);
                }
            });
        }
        #endregion

        #region -------Overrides------
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Only keys present overwrite properties; absent keys keep earlier values. Being async
        /// void, navigation does not wait for the busy delay below.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            // "__NavigationMode" is supplied by Prism. Only New, a forward navigation onto this
            // page, shows the busy state; returning from a viewer arrives as Back and skips it.
            if (parameters.ContainsKey("__NavigationMode") && (NavigationMode)parameters["__NavigationMode"] == NavigationMode.New)
            {
                IsBusy = true;
                // IsBusy is cleared again once the delay has passed.
                await Task.Delay(1000);
                IsBusy = false;
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
        #endregion
    }
}
