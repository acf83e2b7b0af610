/*
 * Collects and confirms a password for a new applicant whose other details arrive as navigation
 * parameters, then either forwards everything to the PIN page or saves the applicant directly. On
 * each arrival, OnNavigatingTo clears both password fields, and OnNavigatedTo copies every
 * parameter key that is present into the matching property. NextCommand is enabled only while both
 * password fields hold non-blank text. When run, it checks that the two passwords match and pass
 * the value helper's rule, then branches on whether the pin storage returns a user ID. With no
 * user ID, every field, including the password, travels to "UserPin"; otherwise SaveApplicant
 * calls the creation manager and, on status 0, writes settings and opens the created-info page.
 * BackCommand hands the same details, without the password and certificate id, back to the
 * previous page so it can refill its fields.
 */
using System;
using System.Threading.Tasks;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Entities.Applicant.ApplicantCreation;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers.ValueHelpers;
using MelviRix.Managers.Applicant.ApplicantCreation;
using MelviRix.Models.Applicant.ApplicantCreation;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.ApplicantViewModels.AccountCreationViewModels
{
    public class ApplicantPasswordCreationViewModel : BaseViewModel
    {
        IValueHelper _valueHelper;
        IPinStorage _pinStorage;
        IApplicantCreationManager _applicantCreationManager;
        ISettings _settings;

        public ApplicantPasswordCreationViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IValueHelper valueHelper, 
            IPinStorage pinStorage,
            IApplicantCreationManager applicantCreationManager,
            ISettings settings)
            : base(navigationService, pageDialogService)
        {
            _valueHelper = valueHelper;
            _pinStorage = pinStorage;
            _applicantCreationManager = applicantCreationManager;
            _settings = settings;
        }


        /// <summary>
        /// Set only from the "ApplicantHighestCertificateId" parameter. It is forwarded under that
        /// key to the PIN page and sent as CertificateDocumentId when saving.
        /// </summary>
        public int HighestCertificateId { get; set; }
        /// <summary>
        /// Read from the incoming parameters and passed on unchanged in both the forward and back
        /// navigation, so the flag survives the whole round trip.
        /// </summary>
        public bool IsApplicant { get; set; }
        string _Password1;
        public string Password1
        {
            get => _Password1;
            set
            {
                SetProperty(ref _Password1, value);
                // Re-evaluates CanExecuteNextCommand on every change, so the Next button enables
                // as soon as both fields hold text. Reading NextCommand here also creates the
                // command if it does not exist yet.
                NextCommand.RaiseCanExecuteChanged();
            }
        }

        string _Password2;
        public string Password2
        {
            get => _Password2;
            set
            {
                SetProperty(ref _Password2, value);
                NextCommand.RaiseCanExecuteChanged();
            }
        }

        string _FirstName = string.Empty;
        public string FirstName
        {
            get => _FirstName;
            set
            {
                SetProperty(ref _FirstName, value);
            }
        }

        string _LastName = string.Empty;
        public string LastName
        {
            get => _LastName;
            set
            {
                SetProperty(ref _LastName, value);
            }
        }

        string _MiddleName = string.Empty;
        public string MiddleName
        {
            get => _MiddleName;
            set
            {
                SetProperty(ref _MiddleName, value);
            }
        }

        CountryEntity _ApplicantNationality;
        public CountryEntity ApplicantNationality
        {
            get => _ApplicantNationality;
            set
            {
                SetProperty(ref _ApplicantNationality, value);
            }
        }

        DateTime? _BirthDate;
        public DateTime? BirthDate
        {
            get => _BirthDate;
            set
            {
                SetProperty(ref _BirthDate, value);
            }
        }

        int? _MobileNumberCountryId;
        public int? MobileNumberCountryId
        {
            get => _MobileNumberCountryId;
            set
            {
                SetProperty(ref _MobileNumberCountryId, value);
            }
        }

        string _MobileNumber = string.Empty;
        public string MobileNumber
        {
            get => _MobileNumber;
            set
            {
                SetProperty(ref _MobileNumber, value);
            }
        }

        string _UsernameEmail = string.Empty;
        public string UsernameEmail
        {
            get => _UsernameEmail;
            set
            {
                SetProperty(ref _UsernameEmail, value);
            }
        }

        string _Sex;
        public string Sex
        {
            get => _Sex;
            set
            {
                SetProperty(ref _Sex, value);
            }
        }

        int? _MaritalStatusId;
        public int? MaritalStatusId
        {
            get => _MaritalStatusId;
            set
            {
                SetProperty(ref _MaritalStatusId, value);
            }
        }

        DelegateCommand _NextCommand;
        /// <summary>
        /// Created lazily on first access and then reused, so every RaiseCanExecuteChanged call
        /// goes to the same instance the view is bound to.
        /// </summary>
        public DelegateCommand NextCommand =>
            _NextCommand ?? (_NextCommand = new DelegateCommand(ExecuteNextCommand, CanExecuteNextCommand));

        bool CanExecuteNextCommand()
        {
            // Whitespace-only input counts as empty: "   " with "abc" leaves the command disabled.
            // This also guarantees Password1 is non-null when ValidatePassword calls Equals on it.
            if (!string.IsNullOrWhiteSpace(Password1) && !string.IsNullOrWhiteSpace(Password2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// async void because DelegateCommand takes a plain Action. Exceptions thrown after an
        /// await are therefore not returned to the caller.
        /// </summary>
        async void ExecuteNextCommand()
        {
            if (ValidatePassword())
            {
                // A blank user ID in pin storage sends the flow on to PIN creation, carrying every
                // collected field. A non-blank one saves the applicant straight away.
                if (string.IsNullOrWhiteSpace(_pinStorage.RetrieveUserID()))
                {
                    //Continue to pin creation
                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("IsNewApplicant", true);
                    navigationParams.Add("ApplicantFirstName", FirstName);
                    navigationParams.Add("ApplicantLastName", LastName);
                    navigationParams.Add("ApplicantMiddleName", MiddleName);
                    // The key "ApplicanBirthDate" is spelled the same way in OnNavigatedTo and
                    // ExecuteBackCommand. Any page that reads or writes it must use this exact
                    // spelling.
                    navigationParams.Add("ApplicanBirthDate", BirthDate);
                    navigationParams.Add("ApplicantNationality", ApplicantNationality);
                    navigationParams.Add("ApplicantMobileNumber", MobileNumber);
                    navigationParams.Add("ApplicantMobileNumberCountryId", MobileNumberCountryId);
                    navigationParams.Add("ApplicantUsernameEmail", UsernameEmail);
                    navigationParams.Add("ApplicantPassword", Password1);
                    navigationParams.Add("ApplicantMaritalStatusId", MaritalStatusId);
                    navigationParams.Add("ApplicantHighestCertificateId", HighestCertificateId);
                    navigationParams.Add("ApplicantSex", Sex);
                    navigationParams.Add("IsApplicant", IsApplicant);
                    await NavigationService.NavigateAsync("UserPin", navigationParams);
                }
                else
                {
                    //Go to applicant saving manager
                    await SaveApplicant();
                }
            }
        }

        /// <summary>
        /// Builds the creation entity from the current properties, sends it to the creation manager
        /// and branches on the returned StatusCode. Status 0 leads to navigation, and every other
        /// status leads to an alert.
        /// </summary>
        async Task SaveApplicant()
        {
            //Save applicant
            var applicantCreationEntity = new ApplicantCreationEntity
            {
                FirstName = FirstName,
                LastName = LastName,
                MiddleName = MiddleName,
                CountryId = ApplicantNationality.CountryId,
                BirthDate = BirthDate,
                MobilePhone = MobileNumber,
                MobilePhoneCountryId = MobileNumberCountryId,
                Email = UsernameEmail,
                Password = Password1,
                Sex = Sex,
                MaritalStatusId = MaritalStatusId,
                CertificateDocumentId = HighestCertificateId
            };

            // IsBusy is set before the call and reset when the save returns a failure status.
            IsBusy = true;
            var response = await _applicantCreationManager.SaveApplicant(applicantCreationEntity);

            // Only status 0 counts as success. IsBusy is left true on this path because the page
            // is replaced by the navigation below.
            if (response.StatusCode == 0)
            {
                //Success

                var data = new ApplicantCreationModel
                {
                    ApplicantFirstName = FirstName,
                    ApplicantLastName = LastName,
                    ApplicantMiddleName = MiddleName,
                    ApplicantBirthDate = BirthDate.Value.ToString("MM/dd/yyyy"),
                    ApplicantNationality = ApplicantNationality,
                    ApplicantUsername = UsernameEmail,
                    ApplicantID = response.ApplicantID
                };

                var navigationParams = new NavigationParameters();
                navigationParams.Add("ApplicantCreationModel", data);

                // Stored as the string "true" rather than a bool, so readers of this setting must
                // compare it as text.
                _settings.SetValue("IsApplicant", "true");

                // Pin storage is queried again at this point. Only when it is blank are the new
                // ApplicantID, converted to text, and the response GUID stored as SeafarerID and
                // AccessToken.
                if (string.IsNullOrWhiteSpace(_pinStorage.RetrieveUserID()))
                {
                    _settings.SetValue("SeafarerID", response.ApplicantID.ToString());
                    _settings.SetValue("AccessToken", response.GUID);
                }

                // The leading slash makes this an absolute Prism navigation, which replaces the
                // navigation stack rather than pushing onto it.
                await NavigationService.NavigateAsync("/ApplicantCreatedInfo", navigationParams);
            }
            else
            {
                // Cleared before the alert so the page is usable again while the message is shown.
                IsBusy = false;
                // Status 100 shows MESSAGE_ERROR_011, status 2 shows MESSAGE_ERROR_010, and any
                // other non-zero status falls through to MESSAGE_ERROR_001.
                if (response.StatusCode == 100)
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK");
                }
                else if (response.StatusCode == 2)
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK");
                }
                else
                {
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_001"), "OK");
                }
            }
        }

        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand =>
            _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Returns to the previous page with the collected details so its fields can be
        /// repopulated. IsNewApplicant is always sent as true.
        /// </summary>
        void ExecuteBackCommand()
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("ApplicantFirstName", FirstName);
            navigationParams.Add("ApplicantLastName", LastName);
            navigationParams.Add("ApplicantMiddleName", MiddleName);
            navigationParams.Add("ApplicantNationality", ApplicantNationality);
            navigationParams.Add("ApplicanBirthDate", BirthDate);
            navigationParams.Add("ApplicantMobileNumber", MobileNumber);
            navigationParams.Add("ApplicantUsernameEmail", UsernameEmail);
            navigationParams.Add("ApplicantMobileNumberCountryId", MobileNumberCountryId);
            navigationParams.Add("ApplicantMaritalStatusId", MaritalStatusId);
            navigationParams.Add("ApplicantSex", Sex);
            navigationParams.Add("IsNewApplicant", true);
            navigationParams.Add("IsApplicant", IsApplicant);
            // The task is not awaited, so this method returns before the back navigation
            // completes.
            NavigationService.GoBackAsync(navigationParams);
        }
        /// <summary>
        /// The checks run in order: mismatch first, then strength, so a mismatched pair never
        /// reaches IsValidPassword. Alerts are started without awaiting, and the result is returned
        /// immediately. For example, "abc1" with "abc2" shows the mismatch alert and returns false.
        /// </summary>
        bool ValidatePassword()
        {
            // string.Equals is ordinal and case-sensitive, so "Pass1" and "pass1" count as not
            // matching.
            if (!Password1.Equals(Password2))
            {
                PageDialogService.DisplayAlertAsync(string.Empty, "Password does not match", "OK");
                return false;
            }
            else
            {
                var isValidPassword = _valueHelper.IsValidPassword(Password1);

                if (!isValidPassword)
                {
                    PageDialogService.DisplayAlertAsync(string.Empty, "Password does not meet minimum requirement", "OK");
                }

                return isValidPassword;
            }

        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Each property is assigned only when its key is present, so an absent key leaves the
        /// current value in place. The casts unbox the stored objects, so a key must carry exactly
        /// the expected type, for example a boxed int for the nullable int properties.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("ApplicantFirstName"))
            {
                FirstName = (string)parameters["ApplicantFirstName"];
            }

            if (parameters.ContainsKey("ApplicantLastName"))
            {
                LastName = (string)parameters["ApplicantLastName"];
            }

            if (parameters.ContainsKey("ApplicantMiddleName"))
            {
                MiddleName = (string)parameters["ApplicantMiddleName"];
            }

            if (parameters.ContainsKey("ApplicanBirthDate"))
            {
                // The stored DateTime is unboxed and then widened into the nullable BirthDate.
                BirthDate = (DateTime)parameters["ApplicanBirthDate"];
            }

            if (parameters.ContainsKey("ApplicantNationality"))
            {
                ApplicantNationality = (CountryEntity)parameters["ApplicantNationality"];
            }

            if (parameters.ContainsKey("ApplicantMobileNumber"))
            {
                MobileNumber = (string)parameters["ApplicantMobileNumber"];
            }

            if (parameters.ContainsKey("ApplicantMobileNumberCountryId"))
            {
                MobileNumberCountryId = (int)parameters["ApplicantMobileNumberCountryId"];
            }

            if (parameters.ContainsKey("ApplicantUsernameEmail"))
            {
                UsernameEmail = (string)parameters["ApplicantUsernameEmail"];
            }

            if (parameters.ContainsKey("ApplicantMaritalStatusId"))
            {
                MaritalStatusId = (int)parameters["ApplicantMaritalStatusId"];
            }

            if (parameters.ContainsKey("ApplicantSex"))
            {
                Sex = (string)parameters["ApplicantSex"];
            }

            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("ApplicantHighestCertificateId"))
            {
                HighestCertificateId = (int)parameters["ApplicantHighestCertificateId"];
            }
        }

        /// <summary>
        /// Prism calls this before OnNavigatedTo. Because both passwords are cleared on every
        /// arrival, returning to this page means re-entering them. Going through the setters also
        /// disables NextCommand until both fields are filled again.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            Password1 = string.Empty;
            Password2 = string.Empty;
        }

    }
}
