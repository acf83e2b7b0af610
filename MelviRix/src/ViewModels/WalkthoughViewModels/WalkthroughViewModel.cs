/*
 * Drives a multi-step walkthrough screen and carries the user's identity and applicant state
 * through it. OnNavigatedTo copies incoming navigation parameters into properties and fields. The
 * commands either play a video or close the walkthrough, and each sends the same values onward as
 * parameters. Stepping between pages is delegated to the Func<Task> callbacks, which must be
 * assigned before their commands run because they are awaited without a null check. The Closing
 * and MovingNext flags stop a second tap from starting the same operation while the first is still
 * awaiting.
 */
using MelviRix.CustomControls.Walkthrough;
using MelviRix.Models.Applicant.ApplicantCreation;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using MelviRix.Common.Settings;
using MelviRix.Common.Common;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.WalkthoughViewModels
{
    /// <summary>
    /// Overrides BaseViewModel's navigation hooks, so arrival parameters are applied through
    /// OnNavigatedTo rather than through the constructor.
    /// </summary>
    public class WalkthroughViewModel : BaseViewModel, INavigationAware
    {
        private INavigationService _navigationService;
        private ISettings _settings;

        private string _DisplayID;
        private ApplicantCreationModel _ApplicantCreationModel;
        private bool _IsApplicant;
        private bool _IsNewApplicant;
        private ObservableCollection<WalkthroughFlatStepItemTemplate> _pages;
        private bool _isFromDashboard;
        /// <summary>
        /// Closing and MovingNext are re-entry guards, true only while their command is running.
        /// </summary>
        private bool _closing;
        private bool _movingNext;
        private string _countryCode;
        private bool _isBusy;
        private DelegateCommand _closeCommand;
        private DelegateCommand _moveNextCommand;
        private DelegateCommand _playVideoCommand;
        private DelegateCommand<int> _tapIndicatorCommand;

        #region Properties    
        /// <summary>
        /// CloseAction, MoveNextAction and MoveToIndexAction are assigned from outside this class
        /// and define the actual page movement.
        /// </summary>
        public Func<Task> CloseAction;
        public Func<Task> MoveNextAction;
        public Func<Task> MoveToIndexAction;

        /// <summary>
        /// Read from parameters only when an applicant flag is set, and forwarded under the same
        /// condition.
        /// </summary>
        public int ApplicantTabIndex { get; set; }

        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        public ApplicantCreationModel ApplicantCreationModel
        {
            get { return _ApplicantCreationModel; }
            set { SetProperty(ref _ApplicantCreationModel, value); }
        }

        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        public bool IsNewApplicant
        {
            get { return _IsNewApplicant; }
            set { SetProperty(ref _IsNewApplicant, value); }
        }

        public ObservableCollection<WalkthroughFlatStepItemTemplate> Pages
        {
            get { return _pages; }
            set { SetProperty(ref _pages, value); }
        }

        public bool IsFromDashboard
        {
            get { return _isFromDashboard; }
            set { SetProperty(ref _isFromDashboard, value); }
        }

        public bool Closing
        {
            get { return _closing; }
            set { SetProperty(ref _closing, value); }
        }

        public bool MovingNext
        {
            get { return _movingNext; }
            set { SetProperty(ref _movingNext, value); }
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

        public string VideoUrl
        {
            get { return _videoUrl; }
            set { SetProperty(ref _videoUrl, value); }
        }

        /// <summary>
        /// SaveTabIndex is the target page for MoveToIndexAction: it is set from
        /// WalkthroughPosition on arrival and by an indicator tap; TabIndex is the current page,
        /// read when leaving.
        /// </summary>
        public int SaveTabIndex
        {
            get { return _saveTabIndex; }
            set { SetProperty(ref _saveTabIndex, value); }
        }

        public int TabIndex
        {
            get { return _tabIndex; }
            set { SetProperty(ref _tabIndex, value); }
        }

        public int TabCount
        {
            get { return _tabCount; }
            set { SetProperty(ref _tabCount, value); }
        }

        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }
        #endregion

        /// <summary>
        /// Plain fields without change notification; they are only filled from parameters and
        /// passed on.
        /// </summary>
        string userNameInput = string.Empty;
        string seafarerID = string.Empty;

        private string _firstName = "", _lastName = "", _displayName = "", _profileImage = "", _videoUrl = "";
        /// <summary>
        /// -1 means no position has been set yet; the strings start empty so forwarding never sends
        /// null before a parameter arrives.
        /// </summary>
        private int _saveTabIndex = -1, _tabIndex = -1, _tabCount = -1;

        #region Commands        
        /// <summary>
        /// Each command is created on first access through ??, and the same instance is returned
        /// afterwards.
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(async () =>
        {
            await ExecuteCloseCommand();
        }));

        public DelegateCommand MoveNextCommand => _moveNextCommand ?? (_moveNextCommand = new DelegateCommand(async () =>
        {
            await ExecuteMoveNextCommand();
        }));

        public DelegateCommand PlayVideoCommand => _playVideoCommand ?? (_playVideoCommand = new DelegateCommand(async () =>
        {
            await ExecutePlayVideoCommand();
        }));

        public DelegateCommand<int> TapIndicatorCommand => _tapIndicatorCommand ?? (_tapIndicatorCommand = new DelegateCommand<int>(async (index) =>
        {
            await ExecuteTapIndicatorCommand(index);
        }));

        /// <summary>
        /// Writes the identity and position to settings under the same keys used for the
        /// parameters, then navigates to the video page.
        /// </summary>
        private async Task ExecutePlayVideoCommand()
        {
            _settings.SetValue("SeafarerID", seafarerID);
            _settings.SetValue("FirstName", FirstName);
            _settings.SetValue("LastName", LastName);
            _settings.SetValue("UserName", userNameInput);
            _settings.SetValue("ProfilePicture", ProfileImage);
            // Stored as text because OnNavigatedTo parses it with Convert.ToInt32; for example,
            // leaving at page 2 sends "2", and on return SaveTabIndex becomes 2.
            _settings.SetValue("WalkthroughPosition", TabIndex.ToString());
            _settings.SetValue("CountryCode", CountryCode);

            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("UserName", userNameInput);
            parameters.Add("FirstName", FirstName);
            parameters.Add("LastName", LastName);
            parameters.Add("SeafarerID", seafarerID);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("VideoPath", VideoUrl);
            parameters.Add("WalkthroughPosition", TabIndex.ToString());
            parameters.Add("CountryCode", CountryCode);           
            // Added even when blank, unlike the close path, which adds it only when
            // non-whitespace.
            parameters.Add("DisplayID", DisplayID);

            if (IsNewApplicant)
            {
                parameters.Add("IsNewApplicant", IsNewApplicant);
                parameters.Add("ApplicantCreationModel", ApplicantCreationModel);
            }

            if (IsApplicant)
            {
                parameters.Add("IsApplicant", IsApplicant);
            }

            // The menu tab index travels whenever either applicant flag is true, so the applicant
            // menu can be restored later.
            if (IsApplicant || IsNewApplicant)
            {
                parameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
            }

            // Set true only on this path; OnNavigatedTo and close both reset it to false.
            AppSettings.NavigateToWalkthroughViewer = true;

            // The leading slash makes Prism reset the navigation stack; null leaves the modal
            // choice to the default, and false disables animation.
            await _navigationService.NavigateAsync("/WalkthroughVideoPlaybackNative", parameters, null, false);
        }

        private async Task ExecuteMoveNextCommand()
        {
            // A second MoveNext while one is awaiting returns at once; the finally clears the flag
            // even if the callback throws.
            if (MovingNext)
                return;

            try
            {
                MovingNext = true;
                await MoveNextAction();
            }
            finally
            {
                MovingNext = false;
            }
        }

        private async Task ExecuteCloseCommand()
        {
            // Ignores a repeated close request while a close is already running.
            if (Closing)
                return;

            try
            {
                Closing = true;

                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("UserName", userNameInput);
                parameters.Add("FirstName", FirstName);
                parameters.Add("LastName", LastName);
                parameters.Add("SeafarerID", seafarerID);
                parameters.Add("ProfilePicture", ProfileImage);
                parameters.Add("VideoPath", VideoUrl);
                parameters.Add("WalkthroughPosition", TabIndex.ToString());
                parameters.Add("CountryCode", CountryCode);
                // IsFromWalkthrough tells the destination menu that it was reached from this
                // screen.
                parameters.Add("IsFromWalkthrough", true);

                if (!string.IsNullOrWhiteSpace(DisplayID))
                    parameters.Add("DisplayID", DisplayID);


                if (IsNewApplicant)
                {
                    parameters.Add("IsNewApplicant", IsNewApplicant);
                    parameters.Add("ApplicantCreationModel", ApplicantCreationModel);
                }

                if (IsApplicant)
                {
                    parameters.Add("IsApplicant", IsApplicant);
                }

                AppSettings.NavigateToWalkthroughViewer = false;

                // The busy indicator stays visible for a one-second pause before the absolute
                // navigation, plus 100 ms after it.
                IsBusy = true;
                await Task.Delay(1000);
                // Applicants, new or existing, go to the applicant menu with their saved tab
                // index; everyone else goes to the main menu.
                if (IsNewApplicant || IsApplicant)
                {
                    parameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
                    await _navigationService.NavigateAsync("/ApplicantMainMenu", parameters, null, true);
                }
                else
                {
                    await _navigationService.NavigateAsync("/MainMenu", parameters, null, true);
                }
                await Task.Delay(100);
                IsBusy = false;

                parameters = null;
            }
            finally
            {
                Closing = false;
            }
        }

        /// <summary>
        /// SaveTabIndex is set before the callback so that MoveToIndexAction can read the tapped
        /// index.
        /// </summary>
        private async Task ExecuteTapIndicatorCommand(int tabIndex)
        {
            SaveTabIndex = tabIndex;
            await MoveToIndexAction();
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Logs an analytics event each time an instance is constructed.
        /// </summary>
        public WalkthroughViewModel(INavigationService navigationService, ISettings settings)
        {
            _navigationService = navigationService;
            _settings = settings;

            Analytics.TrackEvent("Walkthrough Page has been accessed");
        }
        #endregion

        #region Methods - OnNavigated    
        /// <summary>
        /// Nothing is saved on leaving; outgoing state is sent explicitly by the commands instead.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Both applicant flags are reset first so a true value from an earlier visit cannot
        /// persist. Every other value is copied only if its key is present, so a missing key keeps
        /// the previous value or its initial default.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            AppSettings.NavigateToWalkthroughViewer = false;
            IsApplicant = false;
            IsNewApplicant = false;

            if (parameters.ContainsKey("UserName"))
            {
                userNameInput = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                seafarerID = (string)parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }

            if (parameters.ContainsKey("WalkthroughPosition"))
            {
                // A null string converts to 0, while non-numeric text throws FormatException; a
                // value of any other type fails the string cast.
                SaveTabIndex = Convert.ToInt32((string)parameters["WalkthroughPosition"]);
            }

            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }

            if (parameters.ContainsKey("IsNewApplicant"))
            {
                // These casts require the parameters to hold boxed bool values, and
                // ApplicantMainMenuTabIndex below requires a boxed int.
                IsNewApplicant = (bool)parameters["IsNewApplicant"];
            }

            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            // The tab index is accepted only after the flags above have been applied, so a
            // non-applicant arrival ignores it.
            if (IsApplicant || IsNewApplicant)
            {
                if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                {
                    ApplicantTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
                }
            }

            // The model is taken from the parameters whenever the key is present, whatever the
            // applicant flags are.
            if (parameters.ContainsKey("ApplicantCreationModel"))
            {
                ApplicantCreationModel = new ApplicantCreationModel();
                ApplicantCreationModel = (ApplicantCreationModel)parameters["ApplicantCreationModel"];
            }
        }

        /// <summary>
        /// Deliberately empty; all parameter handling happens in OnNavigatedTo.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // ignore
        }
        #endregion
    }
}
