/*
 * Shows the list of personal ID records for one seafarer profile, as a Prism view model. On
 * forward navigation, OnNavigatedTo copies the profile fields from the navigation parameters and
 * then calls GetPersonalIDs. That method fetches the ID records, the country list and the ID type
 * list, and either builds display rows through ArrangePersonalIDs or reacts to the returned status
 * code with an alert, a logout, an empty state or a return to the previous page. The back command
 * and the detail command both pass the profile fields on, so each page in the chain keeps the same
 * seafarer context.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviRix.Common.CommonServices.Finder.CommonGenericFinder;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.PersonalIDTypes;
using MelviRix.Entities.Models.PersonalID;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.SeafarerProfile.PersonalID;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;

namespace MelviRix.ViewModels.ProfileViewModels.PersonalIDViewModels
{
    public class Personal_IDListViewModel : BaseViewModel, INavigationAware
    {
        readonly IUserProfileManager _userProfileManager;
        readonly ICommonServiceManager _commonServiceManager;
        readonly ICommonFinder _commonFinder;

        public Personal_IDListViewModel(INavigationService navigationService,
                                   IPageDialogService pageDialogService,
                                   IMessageHelper messageHelperService,
                                   INotificationManager notificationManager,
                                   IUserProfileManager userProfileManager,
                                   ICommonServiceManager commonServiceManager,
                                   ICommonFinder commonFinder,
                                   IConversationManager conversationManager,
                                   IAnnouncementManager announcementManager,
                                   INotificationRegistrationService notificationRegistrationService,
                                   IPinStorage pinStorage,
                                   ISettings settings,
                                   IPageTimeoutService pageTimeoutService,
                                   IPicture picture)
                                   : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            // This event fires once per construction of the view model, not on each navigation to
            // the page.
            Analytics.TrackEvent("Personal ID List Page has been accessed");

            _userProfileManager = userProfileManager;
            _commonServiceManager = commonServiceManager;
            _commonFinder = commonFinder;
        }

        #region -- Public Properties --

        /// <summary>
        /// DisplayID is only received in OnNavigatedTo and handed back in ExecuteBackCommand;
        /// nothing else on this page reads it.
        /// </summary>
        string _DisplayID;
        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }

        PersonalIDResultEntity _PersonalIDResult;
        public PersonalIDResultEntity PersonalIDResult
        {
            get => _PersonalIDResult;
            set => SetProperty(ref _PersonalIDResult, value);
        }

        /// <summary>
        /// ArrangePersonalIDs replaces this whole collection rather than adding items to it, so
        /// bindings see one property change per load.
        /// </summary>
        SmartObservableCollection<PersonalIDModel> _PersonalIDs;
        public SmartObservableCollection<PersonalIDModel> PersonalIDs
        {
            get => _PersonalIDs;
            set => SetProperty(ref _PersonalIDs, value);
        }

        string _Username;
        public string Username
        {
            get => _Username;
            set => SetProperty(ref _Username, value);
        }

        string _UserID;
        public string UserID
        {
            get => _UserID;
            set => SetProperty(ref _UserID, value);
        }

        string _DisplayName;
        public string DisplayName
        {
            get => _DisplayName;
            set => SetProperty(ref _DisplayName, value);
        }

        string _ProfileImage;
        public string ProfileImage
        {
            get => _ProfileImage;
            set => SetProperty(ref _ProfileImage, value);
        }

        /// <summary>
        /// These are plain auto-properties with no change notification, because no binding needs
        /// them; they are only carried from the incoming parameters to the back navigation.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }

        string _CountryCode;
        public string CountryCode
        {
            get => _CountryCode;
            set => SetProperty(ref _CountryCode, value);
        }

        /// <summary>
        /// NoRecordVisible and IsListVisible are both reset to false at the start of each load, and
        /// at most one of them is set true again: the list on success, the empty state on status 4.
        /// </summary>
        bool _NoRecordVisible;
        public bool NoRecordVisible
        {
            get => _NoRecordVisible;
            set => SetProperty(ref _NoRecordVisible, value);
        }

        bool _IsListVisible;
        public bool IsListVisible
        {
            get => _IsListVisible;
            set => SetProperty(ref _IsListVisible, value);
        }
        #endregion

        #region -- Public Properties --
        /// <summary>
        /// Both values are constants, so they need no backing field or change notification.
        /// </summary>
        public string TemplateTitle { get { return "PERSONAL ID"; } }
        public string TemplateBackButton { get { return "\uF111"; } }
        #endregion

        #region -- Commands --
        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// ExecuteBackCommand returns the full profile key set, including DisplayID, FirstName and
        /// LastName, which the detail navigation does not send. It is async void, so the error
        /// branches in GetPersonalIDs that call it do not wait for the navigation to finish.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var keys = new NavigationParameters {
                {"SeafarerID", this.UserID},
                {"DisplayedName", this.DisplayName},
                {"UserName", this.Username},
                {"ProfilePicture", this.ProfileImage},
                {"CountryCode", this.CountryCode},
                {"DisplayID", this.DisplayID},

                {"LastName", this.LastName },
                {"FirstName", this.FirstName },
            };

            await NavigationService.GoBackAsync(keys);
        }

        DelegateCommand<PersonalIDModel> _NavigateToPersonalIDDetailedViewCommand;
        public DelegateCommand<PersonalIDModel> NavigateToPersonalIDDetailedViewCommand =>
            _NavigateToPersonalIDDetailedViewCommand ?? (_NavigateToPersonalIDDetailedViewCommand = new DelegateCommand<PersonalIDModel>(ExecuteNavigateToPersonalIDDetailedViewCommand));

        /// <summary>
        /// The command parameter is the tapped PersonalIDModel, and its ID is read directly.
        /// </summary>
        async void ExecuteNavigateToPersonalIDDetailedViewCommand(PersonalIDModel personalID)
        {
            // The detail page reads the same profile keys and "ID", the tapped record's id as an int.
            var keys = new NavigationParameters {
                {"SeafarerID", this.UserID},
                {"DisplayedName", this.DisplayName},
                {"UserName", this.Username},
                {"ProfilePicture", this.ProfileImage},
                {"CountryCode", this.CountryCode},
                {"ID", personalID.ID},
            };

            await NavigationService.NavigateAsync("Personal_IDDetailedView", keys);
        }
        #endregion

        #region -- Private helpers --
        /// <summary>
        /// The rows keep the order of result.PersonalIDs. Each raw record's CountryId and TypeID
        /// are resolved through the finder against the fetched lists, and the resolved values are
        /// stored with the number and id. Rows are built in a temporary list and assigned once at
        /// the end.
        /// </summary>
        void ArrangePersonalIDs(PersonalIDResultEntity result, List<CountryEntity> countries, PersonalIDTypesEntity personalIDTypes)
        {
            var tempPersonalIDs = new List<PersonalIDModel> { };
            foreach (var item in result.PersonalIDs)
            {
                var country = _commonFinder.GetItemCountryItemWithIdIfNotNull(countries, item.CountryId);
                var idType = _commonFinder.GetItemPersonalIDTypeWithIdIfNotNull(personalIDTypes.SeafarerIdTypes, item.TypeID);
                tempPersonalIDs.Add(new PersonalIDModel { IDTitle = idType, IDNumber = item.IDNumber, Country = country, ID = item.ID });
            }
            PersonalIDs = new SmartObservableCollection<PersonalIDModel>(tempPersonalIDs);
        }

        /// <summary>
        /// The three service calls run one after another. There is no catch block, so an exception
        /// skips the status handling, the finally block still clears IsBusy, and the exception
        /// surfaces through OnNavigatedTo.
        /// </summary>
        async Task GetPersonalIDs()
        {
            try
            {
                IsBusy = true;
                IsListVisible = false;
                NoRecordVisible = false;

                var result = await _userProfileManager.GetPersonalIDs();
                var countries = await _commonServiceManager.GetCountries(String.Empty);
                var personalIDTypes = await _commonServiceManager.GetPersonalIDTypes();
                // Success needs status 0 from both the ID records and the ID types; the countries
                // call is not checked. If the records return 0 but the types return a nonzero
                // status, the result code 0 matches none of the branches below, so the generic
                // alert is shown and the page goes back.
                if (result.StatusCode == 0 && personalIDTypes.StatusCode == 0)
                {
                    this.IsListVisible = true;
                    this.ArrangePersonalIDs(result, countries, personalIDTypes);
                }
                else if (result.StatusCode == 401)
                {
                    // IsBusy is cleared before the dialog so the busy state is off while the alert
                    // is shown. Then logout runs, and only after that is the view model marked as
                    // not authorized.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), "OK");
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else if (result.StatusCode == 100)
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                    this.ExecuteBackCommand();
                }
                else if (result.StatusCode == 4)
                {
                    // Status 4 is treated as "no records": the empty state is shown, the list
                    // stays hidden, and the page does not navigate away.
                    this.NoRecordVisible = true;
                }
                else if (result.StatusCode == 2)
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                    this.ExecuteBackCommand();
                }
                else
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, "Sorry, something went wrong", "OK");
                    this.ExecuteBackCommand();
                }
                result = null;
                countries = null;
            }
            finally
            {
                // Running this in finally means every path, including an exception, leaves IsBusy
                // false.
                IsBusy = false;
            }
        }
        #endregion

        #region -- Overrides --

        /// <summary>
        /// The method is async void because it overrides a navigation callback, so callers cannot
        /// await the load it starts.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var navigationMode = this.NavigationMode;
            // Returning here on back navigation, for example from the detail page, keeps the list
            // and profile fields already loaded instead of refetching them.
            if (navigationMode.Equals(NavigationMode.Back))
            {
                return;
            }
         
            // HelpVisibility is a member of the base view model and is switched off each time the
            // page is entered forward.
            HelpVisibility = false;
            // Each key is optional, and a missing key leaves the property's previous value. A
            // value that is present but not a string throws InvalidCastException at the cast.
            if (parameters.ContainsKey("SeafarerID"))
                this.UserID = (string)parameters["SeafarerID"];
            if (parameters.ContainsKey("DisplayedName"))
                this.DisplayName = (string)parameters["DisplayedName"];
            if (parameters.ContainsKey("ProfilePicture"))
                this.ProfileImage = (string)parameters["ProfilePicture"];
            if (parameters.ContainsKey("CountryCode"))
                this.CountryCode = (string)parameters["CountryCode"];
            if (parameters.ContainsKey("UserName"))
                this.Username = (string)parameters["UserName"];

            if (parameters.ContainsKey("DisplayID"))
                this.DisplayID = (string)parameters["DisplayID"];
            if (parameters.ContainsKey("FirstName"))
                this.FirstName = (string)parameters["FirstName"];
            if (parameters.ContainsKey("LastName"))
                this.LastName = (string)parameters["LastName"];

            // Loading starts only after every incoming field has been copied, so the error
            // branches that navigate back already have the full profile to return.
            await this.GetPersonalIDs();
        }
        #endregion
    }
}
