/*
 * Backs a page that confirms a user's registered mobile number before a one-time password is sent.
 * OnNavigatingTo reads the user's details from the navigation parameters, loads the country list
 * (going back if it comes back empty) and shows a masked copy of the number. Submit checks the raw
 * number kept from navigation, asks the forgot-PIN manager to send the code, and on success opens
 * the one-time password page with the number, ID and flags. The applicant and recover-account
 * flags set on arrival decide which parameters go forward and what BackToPreviousPage sends back.
 */
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Utilities;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.UserForgotPin;
using MelviRix.Models.CommonModels;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Reactive.Linq;

namespace MelviRix.ViewModels.OTPViewModels
{
	public class RegisteredMobileViewModel : BaseViewModel, INavigationAware
	{

		#region Constructors

		INavigationService _navigationService;
		IPageDialogService _pageDialogService;
		IUserForgotPinManager _userForgotPinManager;
	    IValidateService _validateService;
		IMessageHelper _messageHelper;
		IStringHelper _stringHelper;
		ICommonServiceManager _commonServiceManager;
		IPinStorage _pinStorage;
		IPageDialogService _dialogService;
		RegexHelper regexHelper;


		/// <summary>
		/// Both IPageDialogService parameters are kept: _pageDialogService shows the info and
		/// submit alerts, and _dialogService only the country-load failure alert.
		/// </summary>
		public RegisteredMobileViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
			IUserForgotPinManager userForgotPinManager,IValidateService validateService, IMessageHelper messageHelper,
			ICommonServiceManager commonServiceManager, IStringHelper stringHelper,IPinStorage pinStorage, IPageDialogService dialogService) 
		{
			_navigationService = navigationService;
			_pageDialogService = pageDialogService;
			_userForgotPinManager = userForgotPinManager;
	        _validateService = validateService;
			_messageHelper = messageHelper;
			_commonServiceManager = commonServiceManager;
			_stringHelper = stringHelper;
			_pinStorage = pinStorage;
			_dialogService = dialogService;
			regexHelper = new RegexHelper();

			// Message lookups happen once here, so WelcomeText can fall back to newWelcomeText
			// later in OnNavigatingTo.
			InitializeMessages();

			Analytics.TrackEvent("Registered Mobile Page has been accessed");

		}
		#endregion

		void InitializeMessages()
		{
			LANGUAGE_LABEL_001 = _messageHelper.GetMessage("LANGUAGE_LABEL_001");
			newWelcomeText = _messageHelper.GetMessage("ACTIVATION_INFO_LABEL_001");
		}

		#region Bindable Properties

		private string _lblDisclaimer;
		private DateTime? _BirthDate;
		public string lblDisclaimer
		{
			get => _lblDisclaimer;
			set => SetProperty(ref _lblDisclaimer, value);
		}
		/// <summary>
		/// Holds the unmasked number from the navigation parameters; Submit validates and sends
		/// this value, while MobileNumber only holds the masked display text.
		/// </summary>
		string navigationMobileNumber = string.Empty;
		string LANGUAGE_LABEL_001 = string.Empty;
		string seafarerID = string.Empty;
		public string FirstName { get; set; }
		public string LastName { get; set; }
		string UserName { get; set; }
		public bool IsApplicant { get; set; }
		public bool IsApplicantRegistered { get; set; }
		string countryCode = string.Empty;

		/// <summary>
		/// Stays null unless a RecoverAccount parameter arrives, and null is treated as a separate
		/// case from false in the back, submit and disclaimer logic.
		/// </summary>
		private bool? _IsFromRecoverAccount;
		public bool? IsFromRecoverAccount
		{
			get => _IsFromRecoverAccount;
			set => SetProperty(ref _IsFromRecoverAccount, value); 
		}

		private bool? _HasLinkedAccount;
		public bool? HasLinkedAccount
		{
			get => _HasLinkedAccount;
			set => SetProperty(ref _HasLinkedAccount, value);
		}

		public DateTime? BirthDate

		{
			get => _BirthDate;
			set => SetProperty(ref _BirthDate, value);
		}

		bool _SubmitIsEnabled = true;
		public bool SubmitIsEnabled
		{
			get => _SubmitIsEnabled;
			set => SetProperty(ref _SubmitIsEnabled, value);
		}

		private bool _IsBusy;
		public bool IsBusy
		{
			get => _IsBusy;
			set => SetProperty(ref _IsBusy, value);
		}

		private string _iconInformation = "\uF24B";
		public string IconInformation
		{
			get => _iconInformation;
			set => SetProperty(ref _iconInformation, value);
		}

		private string _WelcomeText;
		string newWelcomeText = string.Empty;
		public string WelcomeText
		{
			get => _WelcomeText;
			set => SetProperty(ref _WelcomeText, value);
		}

		private string _MobileNumber;
		public string MobileNumber
		{
			get => _MobileNumber;
			// Setting the number re-evaluates CanSubmit, so the submit button turns on once
			// OnNavigatingTo assigns the masked number.
			set
			{
				SetProperty(ref _MobileNumber, value);
				SubmitCommand.RaiseCanExecuteChanged();
			}
		}

		private string _EmailAddress;
		public string EmailAddress
		{
			get => _EmailAddress;
			set => SetProperty(ref _EmailAddress, value);
		}

		List<DialCodesModel> _DialCodes;
		public List<DialCodesModel> DialCodes
		{
			get => _DialCodes;
			set => SetProperty(ref _DialCodes, value);
		}


		DialCodesModel _selecteDialCode;
		public DialCodesModel SelectedDialCode
		{
			get => _selecteDialCode;
			set => SetProperty(ref _selecteDialCode, value);
		}

		string _dialCode;
		public string Dialcode
		{
			get => _dialCode;
			set => SetProperty(ref _dialCode, value);

		}


		public string Icon => "\uF110";
		private int _selectedDialCodeIndex;
		public int SelectedDialCodeIndex
		{
			get => _selectedDialCodeIndex;
			// A negative index skips the lookup; otherwise DialCodes must already hold that index,
			// and a code of "63" would give a Dialcode of "+63".
			set
			{
				SetProperty(ref _selectedDialCodeIndex, value);
				if (_selectedDialCodeIndex >= 0)
				{
					Dialcode = "+" + DialCodes[_selectedDialCodeIndex].DialCode;
				}
			}
		}

		SmartObservableCollection<CountryEntity> _Countries;
		public SmartObservableCollection<CountryEntity> Countries
		{
			get => _Countries;
			set => SetProperty(ref _Countries, value);
		}

		string _mobileNumberValue;

		public string MobileNumberValue
		{
			get => _mobileNumberValue;
			set
			{
				SetProperty(ref _mobileNumberValue, value);
				SubmitCommand.RaiseCanExecuteChanged();
			}
		}

		#endregion

		#region Command Properties

		DelegateCommand _SubmitCommand;
		public DelegateCommand SubmitCommand
        {
			// The command is created on first use and is enabled only while CanSubmit finds a
			// non-empty MobileNumber.
			get => _SubmitCommand ?? (_SubmitCommand = new DelegateCommand(Submit, CanSubmit));
        }

		DelegateCommand _backCommand;
		public DelegateCommand BackCommand
		{
			get => _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));
		}
		DelegateCommand _showInformationCommand;
		public DelegateCommand ShowInformationCommand
		{
			get => _showInformationCommand ?? (_showInformationCommand = new DelegateCommand(ShowInformation));
		}

		/// <summary>
		/// Uses the same OK-button text key that Submit and OnNavigatingTo use for their alerts.
		/// </summary>
		async void ShowInformation()
		{
			string title = _messageHelper.GetMessage("MESSAGE_INFO_003");
			string message = _messageHelper.GetMessage("MESSAGE_INFO_004");
			string cancel = _messageHelper.GetMessage("MESSAGE_INFO_001");
			await _pageDialogService.DisplayAlertAsync(title, message, cancel);
		}


		/// <summary>
		/// back method
		/// </summary>
		void BackToPreviousPage()
		{
			var parameters = new NavigationParameters();

			// Only a true flag sends RecoverAccount and IsApplicant back; a null flag sends
			// ApplicantIsRegistered instead; a false flag makes no navigation call at all.
			if (IsFromRecoverAccount != null)
			{
				if (IsFromRecoverAccount.Value)
				{
					parameters.Add("RecoverAccount", IsFromRecoverAccount);
					parameters.Add("IsApplicant", IsApplicant);
					// The returned task is discarded, so this method finishes before the back
					// navigation does.
					_ = _navigationService.GoBackAsync(parameters);
				}
			}
			else
			{
				parameters.Add("ApplicantIsRegistered", IsApplicant);
				_ = _navigationService.GoBackAsync(parameters);
			}
		}




		/// <summary>
		/// Checks only the displayed, masked number, not the number Submit actually sends.
		/// </summary>
		bool CanSubmit() { 
			if (!string.IsNullOrEmpty(MobileNumber))
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Ordinal string equality against the number stored from navigation, with no trimming or
		/// formatting of either side.
		/// </summary>
		bool IsMobileMatch(string trimmedMobileNumber)
		{
			if (!navigationMobileNumber.Equals(trimmedMobileNumber))
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// valdation to check if mobile number is mathed before we go to next page
		/// </summary>
		async void Submit()
        {
			string OK = _messageHelper.GetMessage("MESSAGE_INFO_001");
			string MESSAGE_INFO_002 = _messageHelper.GetMessage("MESSAGE_INFO_002");
			string ERROR = _messageHelper.GetMessage("MOBILE_INPUT_ERROR_002");

			// Validation runs on the raw stored number, not on anything typed on the page; a
			// failure shows the same input error as a mismatch.
			if (_validateService.ValidateMobileNumberOrUserID(navigationMobileNumber))
			{
				// TrimStart removes every leading '+' character, and the trimmed form is the one
				// compared, sent with the OTP request and passed to the next page.
				string trimMobileNumber = navigationMobileNumber.TrimStart('+');

				if (IsMobileMatch(trimMobileNumber))
				{
					try
                    {
						IsBusy = true;
						// Submit stays disabled from here on, and only the two mismatch statuses
						// turn it back on, so a second tap cannot start another request while this
						// one is pending.
						SubmitIsEnabled = false;

						// The role string tells SendOTP whether the ID belongs to an applicant or
						// a seafarer.
						var r = IsApplicant ? "Applicant" : "Seafarer";
						var result = await _userForgotPinManager.SendOTP(seafarerID, trimMobileNumber, r);
						if (result.StatusCode == ReturnStatus.SUCCESS)
                        {
							var parameter = new NavigationParameters
							{
								{ "MobileNumber", trimMobileNumber},
								{ "SeafarerID", seafarerID}
							};
	
							// Birthdate and the applicant and recover flags are added only when
							// set, so the next page can test for the keys themselves.
							if (BirthDate != null)
							{
								parameter.Add("UserBirthdate", BirthDate);
							}

							if  (IsApplicant)
                            {
								parameter.Add("ApplicantIsRegistered", IsApplicant);
                            }

							if (IsFromRecoverAccount != null)
                            {
								if (IsFromRecoverAccount.Value)
                                {
									parameter.Add("RecoverAccount", IsFromRecoverAccount);
								}
							}
							// The leading slash makes Prism navigate by absolute URI, replacing
							// the navigation stack with the one-time password page.
							await _navigationService.NavigateAsync("/OneTimePassword", parameter);
						}
						else if (result.StatusCode == ReturnStatus.MOBILENOTMATCH) 
                        {
							SubmitIsEnabled = true;

							await _pageDialogService.DisplayAlertAsync(string.Empty, ERROR, OK);
                        }
						else if (result.StatusCode == ReturnStatus.USERNAMEMATCHMOBILENOTMATCH)
                        {
							SubmitIsEnabled = true;

							await _pageDialogService.DisplayAlertAsync(string.Empty, ERROR, OK);
						}
						else if (result.StatusCode == ReturnStatus.NETWORKEXCEPTION)
                        {
							
							// Busy is cleared before the alert so the indicator is gone while the
							// network error shows, and the page then goes back.
							IsBusy = false;
							await _pageDialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), OK);

							BackToPreviousPage();
                        }

					}
					finally
                    {
						// Runs even if SendOTP or navigation throws, so the busy indicator is
						// always cleared when this block ends.
						if (IsBusy)
						{
							IsBusy = false;
						}
					}
					
				}
				else
				{
					
					await _pageDialogService.DisplayAlertAsync(string.Empty, ERROR, OK);
				}

				// Clears the local copy of the trimmed number after all branches that used it.
				trimMobileNumber = null;
			}
			else
			{
				await _pageDialogService.DisplayAlertAsync(string.Empty, ERROR, OK);
				
			}

		}

        #endregion

        #region Cancel Command

        DelegateCommand _CancelCommand;
        public DelegateCommand CancelCommand =>
            _CancelCommand ?? (_CancelCommand = new DelegateCommand(Cancel));

        /// <summary>
        /// Navigate to the remembered user page or to the login user type options page
        /// </summary>
        async void Cancel()
        {

            // FirstLoad false is passed only on the login options route; the remembered-user route
            // gets no parameters.
            var firstLoad = new NavigationParameters
            {
                { "FirstLoad", false }
            };

            // A stored user ID means the device already has a remembered user, so the flow returns
            // there instead of the login options.
            if (!string.IsNullOrEmpty(_pinStorage.RetrieveUserID()))
            {
                await _navigationService.NavigateAsync("/RememberedUser");
            }
            else
            {
                // Turns off the splash animation for the next load of the login options page.
                App.LoadSplashAnimation = false;
                await _navigationService.NavigateAsync("/LoginUserTypeOptions", firstLoad);
            }
        }
        #endregion
        public override void OnNavigatedFrom(NavigationParameters parameters)
		{
		}
		public override void OnNavigatedTo(NavigationParameters parameters)
		{
		}
		/// <summary>
		/// Runs before the page appears; every value is read only if its key is present, and each
		/// cast throws if the parameter has another type.
		/// </summary>
		public override async void OnNavigatingTo(NavigationParameters parameters)
		{
			string OK = _messageHelper.GetMessage("MESSAGE_INFO_001");
			string MESSAGE_INFO_002 = _messageHelper.GetMessage("MESSAGE_INFO_002");
			// Applicant flags are reset on every arrival, but IsFromRecoverAccount is not, so an
			// earlier value survives when no RecoverAccount key is sent.
			IsApplicant = false;
            IsApplicantRegistered = false;

            if (parameters.ContainsKey("MobileNumber"))
			{
				navigationMobileNumber = (string)parameters["MobileNumber"];
			}

			if (parameters.ContainsKey("UserName"))
			{
				UserName = (string)parameters["UserName"];
			}
			

			if (parameters.ContainsKey("EmailAddress"))
			{
				EmailAddress = (string)parameters["EmailAddress"];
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

			if (parameters.ContainsKey("CountryCode"))
			{
				countryCode = (string)parameters["CountryCode"];
			}


			if (parameters.ContainsKey("UserBirthdate"))
			{
				BirthDate = (DateTime)parameters["UserBirthdate"];
			}

			if (parameters.ContainsKey("RecoverAccount"))
			{
				IsFromRecoverAccount = (bool)parameters["RecoverAccount"];
			}

			// On the recover path the role comes from IsApplicant; otherwise it comes from
			// ApplicantIsRegistered, the same keys BackToPreviousPage and Submit send.
			if (IsFromRecoverAccount != null)
			{
				if (IsFromRecoverAccount.Value)
				{
					if (parameters.ContainsKey("IsApplicant"))
					{
						IsApplicant = (bool)parameters["IsApplicant"];
					}
				}
			}
			else if (parameters.ContainsKey("ApplicantIsRegistered"))
			{
				IsApplicant = (bool)parameters["ApplicantIsRegistered"];
			}

			if (IsApplicant == true)
			{
				WelcomeText = "Welcome Applicant!";
			}
			else
			{
				WelcomeText = newWelcomeText;
			}

			// The disclaimer is set when the flag is true or null; with false it keeps its earlier
			// value.
			if (IsFromRecoverAccount != null)
			{
				if (IsFromRecoverAccount.Value)
				{
					lblDisclaimer = _messageHelper.GetMessage("DISCLAIMER_003") ?? "";
				}
			}
			else 
			{
				lblDisclaimer = _messageHelper.GetMessage("DISCLAIMER_003") ?? "";
			}

			Int32? regionID = null;


			IsBusy = true;
			// The region is always null here, so the lookup is filtered only by user name.
			var countries = await _commonServiceManager.GetCountries(UserName, regionID);
			// A null result is treated as an empty list, so both cases take the single timeout
			// path below.
			if (countries == null)
			{
				countries = new List<CountryEntity>();
			}

			// An empty country list is taken as a network timeout: it is logged, an alert shows,
			// and the page goes back before the number is displayed.
			if (countries.Count() == 0)
			{
				Analytics.TrackEvent("Registered Mobile CountryList: Network Timeout.");
				await _dialogService.DisplayAlertAsync(string.Empty, _messageHelper.GetMessage("MESSAGE_ERROR_011"), OK);
				BackToPreviousPage();

				return;
			}


			// The raw number is masked by the regex helper and then prefixed with three asterisks;
			// this display value is what CanSubmit checks.
			MobileNumber = navigationMobileNumber;
			MobileNumber = regexHelper.PhoneNumberMask(MobileNumber);
			MobileNumber = String.Format("***{0}", MobileNumber);
			IsBusy = false;
		}

	}
}
