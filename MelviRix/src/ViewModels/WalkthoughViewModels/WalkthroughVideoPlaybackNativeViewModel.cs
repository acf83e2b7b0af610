/*
 * Plays a walkthrough video and returns the user to the walkthrough at the same position.
 * OnNavigatedTo copies identity values, the walkthrough position and the video path from the
 * incoming parameters into properties, and keeps the whole parameter set for later. The video path
 * is saved to settings when it is supplied and read back from settings when it is not, so a later
 * arrival without a path replays the last one. The back command sends the stored values to
 * /Walkthrough and depends on OnNavigatedTo having run first.
 */
using System.Runtime.CompilerServices;
using System;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Settings;
using Prism.Commands;
using Prism.Navigation;

namespace MelviRix.ViewModels.WalkthoughViewModels
{
    public class WalkthroughVideoPlaybackNativeViewModel : BaseViewModel, INavigationAware
    {
        INavigationService _navigationService;
        private ISettings _settings;
        private DelegateCommand _backCommand; 
        private string _userNameLocal;
        private string _firstName = string.Empty;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        private string _videoPath;
        private int _tabIndex;
        private string _countryCode;
        /// <summary>
        /// This is set in OnNavigatedTo and read by ExecuteBackCommand, so it stays null until the
        /// page has been navigated to.
        /// </summary>
        private NavigationParameters _walkthroughParameters;
        
        public WalkthroughVideoPlaybackNativeViewModel(INavigationService navigationService, ISettings settings)
        {
            _navigationService = navigationService;
            _settings = settings;
            Analytics.TrackEvent("Walkthrough Video Playback page has been accessed");

        }
        public string TemplateBackButton => "\xf111";

        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        async void ExecuteBackCommand()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("SeafarerID", UserID);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("ProfilePicture", ProfileImage);
            // The position is sent as a string because OnNavigatedTo parses it back with
            // Convert.ToInt32: tab 2 goes out as "2" and returns as 2.
            parameters.Add("WalkthroughPosition", TabIndex.ToString());
            parameters.Add("CountryCode", CountryCode);
            // A new applicant's flag and creation model go back too, so that closing the
            // walkthrough still leads to the applicant menu with that model.
            if (_walkthroughParameters.ContainsKey("IsNewApplicant"))
            {
                // Both values are forwarded as the original objects, without a cast.
                parameters.Add("IsNewApplicant", _walkthroughParameters["IsNewApplicant"]);
                parameters.Add("ApplicantCreationModel", _walkthroughParameters["ApplicantCreationModel"]);
            }
            // The absolute URI makes the walkthrough the root of a new navigation stack instead of
            // returning to the previous page.
            await _navigationService.NavigateAsync($"/Walkthrough", parameters);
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
            get
            {
                return _profileImage;
            }
            set
            {
                SetProperty(ref _profileImage, value);
            }

        }

        public string VideoPath
        {
            get => _videoPath;
            set => SetProperty(ref _videoPath, value);
        }

        public int TabIndex
        {
            get => _tabIndex;
            set => SetProperty(ref _tabIndex, value);
        }

        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value);
        }
        
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
           
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // The whole parameter set is kept so that ExecuteBackCommand can forward applicant
            // values that are not copied into properties.
            _walkthroughParameters = parameters;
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

            if (parameters.ContainsKey("WalkthroughPosition"))
            {
                // A null value converts to 0, and a non-numeric string throws FormatException.
                TabIndex = Convert.ToInt32((string)parameters["WalkthroughPosition"]);
            }

            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }

            // The path is reset first so a value from an earlier visit does not carry over ahead
            // of the fallback below.
            VideoPath = "";
            if (parameters.ContainsKey("VideoPath"))
            {
                VideoPath = (string)parameters["VideoPath"];
                // The path is persisted so a later arrival without a VideoPath key can still find
                // the last one used.
                _settings.SetValue("VideoPath", VideoPath);
            }

            // Example: a first visit passing "intro.mp4" stores it, and a later visit without the
            // key falls back to "intro.mp4" from settings.
            if (string.IsNullOrEmpty(VideoPath))
            {
                VideoPath = _settings.GetValue("VideoPath");
            }
            
        }
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            
        }

    }
}
