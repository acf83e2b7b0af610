/*
 * Backs a page for editing one personal ID record of a user profile. On navigation it copies the
 * caller's identity values out of the navigation parameters, then loads the record through the
 * profile manager and resolves its country and type against lookup lists from the common service
 * manager. Saving sends the ID number, username and record id to the profile manager and reports
 * the returned status code in dialogs. A successful save or a confirmed back action returns to the
 * previous page with the same six identity parameters, and IsBusy, IsDetailVisible and
 * IsNoRecordVisible drive what the view shows around these calls.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Entities;
using MelviRix.Entities.Models.PersonalID;
using MelviRix.Entities.SeafarerProfile.PersonalID;
using MelviRix.Common.CommonServices.Finder.CommonGenericFinder;
using MelviRix.Helpers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.UserProfile;
using MelviRix.Managers.Notification;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace MelviRix.ViewModels.ProfileViewModels.PersonalIDViewModels
{
    public class Personal_IDEditViewModel : BaseViewModel
    {
        /// <summary>
        /// Loads and updates the personal ID record; the other two services only supply and search
        /// the lookup lists used to fill in the loaded record's country and type.
        /// </summary>
        readonly IUserProfileManager _userProfileManager;        
        readonly ICommonServiceManager _commonServiceManager;
        readonly ICommonFinder _commonFinder;

        public Personal_IDEditViewModel(Prism.Navigation.INavigationService navigationService, Prism.Services.IPageDialogService pageDialogService,
             IMessageHelper messageHelperService, INotificationManager notificationManager, IUserProfileManager userProfileManager,
             ICommonServiceManager commonServiceManager, ICommonFinder commonFinder)
             : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            // Records a page-visit event with App Center each time this view model is constructed.
            Analytics.TrackEvent("Personal ID Detailed Page has been accessed");

            this._userProfileManager = userProfileManager;
            this._commonServiceManager = commonServiceManager;
            this._commonFinder = commonFinder;
        }

        #region -- Public properties -- 

        string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }

        string _ProfileImage;
        public string ProfileImage
        {
            get { return _ProfileImage; }
            set { SetProperty(ref _ProfileImage, value); }
        }

        string _CountryCode;
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }

        string _Username;
        public string Username
        {
            get { return _Username; }
            set { SetProperty(ref _Username, value); }
        }

        /// <summary>
        /// Built in GetPersonalID only when the load returns status 0, so it stays null otherwise;
        /// the save command reads its IDNumber.
        /// </summary>
        PersonalIDModel _PersonalID;
        public PersonalIDModel PersonalID
        {
            get { return _PersonalID; }
            set { SetProperty(ref _PersonalID, value); }
        }

        /// <summary>
        /// Record id taken from the "ID" parameter; it is used both to load and to update the
        /// record and is handed back when leaving.
        /// </summary>
        int _PersonalID_ID;
        public int PersonalID_ID
        {
            get { return _PersonalID_ID; }
            set { SetProperty(ref _PersonalID_ID, value); }
        }

        /// <summary>
        /// While this is true, the save command does nothing at all: no service call and no dialog.
        /// </summary>
        bool _IsPersonalIDNumberError;
        public bool IsPersonalIDNumberError
        {
            get { return _IsPersonalIDNumberError; }
            set { SetProperty(ref _IsPersonalIDNumberError, value); }
        }

        bool _IsDetailVisible = false;
        public bool IsDetailVisible
        {
            get { return _IsDetailVisible; }
            set { SetProperty(ref _IsDetailVisible, value); }
        }

        bool _IsNoRecordVisible = false;
        public bool IsNoRecordVisible
        {
            get { return _IsNoRecordVisible; }
            set { SetProperty(ref _IsNoRecordVisible, value); }
        }

        bool _IsBusy = false;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        #endregion

        #region -- Public helpers --

        public string TemplateTitle { get { return "EDIT PERSONAL ID"; } }

        #endregion
        
        #region -- Back command --

        /// <summary>
        /// Created on first read and then cached, so the view always binds to the same command
        /// instance.
        /// </summary>
        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand
        {
            get { return _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand)); }
        }

        /// <summary>
        /// Leaves only when the user answers YES; on NO the page and its state stay as they are.
        /// The parameter keys match those read in OnNavigatedTo, with SeafarerID and DisplayedName
        /// carrying UserID and DisplayName.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var confirmationDialog = await PageDialogService.DisplayAlertAsync("SAVE CHANGES", "Are you sure you want to discard unsaved changes?", "YES", "NO");

            if (confirmationDialog)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("SeafarerID", UserID);
                parameters.Add("DisplayedName", DisplayName);
                parameters.Add("UserName", Username);
                parameters.Add("ProfilePicture", ProfileImage);
                parameters.Add("CountryCode", CountryCode);
                parameters.Add("ID", PersonalID_ID);

                await NavigationService.GoBackAsync(parameters);
            }
        }

        #endregion        



        
        #region -- Save Address command --

        DelegateCommand _SaveAddressCommand;
        public DelegateCommand SaveAddressCommand
        {
            get { return _SaveAddressCommand ?? (_SaveAddressCommand = new DelegateCommand(ExecuteSaveAddressCommand)); }
        }

        /// <summary>
        /// The update sends a new model holding only Username, the record id and the current
        /// IDNumber, so country and type are not part of the request.
        /// </summary>
        async void ExecuteSaveAddressCommand()
        {
            try
            {
                if (!IsPersonalIDNumberError)
                {
                    IsBusy = true;
                    var result = await _userProfileManager.UpdatePersonalID(new PersonalIDModel { Username = Username, ID = PersonalID_ID, IDNumber = PersonalID.IDNumber });
                    HandleResult(result);
                }
            }
            finally
            {
                // Runs whether the update call succeeds or throws, so the busy indicator is always
                // cleared once this method finishes.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Maps the update status code to a dialog: 0 confirms the save and navigates back with the
        /// identity parameters, 4 says the record is missing, 100 shows the MESSAGE_ERROR_011 text
        /// from the message helper, and any other code shows a generic failure. Only status 0
        /// leaves the page.
        /// </summary>
        async void HandleResult(UpdatePersonalIDResultEntity result)
        {
            switch (result.StatusCode)
            {
                case 0:
                    await PageDialogService.DisplayAlertAsync(string.Empty, "Information successfully saved", "OK");

                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("SeafarerID", UserID);
                    parameters.Add("DisplayedName", DisplayName);
                    parameters.Add("UserName", Username);
                    parameters.Add("ProfilePicture", ProfileImage);
                    parameters.Add("CountryCode", CountryCode);
                    parameters.Add("ID", PersonalID_ID);

                    await NavigationService.GoBackAsync(parameters);

                    break;
                case 4:
                    await PageDialogService.DisplayAlertAsync(string.Empty, "It seems like the record you are trying to update is missing", "OK");

                    break;
                case 100:
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");

                    break;
                default:
                    await PageDialogService.DisplayAlertAsync(string.Empty, "Information not saved. Try again later.", "OK");

                    break;
            }
        }

        #endregion        




        #region -- Get personal ID --

        /// <summary>
        /// Loads the record identified by Username and PersonalID_ID. Both visibility flags are
        /// cleared first, so a status other than 0 or 4 leaves neither the detail view nor the
        /// no-record view shown.
        /// </summary>
        async Task GetPersonalID()
        {
            try
            {
                IsBusy = true;
                IsDetailVisible = false;
                IsNoRecordVisible = false;

                PersonalIDEntity result = await _userProfileManager.GetPersonalID(Username, PersonalID_ID);

                if(result.StatusCode == 0)
                {
                    IsDetailVisible = true;
                    // The type and country names come from the lookups, as the list shows them.
                    var countries = await _commonServiceManager.GetCountries(String.Empty);
                    // Of the returned type lookup, only its SeafarerIdTypes list is searched for
                    // the record's TypeID.
                    var personalIDTypes = await _commonServiceManager.GetPersonalIDTypes();
                    // The finder methods match CountryId and TypeID against the lookup lists,
                    // while the record's own ID and IDNumber are copied unchanged.
                    PersonalID = new PersonalIDModel { ID = result.ID, IDNumber = result.IDNumber, Country = _commonFinder.GetItemCountryItemWithIdIfNotNull(countries, result.CountryId),
                        IDTitle = _commonFinder.GetItemPersonalIDTypeWithIdIfNotNull(personalIDTypes.SeafarerIdTypes, result.TypeID) };
                }
                else if(result.StatusCode == 4)
                {
                    // Status 4 means no record exists, so the no-record view is shown and
                    // PersonalID keeps its previous value.
                    IsNoRecordVisible = true;
                }
            }
            finally
            {
                // Clears the busy flag even when a service call throws.
                IsBusy = false;
            }
        }

        #endregion



        #region -- Overrides --

        /// <summary>
        /// Each value is read only when its key is present, so a missing key leaves the property at
        /// its previous value, which is null or 0 on first arrival. The casts expect strings and an
        /// int under "ID"; any other type makes them throw. The load runs last because it needs
        /// Username and PersonalID_ID.
        /// </summary>
        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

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

            if (parameters.ContainsKey("ID"))
                PersonalID_ID = (int)parameters["ID"];

            await GetPersonalID();
        }

        #endregion
    }
}
