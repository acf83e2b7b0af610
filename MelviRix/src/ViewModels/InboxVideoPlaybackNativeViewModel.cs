/*
 * Backs a page that plays an inbox video in place and can switch between portrait and landscape
 * full screen. OnNavigatedTo loads the contact details, the video path and the message id from the
 * navigation parameters. It stores the path and id in ISettings and falls back to those stored
 * values when a key is missing. Every orientation change goes through SetOrientation, which
 * updates IsFullscreen, calls the orientation service and then invokes UpdateLayoutAction.
 * Arriving at the page and pressing back both force portrait first.
 */
using System;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace MelviRix.ViewModels
{
    public class InboxVideoPlaybackNativeViewModel : BaseViewModel, INavigationAware
    {
        private ISettings _settings;
        /// <summary>
        /// Receives only the strings "Portrait" and "Landscape", both sent from SetOrientation.
        /// </summary>
        private IOrientationService _orientationService;
        private DelegateCommand _toggleFullScreenCommand;
        private DelegateCommand _backCommand;
        private string _DisplayID;
        private string _userNameLocal;
        private string _firstName = string.Empty;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        private string _videoPath;
        private string _countryCode;
        private string _messageId;
        private bool _isBusy;
        private bool _isFullscreen;
        /// <summary>
        /// This callback is assigned from outside and receives the new full-screen flag after each
        /// orientation change. SetOrientation ignores it when it is unset or when it throws.
        /// </summary>
        public Action<bool> UpdateLayoutAction;
        /// <summary>
        /// The analytics event is recorded when the view model is constructed, not in any
        /// navigation callback.
        /// </summary>
        public InboxVideoPlaybackNativeViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            ISettings settings,
            IOrientationService orientationService)
                : base(navigationService,
                      pageDialogService,
                      messageHelperService)
        {
            _settings = settings;
            _orientationService = orientationService;
            Analytics.TrackEvent("Inbox Video PlayBack Native page has been accessed");
        }
        #region -- View elements --
        public string TemplateTitle => MessageHelperService.GetMessage("ANNOUNCEMENT_001");
        public string TemplateBackButton => "\uf111";
        public DelegateCommand ToggleFullScreenCommand => _toggleFullScreenCommand ??
                (_toggleFullScreenCommand = new DelegateCommand(ExecuteToggleFullScreenCommand));

        /// <summary>
        /// For example, with IsFullscreen false, the flip makes it true. SetOrientation(true) then
        /// sets it to true again, requests "Landscape" and calls UpdateLayoutAction(true).
        /// </summary>
        void ExecuteToggleFullScreenCommand()
        {
            IsFullscreen = !IsFullscreen;
            SetOrientation(IsFullscreen);
        }

        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Portrait is restored before GoBackAsync, so the previous page is not left in landscape.
        /// The same seven keys as the photo page are sent back.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var parameters = new NavigationParameters();
            parameters.Add("MessageId", MessageId);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);

            SetOrientation(false);

            await NavigationService.GoBackAsync(parameters);
        }
        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }

        public string UserNameLocal
        {
            get => _userNameLocal;
            set => SetProperty(ref _userNameLocal, value);
        }
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }
        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }
        public string VideoPath
        {
            get => _videoPath;
            set => SetProperty(ref _videoPath, value);
        }

        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value);
        }

        public string MessageId
        {
            get => _messageId;
            set => SetProperty(ref _messageId, value);
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public bool IsFullscreen
        {
            get { return _isFullscreen; }
            set { SetProperty(ref _isFullscreen, value); }
        }

        #endregion

        #region -- Overrides --
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Each key is copied only when present, and a value that is neither a string nor null
            // makes the cast throw.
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
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            // Both values are cleared so the fallbacks below read from settings instead of keeping
            // what an earlier visit left in memory.
            VideoPath = "";
            MessageId = "";
            // A passed "VideoPath" overwrites the stored one. Without it, the path stored by the
            // last visit that passed one is used instead.
            if (parameters.ContainsKey("VideoPath"))
            {
                VideoPath = (string)parameters["VideoPath"];
                _settings.SetValue("VideoPath", VideoPath);
            }

            if (string.IsNullOrEmpty(VideoPath))
            {
                VideoPath = _settings.GetValue("VideoPath");
            }
            // MessageId follows the same pattern, except that the value is converted with
            // ToString, which throws on a null value.
            if (parameters.ContainsKey("MessageId"))
            {
                MessageId = parameters["MessageId"].ToString();
                _settings.SetValue("MessageId", MessageId);
            }

            if (string.IsNullOrEmpty(MessageId))
            {
                MessageId = _settings.GetValue("MessageId");
            }



        }

        /// <summary>
        /// Forces portrait before the page appears, so a video page reached while the device is in
        /// landscape still starts out of full screen.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            SetOrientation(false);
        }

        /// <summary>
        /// IsFullscreen is always assigned here, so callers may set it beforehand and still end up
        /// consistent with the orientation that was requested.
        /// </summary>
        void SetOrientation(bool isFullScreen)
        {
            if (!isFullScreen)
            {
                IsFullscreen = false;
                _orientationService.SetOrientation("Portrait");
            }
            else
            {
                IsFullscreen = true;
                _orientationService.SetOrientation("Landscape");
            }

            // The empty catch covers both an unassigned UpdateLayoutAction and any exception the
            // callback throws, so an orientation change never fails because of the layout
            // callback.
            try
            {
                UpdateLayoutAction(IsFullscreen);
            }
            catch { }
        }


        #endregion
    }
}
