/*
 * Backs a page that shows one inbox photo and returns to the message it came from. OnNavigatedTo
 * copies the contact details and the photo address out of the navigation parameters into bindable
 * properties. MessageId is also saved to ISettings, so a later arrival without that key can still
 * recover it. BackCommand sends the contact details back to the previous page, and ErrorCommand
 * shows an alert first and then goes back the same way.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace MelviRix.ViewModels
{
    public class InboxPhotoPlaybackViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Its only use is to store and recover MessageId, so the id survives a navigation that
        /// does not pass it.
        /// </summary>
        private ISettings _settings;
        private string _DisplayID;
        private string _userNameLocal;
        /// <summary>
        /// This is the only backing field here that starts as an empty string; every other string
        /// stays null until OnNavigatedTo assigns it.
        /// </summary>
        private string _firstName = string.Empty;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        private string _url;
        private string _messageId;
        private string _countryCode;
        private bool _isBusy;

        private DelegateCommand _backCommand;
        private DelegateCommand _errorCommand;

        /// <summary>
        /// Only the first IMessageHelper goes to the base class, which exposes it as
        /// MessageHelperService for the text lookups below.
        /// </summary>
        public InboxPhotoPlaybackViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            ISettings settings,
            IMessageHelper messageHelper)
                : base(navigationService,
                      pageDialogService,
                      messageHelperService)
        {
            _settings = settings;
        }

        #region -- Public properties --
        public string DisplayID
        {
            get { return _DisplayID; }
            set { this.SetProperty(ref _DisplayID, value); }
        }

        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { this.SetProperty(ref _userNameLocal, value); }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { this.SetProperty(ref _firstName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { this.SetProperty(ref _lastName, value); }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { this.SetProperty(ref _displayName, value); }
        }

        public string UserID
        {
            get { return _userID; }
            set { this.SetProperty(ref _userID, value); }
        }

        public string ProfileImage
        {
            get { return _profileImage; }
            set { this.SetProperty(ref _profileImage, value); }
        }

        public string Url
        {
            get { return _url; }
            set { this.SetProperty(ref _url, value); }
        }

        public string MessageId
        {
            get { return _messageId; }
            set { this.SetProperty(ref _messageId, value); }
        }

        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value);
        }

        #endregion

        #region -- View elements --
        /// <summary>
        /// The text is looked up through the message helper on every read, so it follows whatever
        /// text that helper returns at the time of the binding.
        /// </summary>
        public string TemplateTitle => MessageHelperService.GetMessage("ANNOUNCEMENT_001");
        public string TemplateBackButton => "\uf111";

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        /// <summary>
        /// The command is created on first access and reused after that. Because DelegateCommand
        /// takes a plain action, the async lambda runs fire-and-forget and the caller cannot await
        /// the navigation.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(async () => await ExecuteBackCommand()));

        private async Task ExecuteBackCommand()
        {
            // The key names match the ones OnNavigatedTo reads, so UserID goes out as "SeafarerID"
            // and DisplayName goes out as "DisplayedName". FirstName, LastName and Url are not
            // sent back.
            var parameters = new NavigationParameters();
            parameters.Add("MessageId", MessageId);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("SeafarerID", UserID);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            await NavigationService.GoBackAsync(parameters);
        }

        public DelegateCommand ErrorCommand => _errorCommand ?? (_errorCommand = new DelegateCommand(ExecuteErrorCommand));
        private void ExecuteErrorCommand()
        {
            // The alert is awaited before BackCommand runs, so the page closes only after the user
            // taps OK.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGING_ERROR_002"), "OK");
                BackCommand.Execute();
            });

        }

        #endregion

        #region -- Overrides --
        /// <summary>
        /// Runs when the user leaves this page, so the analytics event is recorded on exit and not
        /// on arrival.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            Analytics.TrackEvent("Inbox Photo playback page has been accessed");
        }

        /// <summary>
        /// Because the method is async void, the navigation framework cannot await it. The delay at
        /// the end therefore holds up nothing that the caller waits on.
        /// </summary>
        public async override void OnNavigatedTo(NavigationParameters parameters)
        {

            // Each key is read only if it is present, so a missing key leaves the earlier value in
            // place. A value that is present but not a string or null makes the cast throw.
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
            if (parameters.ContainsKey("PhotoUrl"))
            {
                Url = (string)parameters["PhotoUrl"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            // MessageId is cleared first and then refilled. For example, if a first visit passes
            // "42", that value is stored. A later visit without the key resets the id to "" and
            // then reads "42" back from settings.
            MessageId = "";
            if (parameters.ContainsKey("MessageId"))
            {
                // This uses ToString instead of a cast, so a non-string id is accepted, but a null
                // value would throw here.
                MessageId = parameters["MessageId"].ToString();
                _settings.SetValue("MessageId", MessageId);
            }

            if (string.IsNullOrEmpty(MessageId))
            {
                MessageId = _settings.GetValue("MessageId");
            }
            // IsBusy is set to true and nothing in this class sets it back to false.
            IsBusy = true;
            await Task.Delay(1000);
        }

        /// <summary>
        /// Does nothing, because all parameter handling happens in OnNavigatedTo.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {

        }
        #endregion

    }
}
