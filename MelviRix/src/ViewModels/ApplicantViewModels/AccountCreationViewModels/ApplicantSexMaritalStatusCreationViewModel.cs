/*
 * Collects an applicant's sex and marital status during account creation and passes them, along
 * with the names, nationality and birth date it received, to the "ApplicantHighestCertificate"
 * page. When navigation begins, OnNavigatingTo checks connectivity, fills a fixed two-item sex
 * list and fetches marital statuses from the common service, selecting the first item of each.
 * OnNavigatedTo copies incoming values into properties, and ExecuteNextCommand turns those
 * properties back into navigation parameters. If there is no connection or the service returns a
 * non-zero status, the page shows an alert and resets navigation to "/LoginUserTypeOptions".
 */
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Entities;
using MelviRix.Entities.CommonEntities;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers.CommonService;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Network;


namespace MelviRix.ViewModels.ApplicantViewModels.AccountCreationViewModels
{
    public class ApplicantSexMaritalStatusCreationViewModel : BaseViewModel
    {
        #region -- Private helpers --
        /// <summary>
        /// Supplies the marital status list fetched in OnNavigatingTo.
        /// </summary>
        private ICommonServiceManager _commonServiceManager;
        /// <summary>
        /// Checked before any service call, so no fetch is tried while offline.
        /// </summary>
        private INetworkConnectivity _networkConnectivity;
        #endregion

        #region -- Constructors --
        public ApplicantSexMaritalStatusCreationViewModel(INavigationService navigationService,
                                                          IPageDialogService pageDialogService,
                                                          IMessageHelper messageHelperService,
                                                          ICommonServiceManager commonServiceManager,
                                                          INetworkConnectivity networkConnectivity)
                                                         : base(navigationService, pageDialogService, messageHelperService)
        {
            _commonServiceManager = commonServiceManager;
            _networkConnectivity = networkConnectivity;
            // One analytics event is sent each time an instance is constructed.
            Analytics.TrackEvent("Applicant Sex Marital Status Creation Page has been accessed");

        }
        #endregion

        #region -- Public Properties --
        /// <summary>
        /// Read from the incoming parameters and passed on unchanged by both Next and Back.
        /// </summary>
        public bool IsApplicant { get; set; }
        
        string _FirstName;
        public string FirstName
        {
            get { return _FirstName; }
            set { SetProperty(ref _FirstName, value);}
        }

        string _LastName;
        public string LastName
        {
            get { return _LastName; }
            set { SetProperty(ref _LastName, value); }
        }

        string _MiddleName;
        public string MiddleName
        {
            get { return _MiddleName; }
            set { SetProperty(ref _MiddleName, value); }
        }

        /// <summary>
        /// Holds the display name, for example "Male", kept in step by SelectedSex; the code sent
        /// forward comes from SelectedSex.Sex instead.
        /// </summary>
        string _Sex;
        public string Sex
        {
            get { return _Sex; }
            set { SetProperty(ref _Sex, value); }
        }

        SmartObservableCollection<SexEntity> _Sexes;
        public SmartObservableCollection<SexEntity> Sexes
        {
            get { return _Sexes; }
            set { SetProperty(ref _Sexes, value); }
        }

        SexEntity _SelectedSex;
        public SexEntity SelectedSex
        {
            get { return _SelectedSex; }
            set 
            {
                // A null value is ignored, so clearing a picker keeps the previous choice and Sex
                // stays in step with it.
                if(value != null)
                {
                    SetProperty(ref _SelectedSex, value);
                    // Selecting { Sex = "M", SexName = "Male" } sets Sex to "Male".
                    Sex = _SelectedSex.SexName;
                }
            }
        }

        string _MaritalStatus;
        public string MaritalStatus
        {
            get { return _MaritalStatus; }
            set { SetProperty(ref _MaritalStatus, value); }
        }

        SmartObservableCollection<MaritalStatusEntity> _MaritalStatuses;
        public SmartObservableCollection<MaritalStatusEntity> MaritalStatuses
        {
            get { return _MaritalStatuses; }
            set { SetProperty(ref _MaritalStatuses, value); }
        }

        MaritalStatusEntity _SelectedMaritalStatus;
        public MaritalStatusEntity SelectedMaritalStatus
        {
            get { return _SelectedMaritalStatus; }
            set
            {
                // As with SelectedSex, null is ignored so MaritalStatus always matches the last
                // non-null selection.
                if (value != null)
                {
                    SetProperty(ref _SelectedMaritalStatus, value);
                    MaritalStatus = _SelectedMaritalStatus.MaritalStatusName;
                }
            }
        }

        CountryEntity _ApplicantNationality;
        public CountryEntity ApplicantNationality
        {
            get { return _ApplicantNationality; }
            set { SetProperty(ref _ApplicantNationality, value); }
        }

        DateTime? _ApplicantBirthDate;
        public DateTime? ApplicantBirthDate
        {
            get { return _ApplicantBirthDate; }
            set { SetProperty(ref _ApplicantBirthDate, value); }
        }

        DelegateCommand _NextCommand;
        /// <summary>
        /// The command is created on first access and the same instance is reused after that.
        /// </summary>
        public DelegateCommand NextCommand => _NextCommand ?? (_NextCommand = new DelegateCommand(ExecuteNextCommand));

        async void ExecuteNextCommand()
        {
            // Nationality and birth date are always added, even when null; "ApplicanBirthDate" is
            // spelled the same as the key read in OnNavigatedTo, so any rename must change both
            // places.
            var navigationParameters = new NavigationParameters
            {
                { "IsApplicant", IsApplicant },
                { "IsNewApplicant", true },
                { "ApplicantNationality", ApplicantNationality },
                { "ApplicanBirthDate", ApplicantBirthDate }
            };

            // Blank or whitespace-only names are left out rather than sent as empty strings.
            if(!string.IsNullOrWhiteSpace(FirstName))
                navigationParameters.Add("ApplicantFirstName", FirstName);

            if(!string.IsNullOrWhiteSpace(LastName))
                navigationParameters.Add("ApplicantLastName", LastName);

            if(!string.IsNullOrWhiteSpace(MiddleName))
                navigationParameters.Add("ApplicantMiddleName", MiddleName);

            // The receiving page gets the marital status id, not its name.
            if (SelectedMaritalStatus != null)
                navigationParameters.Add("ApplicantMaritalStatusId", SelectedMaritalStatus.MaritalStatusId);

            // Sends the short code ("M" or "F"), not the display name held in Sex.
            if (SelectedSex != null)
                navigationParameters.Add("ApplicantSex", SelectedSex.Sex);

            await NavigationService.NavigateAsync("ApplicantHighestCertificate", navigationParameters);
        }

        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        async void ExecuteBackCommand()
        {
            var navigationParameters = new NavigationParameters
            {
                { "IsApplicant", IsApplicant }
            };
            // Only IsApplicant is returned to the previous page; the values entered here are not
            // passed back.
            await NavigationService.GoBackAsync(navigationParameters);
        }

        #endregion

        #region -- Overrides --
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("IsApplicant"))
                IsApplicant = (bool)parameters["IsApplicant"];

            if (parameters.ContainsKey("ApplicantFirstName"))
                FirstName = (string)parameters["ApplicantFirstName"];

            if (parameters.ContainsKey("ApplicantLastName"))
                LastName = (string)parameters["ApplicantLastName"];

            // With no middle name in the parameters, an earlier value is replaced by an empty
            // string, which ExecuteNextCommand then omits.
            if (parameters.ContainsKey("ApplicantMiddleName"))
                MiddleName = (string)parameters["ApplicantMiddleName"];
            else
                MiddleName = string.Empty;

            if (parameters.ContainsKey("ApplicantNationality"))
                ApplicantNationality = (CountryEntity)parameters["ApplicantNationality"];

            // A missing key leaves the earlier birth date in place, unlike the middle name.
            if (parameters.ContainsKey("ApplicanBirthDate"))
                ApplicantBirthDate = (DateTime?)parameters["ApplicanBirthDate"];
        }

        /// <summary>
        /// async void, so navigation does not wait for the fetch; the lists and IsBusy are filled
        /// in after the awaits finish.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Used below only as the button text of the offline alert.
            string message = MessageHelperService.GetMessage("MESSAGE_INFO_001");

            IsBusy = true;

            // When offline, IsBusy is cleared before the alert so the busy state does not stay on
            // behind it.
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), message);
                // The leading "/" makes this an absolute Prism navigation, which replaces the
                // navigation stack instead of pushing onto it.
                await NavigationService.NavigateAsync("/LoginUserTypeOptions");
                return;
            }

            // New collections are built on every navigation, so items are not repeated when the
            // page is visited again.
            Sexes = new SmartObservableCollection<SexEntity>();
            MaritalStatuses = new SmartObservableCollection<MaritalStatusEntity>();

            Sexes.Add(new SexEntity { Sex = "M", SexName = "Male" });
            Sexes.Add(new SexEntity { Sex = "F", SexName = "Female" });

            // Defaults the choice to the first item, "Male", which also sets Sex through the
            // setter.
            SelectedSex = Sexes.FirstOrDefault();

            var response = await _commonServiceManager.GetMaritalStatuses();

            // Status 0 is the only branch that fills the list and leaves the user on this page.
            if(response.StatusCode == 0)
            {
                // Sorted by name before the first item is picked, so from "Single", "Married" and
                // "Divorced" the default becomes "Divorced".
                MaritalStatuses = new SmartObservableCollection<MaritalStatusEntity>(response.MaritalStatuses.OrderBy(x => x.MaritalStatusName).ToList()); 
                SelectedMaritalStatus = MaritalStatuses.FirstOrDefault();
                IsBusy = false;                         
            }
            else if (response.StatusCode == 100)
            {
                // Statuses 100 and 2 and any other non-zero value each clear IsBusy, show their
                // own message with an "OK" button and return to "/LoginUserTypeOptions".
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                await NavigationService.NavigateAsync("/LoginUserTypeOptions");
            }
            else if (response.StatusCode == 2)
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                await NavigationService.NavigateAsync("/LoginUserTypeOptions");
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, "Please try again later", "OK");
                await NavigationService.NavigateAsync("/LoginUserTypeOptions");
            }
        }
        #endregion
    }
}
