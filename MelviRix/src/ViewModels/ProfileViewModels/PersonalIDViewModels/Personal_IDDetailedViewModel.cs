/*
 * Shows a single personal ID record from a seafarer's profile. OnNavigatedTo copies the profile
 * context and the record ID out of the navigation parameters. It then awaits GetPersonalID, which
 * loads the record through the user profile manager. On success it turns the country and type IDs
 * into display items using the lookup lists and the finder, and builds a PersonalIDModel. The edit
 * and back commands pass the same context keys on, so the next page gets the profile it belongs
 * to.
 */
using System;
using System.Threading.Tasks;

using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

using MelviRix.Common.CommonServices.Finder.CommonGenericFinder;
using MelviRix.Helpers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.Entities.Models.PersonalID;
using MelviRix.Entities.SeafarerProfile.PersonalID;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.ProfileViewModels.PersonalIDViewModels
{
    public class Personal_IDDetailedViewModel : BaseViewModel
    {
        /// <summary>
        /// These services are set once in the constructor. GetPersonalID uses them to fetch the
        /// record and resolve its lookups.
        /// </summary>
        IUserProfileManager _userProfileManager;
        ICommonServiceManager _commonServiceManager;
        ICommonFinder _commonFinder;

        #region Variables

        /// <summary>
        /// OnNavigatedTo fills these five strings, and both commands send them on unchanged. They
        /// are the profile context that each page hands to the next.
        /// </summary>
        string _UserID;
        string _DisplayName;
        string _ProfileImage;
        string _CountryCode;
        string _Username;
        PersonalIDModel _PersonalID;
        /// <summary>
        /// Selects the record to load. If no "ID" parameter arrives, it stays 0 and that value is
        /// still passed to GetPersonalID.
        /// </summary>
        int _PersonalID_ID;

        /// <summary>
        /// Both visibility flags are cleared before each load, and at most one is set afterwards. A
        /// status other than 0 or 4 leaves both false, so neither the details nor the empty message
        /// shows.
        /// </summary>
        bool _IsDetailVisible;
        bool _IsNoRecordVisible;
        bool _IsBusy;
        #endregion

        #region Properties

        public Personal_IDDetailedViewModel(INavigationService navigationService,
                                            IPageDialogService pageDialogService,
                                            IMessageHelper messageHelperService,
                                            INotificationManager notificationManager,
                                            IUserProfileManager userProfileManager,
                                            ICommonServiceManager commonServiceManager,
                                            ICommonFinder commonFinder)
                                            : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            Analytics.TrackEvent("Personal ID Detailed Page has been accessed");
            _userProfileManager = userProfileManager;
            _commonServiceManager = commonServiceManager;
            _commonFinder = commonFinder;
        }
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }
        public string ProfileImage
        {
            get { return _ProfileImage; }
            set { SetProperty(ref _ProfileImage, value); }
        }
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }
        public string Username
        {
            get { return _Username; }
            set { SetProperty(ref _Username, value); }
        }

        public PersonalIDModel PersonalID
        {
            get { return _PersonalID; }
            set { SetProperty(ref _PersonalID, value); }
        }
        public int PersonalID_ID
        {
            get { return _PersonalID_ID; }
            set { SetProperty(ref _PersonalID_ID, value); }
        }

        public bool IsDetailVisible
        {
            get { return _IsDetailVisible; }
            set { SetProperty(ref _IsDetailVisible, value); }
        }
        public bool IsNoRecordVisible
        {
            get { return _IsNoRecordVisible; }
            set { SetProperty(ref _IsNoRecordVisible, value); }
        }

        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        public string TemplateTitle
        {
            get { return "PERSONAL ID"; }
        }
        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        DelegateCommand _NavigateToEditCommand;
        /// <summary>
        /// The command is created on first access and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public DelegateCommand NavigateToEditCommand => _NavigateToEditCommand ?? (_NavigateToEditCommand = new DelegateCommand(ExecuteNavigateToEditCommand));
        private async void ExecuteNavigateToEditCommand()
        {
            IsBusy = true;
            // Awaiting the delay yields before navigation starts, which lets the view show the
            // busy state first.
            await Task.Delay(200);
            NavigationParameters parameters = new NavigationParameters();
            // These are the keys OnNavigatedTo reads, plus "ID". The edit page gets the full
            // profile context and the number of the record to edit.
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("UserName", Username);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("ID", PersonalID_ID);
            await NavigationService.NavigateAsync("Personal_IDEditView", parameters);
            IsBusy = false;
        }

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        async void ExecuteBackCommand()
        {
            // Going back sends the profile context without "ID", because the previous page needs
            // only the profile.
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("UserName", Username);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            await NavigationService.GoBackAsync(parameters);
        }

        /// <summary>
        /// Clears the state, fetches the record and sets the view flags from its StatusCode. For
        /// example, StatusCode 0 fills PersonalID and shows the details, while 4 shows only the
        /// no-record message.
        /// </summary>
        private async Task GetPersonalID()
        {
            try
            {
                // The flags are reset first so a reload never shows the previous result while the
                // request is running.
                IsBusy = true;
                IsDetailVisible = false;
                IsNoRecordVisible = false;
                PersonalIDEntity result = await _userProfileManager.GetPersonalID(Username, PersonalID_ID);

                if (result.StatusCode == 0)
                {
                    IsDetailVisible = true;
                    // The type and country names come from the lookups, as the list shows them.
                    var countries = await _commonServiceManager.GetCountries(String.Empty);
                    var personalIDTypes = await _commonServiceManager.GetPersonalIDTypes();
                    // The finder resolves result.CountryId against the country list and
                    // result.TypeID against the SeafarerIdTypes list. IDNumber and ID are copied
                    // straight from the result.
                    PersonalID = new PersonalIDModel { ID = result.ID, IDNumber = result.IDNumber, Country = _commonFinder.GetItemCountryItemWithIdIfNotNull(countries, result.CountryId),
                        IDTitle = _commonFinder.GetItemPersonalIDTypeWithIdIfNotNull(personalIDTypes.SeafarerIdTypes, result.TypeID) };
                }
                else if (result.StatusCode == 4)
                {
                    IsNoRecordVisible = true;
                }
            }
            finally
            {
                // Runs on success, on any status and when a call throws, so the busy indicator is
                // always cleared. An exception still propagates to OnNavigatedTo.
                IsBusy = false;
            }
        }

        #endregion

        #region Override

        /// <summary>
        /// Prism calls this each time it navigates to the page, so the record is fetched again
        /// every time. Each value is copied only when its key is present; a missing key leaves the
        /// earlier value in place.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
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
            if (parameters.ContainsKey("UserName"))
            {
                Username = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("ID"))
            {
                // This unboxing cast needs an int. A value of any other numeric type throws
                // InvalidCastException.
                PersonalID_ID = (int)parameters["ID"];
            }
            // The load comes last so that Username and PersonalID_ID are already set when
            // GetPersonalID passes them to the manager.
            await GetPersonalID();
        }


        #endregion

    }
}
