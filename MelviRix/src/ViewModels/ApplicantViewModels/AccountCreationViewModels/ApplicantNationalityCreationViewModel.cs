/*
 * Drives the applicant sign-up step that collects nationality and birth date, on top of names
 * handed over from the previous step. On a fresh navigation OnNavigatedTo clears the inputs,
 * stores the incoming names and loads the country list, which ChooseNationalityCommand passes to a
 * popup. Coming back from that popup sets NationalityItem and Nationality. The Nationality and
 * UserBirthDate setters toggle placeholder visibility and re-evaluate NextCommand, which stays
 * disabled until both hold text. NextCommand sends the collected data to the applicant creation
 * manager for validation and, on status 0, navigates onward with the values as parameters; any
 * other status shows an alert.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Common.ItemConstants;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantCreation;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers.Applicant.ApplicantCreation;
using MelviRix.Managers.CommonService;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;

namespace MelviRix.ViewModels.ApplicantViewModels.AccountCreationViewModels
{
    /// <summary>
    /// Holds page state for binding. The setters go through SetProperty so bound views refresh, and
    /// several setters chain into others, so the order of assignments in OnNavigatedTo matters.
    /// </summary>
    public class ApplicantNationalityCreationViewModel : BaseViewModel
    {
        #region --Member Variables--

        /// <summary>
        /// Not set by the constructor; ExecuteNextCommand resolves it from App.AppContainer each
        /// time it runs, so it stays null until the first Next.
        /// </summary>
        private IApplicantCreationManager _applicantCreationManager;
        private ICommonServiceManager _commonServiceManager;
        private INetworkConnectivity _networkConnectivity;

        /// <summary>
        /// Both placeholder flags start true, so the placeholders show before any value exists.
        /// </summary>
        private bool _IsEntryNationalityVisible = true;
        private bool _IsEntryBirthDateVisible = true;
        private string _Nationality = string.Empty;
        /// <summary>
        /// Null until the page is re-entered without a fresh navigation; the non-New branch of
        /// OnNavigatedTo then always assigns true or false.
        /// </summary>
        private bool? _IsFromNationalityPopUp;

        /// <summary>
        /// Defaults to 18 years before construction time, but a New navigation replaces it with
        /// StandardConstants.StandardDateTime.
        /// </summary>
        private DateTime _BirthDatePicker = DateTime.Now.AddYears(-18);
        private string _UserBirthDate = string.Empty;
        private string _FirstName = string.Empty;
        private string _LastName = string.Empty;
        private string _MiddleName = string.Empty;

        /// <summary>
        /// The country picked in the popup. ExecuteNextCommand reads its CountryId without a null
        /// check, which relies on Nationality gaining text only from this item, so Next cannot be
        /// enabled while it is null.
        /// </summary>
        private CountryEntity _NationalityItem;

        private DelegateCommand _ChooseNationalityCommand;
        private DelegateCommand _NextCommand;
        private DelegateCommand _BackCommand;

        #endregion

        #region Constructor

        public ApplicantNationalityCreationViewModel(INavigationService navigationService
            , IPageDialogService pageDialogService
            , IMessageHelper messageHelper
            , ICommonServiceManager commonServiceManager
            , INetworkConnectivity networkConnectivity) : base(navigationService, pageDialogService, messageHelper)
        {
            // Runs once per construction, so each new instance of the page records one event.
            Analytics.TrackEvent("Applicant Nationality Page has been accessed");

            _commonServiceManager = commonServiceManager;

            _networkConnectivity = networkConnectivity;
        }

        #endregion

        #region --Public Properties--

        /// <summary>
        /// A plain property with no change notification; it is only carried between pages through
        /// navigation parameters, both forward and back.
        /// </summary>
        public bool IsApplicant { get; set; }
        public bool? IsFromNationalityPopUp {
            get { return _IsFromNationalityPopUp; }
            set { SetProperty(ref _IsFromNationalityPopUp, value); }
        }

        public bool IsEntryNationalityVisible {
            get { return _IsEntryNationalityVisible; }
            set
            {
                SetProperty(ref _IsEntryNationalityVisible, value);
            }
        }

        public bool IsEntryBirthDateVisible {
            get { return _IsEntryBirthDateVisible; }
            set
            {
                SetProperty(ref _IsEntryBirthDateVisible, value);
            }
        }
        
        public CountryEntity NationalityItem {
            get { return _NationalityItem; }
            set { SetProperty(ref _NationalityItem, value); }
        }
        public string Nationality
        {
            get { return _Nationality; }
            set
            {

                SetProperty(ref _Nationality, value);
                // Any non-blank name hides the placeholder and may enable Next; clearing the name
                // shows the placeholder and disables Next again.
                IsEntryNationalityVisible = string.IsNullOrWhiteSpace(Nationality);
                NextCommand.RaiseCanExecuteChanged();

            }
        }
        public DateTime BirthDatePicker {            
            get
            {
                return _BirthDatePicker;
            }
            set
            {                
                SetProperty(ref _BirthDatePicker, value);
                // Every picker change rewrites UserBirthDate as day.month.year, for example 5
                // March 1990 becomes "05.03.1990". Setting the default date in OnNavigatedTo blanks
                // it again, so no date counts as chosen until the user picks one.
                UserBirthDate = _BirthDatePicker.ToString("dd.MM.yyyy");
            }
        }
        public string UserBirthDate
        {
            get { return _UserBirthDate; }
            set
            {

                SetProperty(ref _UserBirthDate, value);
                // The placeholder entry is shown only while no date text exists. After the user
                // picks a date it stays hidden.
                IsEntryBirthDateVisible = string.IsNullOrWhiteSpace(_UserBirthDate);
                NextCommand.RaiseCanExecuteChanged();
            }
        }
        public string CalendarIcon
        {
            get { return "\uF15C"; }
        }
        public string FirstName {
            get { return _FirstName; }
            set { SetProperty(ref _FirstName, value); }
        }

        public string LastName {
            get { return _LastName; }
            set { SetProperty(ref _LastName, value); }
        }

        public string MiddleName {
            get { return _MiddleName; }
            set { SetProperty(ref _MiddleName, value); }
        }

        /// <summary>
        /// Replaced on each New navigation. When offline it stays a freshly constructed, unfilled
        /// entity, and that is what the popup receives.
        /// </summary>
        public CountriesEntity Countries { get; set; }

        #endregion

        #region --Commands--

        // Choose Nationality Command -
        public DelegateCommand ChooseNationalityCommand => _ChooseNationalityCommand ?? (_ChooseNationalityCommand = new DelegateCommand(ExecuteChooseNationalityCommand));

        /// <summary>
        /// Hands the country list to the popup under the key it reads; the chosen country comes
        /// back through the non-New branch of OnNavigatedTo. The push is not awaited, so the
        /// command returns at once.
        /// </summary>
        void ExecuteChooseNationalityCommand()
        {
            var parameters = new NavigationParameters
            {
                { "CountriesListToNationalityPopUp", Countries }
            };
            NavigationService.PushPopupPageAsync("NationalityPopUp", parameters);
        }

        // Next Command -
        public DelegateCommand NextCommand => _NextCommand ?? (_NextCommand = new DelegateCommand(ExecuteNextCommand, CanExecuteNextCommand));

        /// <summary>
        /// Enabled only when Nationality and UserBirthDate both hold non-blank text. For example, a
        /// chosen nationality with the date still blank from the reset gives false.
        /// </summary>
        bool CanExecuteNextCommand()
        {

            var errored1 = string.IsNullOrWhiteSpace(Nationality);
            var errored2 = string.IsNullOrWhiteSpace(UserBirthDate);
            if (errored1 || errored2)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Method which validates the information.
        /// It calls the service manager to check if the basic information
        /// is valid.
        /// If not show Alert message and return;
        /// After that navigate to Next page and pass informtion to next page
        /// </summary>
        async void ExecuteNextCommand()
        {
            // Busy stays set for the whole round trip and is cleared only at the end, after
            // navigation or the alert finishes. The entity takes BirthDate from the
            // BirthDatePicker DateTime, not from the formatted UserBirthDate text.
            IsBusy = true;

            // Create manager -
            _applicantCreationManager = App.AppContainer.Resolve<IApplicantCreationManager>();


            //Create entity -
            var applicantBasicInformatoinEntity = new ApplicantCreationEntity
            {
                FirstName = FirstName,
                LastName = LastName,
                MiddleName = MiddleName,
                CountryId = NationalityItem.CountryId,
                BirthDate = BirthDatePicker,

            };

            // Call to service manager -
            var response = await _applicantCreationManager.ValidateApplicantBasicInformation(applicantBasicInformatoinEntity);





            // If success -
            if (response.StatusCode == 0)
            {
                // Add Parameter for next page continuation -
                var parameters = new NavigationParameters
                {
                    { "IsNewApplicant", true },
                    { "IsApplicant", IsApplicant }
                };

                // Optional names are forwarded only when non-blank, so the next page finds the key
                // missing rather than an empty value.
                if (!string.IsNullOrWhiteSpace(FirstName))
                    parameters.Add("ApplicantFirstName", FirstName);

                if (!string.IsNullOrWhiteSpace(LastName))
                    parameters.Add("ApplicantLastName", LastName);

                if (!string.IsNullOrWhiteSpace(MiddleName))
                    parameters.Add("ApplicantMiddleName", MiddleName);

                if (NationalityItem != null)
                    parameters.Add("ApplicantNationality", NationalityItem);

                // The key spelling stands as written and must match what the next page reads. The
                // value is the DateTime, not the dd.MM.yyyy text.
                if (!string.IsNullOrWhiteSpace(UserBirthDate))
                    parameters.Add("ApplicanBirthDate", BirthDatePicker);

                // navigate to next page -
                await NavigationService.NavigateAsync("ApplicantSexMaritalStatusCreation", parameters);
            }
            else
            {
                // Every non-zero status leaves the user on this page. The three named codes each
                // get their own message, and any other code falls to the generic MESSAGE_ERROR_001
                // alert.
                switch (response.StatusCode)
                {
                    case (int)ApplicantCreationStatusCodeEnum.ErrorApplicantWithSamePasswordExist:
                        {
                            // Show error message -
                            await PageDialogService.DisplayAlertAsync(string.Empty, "You may have created an account before.\nMultiple SOLTAZO account is strictly prohibited.\nPlease log in to your account.", "OK");

                            break;
                        }
                    case (int)ApplicantCreationStatusCodeEnum.ErrorApplicantPasswordInvalidFormat:
                        {
                            // Show error message -
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");

                            break;
                        }
                    case (int)ApplicantCreationStatusCodeEnum.ErrorNationalityEmpty:
                    {
                            // Show error message -
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                        


                        break;
                    }
                    default:
                        {
                            // Show error message -
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_001"), "OK");

                            break;
                        }
                }
            }

            // Reached after both branches; on success it runs only once NavigateAsync has
            // completed.
            IsBusy = false;

        }

        // Back Command -
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Sends the IsApplicant flag back so the previous page keeps its mode; GoBackAsync is not
        /// awaited.
        /// </summary>
        void ExecuteBackCommand()
        {
            
            var navParams = new NavigationParameters
            {
                { "IsApplicant", IsApplicant }
            };

            NavigationService.GoBackAsync(navParams);
        }

        #endregion

        #region --Overrides--

        /// <summary>
        /// Only delegates to the base class.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Runs both on first arrival (New) and on a return from another page, and only the New
        /// branch loads countries. As an async void override, its caller does not wait for the
        /// country request to finish.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (NavigationMode == Prism.Navigation.NavigationMode.New)
            {
                Nationality = string.Empty;

                // Setting the picker rewrites UserBirthDate through its setter. The blanking on
                // the next line must come after it, or the default date would count as chosen and
                // enable Next.
                BirthDatePicker = StandardConstants.StandardDateTime;
                UserBirthDate = string.Empty;

                // Names are copied only when their key is present. FirstName and LastName keep
                // their earlier values if the key is missing, while MiddleName is cleared.
                if (parameters.ContainsKey("IsApplicant"))
                    IsApplicant = (bool)parameters["IsApplicant"];

                if (parameters.ContainsKey("ApplicantFirstName"))
                    FirstName = (string)parameters["ApplicantFirstName"];

                if (parameters.ContainsKey("ApplicantLastName"))
                    LastName = (string)parameters["ApplicantLastName"];

                if (parameters.ContainsKey("ApplicantMiddleName"))
                    MiddleName = (string)parameters["ApplicantMiddleName"];
                else
                    MiddleName = string.Empty;

                // Countries is replaced with an empty entity before the connection check, so the
                // popup gets a non-null object even when offline.
                IsBusy = true;
                Countries = new CountriesEntity();

                // When offline, busy is cleared before the alert and the method returns without
                // requesting countries.
                if(!_networkConnectivity.CheckConnection())
                {                    
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                    return;
                }
                else
                {
                    //request all list of countries
                    Countries = await _commonServiceManager.GetListCountries(string.Empty);

                    // Every status outcome clears IsBusy; only Success ends without an alert.
                    if (Countries.StatusCode == (int)StatusCodeEnum.Success)
                    {
                        IsBusy = false;
                    }
                    else if (Countries.StatusCode == (int)StatusCodeEnum.Error)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                    }
                    else if (Countries.StatusCode == (int)StatusCodeEnum.ClientError)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                    }
                    else
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, "Please try again later", "OK");
                    }
                }
              
              
            }
            else
            {
                // A missing key counts as false, so any return other than from the popup, such as
                // going back from the next step, takes the reset path below. HasValue therefore
                // always holds in this branch.
                if (parameters.ContainsKey("IsFromNationalityPopUp"))
                    IsFromNationalityPopUp = (bool)parameters["IsFromNationalityPopUp"];
                else
                    IsFromNationalityPopUp = false;

                if (IsFromNationalityPopUp.HasValue)
                {
                    if (IsFromNationalityPopUp.Value)
                    {
                        // NationalityItem changes only if the popup supplied CountryItem.
                        // Nationality then copies its CountryName, which hides the placeholder and
                        // re-checks Next.
                        if (parameters.ContainsKey("CountryItem"))
                            NationalityItem = (CountryEntity)parameters["CountryItem"];

                        if (NationalityItem != null)
                            Nationality = NationalityItem.CountryName;
                    }
                    else
                    {
                        // Uses the same reset order as the New branch, picker first and then the
                        // blank text, which leaves Next disabled until the user chooses again.
                        Nationality = string.Empty;

                        BirthDatePicker = StandardConstants.StandardDateTime;
                        UserBirthDate = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Only delegates to the base class.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }

        #endregion
    }
}
