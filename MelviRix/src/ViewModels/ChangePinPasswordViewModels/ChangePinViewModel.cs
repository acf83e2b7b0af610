/*
 * Backs a PIN-change screen. OnNavigatingTo copies the user's identity fields from navigation
 * parameters into bindable properties. The two entries, Pin and RePin, have setters that make the
 * submit command re-check whether it can run. On submit, the code checks connectivity, requires
 * both entries to match, and rejects weak PINs before saving the new PIN through PinStorage. After
 * a save it either goes back (applicants) or opens the main menu, passing on the same identity
 * fields it received. IsApplicant, set during navigation, chooses both the validation message and
 * where the user is sent.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Common.Utilities;
using MelviRix.Helpers;
using MelviRix.Helpers.ValueHelpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserAuthentication;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.ChangePinPasswordViewModels
{
	#region Change Pin
	public class ChangePinViewModel : BaseViewModel, INavigationAware
	{
		/// <summary>
		/// _valueHelper supplies the consecutive and repeated digit checks,
		/// _userauthenticationManager supplies the birthdate lookup, and _networkConnectivity gates
		/// the submit command; all come from the constructor.
		/// </summary>
		private IValueHelper _valueHelper;
		private IUserAuthenticationManager _userauthenticationManager;
		private INetworkConnectivity _networkConnectivity;
		private RegexHelper regexHelper;

		public ChangePinViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
								   IMessageHelper messageHelperService, INotificationManager notificationManager,
								   IUserAuthenticationManager userauthenticationManager, IConversationManager conversationManager,
			                       IAnnouncementManager announcementManager,
								   IPinStorage pinStorage, ISettings settings,
								  INetworkConnectivity networkConnectivity, INotificationRegistrationService notificationRegistrationService,
								  IPageTimeoutService pageTimeoutService, IValueHelper valueHelper, IPicture picture) : base(navigationService,pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager,pinStorage,settings, notificationRegistrationService, pageTimeoutService, picture)
		{
			_valueHelper = valueHelper;
			_userauthenticationManager = userauthenticationManager;
			_networkConnectivity = networkConnectivity;
			regexHelper = new RegexHelper();


			// An analytics event is recorded each time an instance is built, which is once per
			// visit to the page.
			Analytics.TrackEvent("Change Pin page has been accessed");
		}
		string userEmail = string.Empty;
		string userMobileNumber = string.Empty;

		public string TemplateTitle => "CHANGE PIN";
		public string TemplateBackButton => "\uF111";
		public string Page { get; set; }
		private string _DisplayID;
		public String DisplayID
		{
			get { return _DisplayID; }

			set
			{
				SetProperty(ref _DisplayID, value, "DisplayID");
			}
		}

		private string _UserID;
		public String UserID
		{
			get { return _UserID; }

			set
			{
				SetProperty(ref _UserID, value, "UserID");
			}
		}
		private string _userNameLocal;
		public String userNameLocal
		{
			get { return _userNameLocal; }

			set
			{
				SetProperty(ref _userNameLocal, value, "userNameLocal");
			}
		}


		private string _DisplayName;
		public String DisplayName
		{
			get { return _DisplayName; }

			set
			{
				SetProperty(ref _DisplayName, value, "DisplayName");
			}
		}
		private string _FirstName;
		public String FirstName
		{
			get { return _FirstName; }

			set
			{
				SetProperty(ref _FirstName, value, "FirstName");
			}
		}
		private string _LastName;
		public String LastName
		{
			get { return _LastName; }

			set
			{
				SetProperty(ref _LastName, value, "LastName");
			}
		}
        private string _ProfileImage;
        public String ProfileImage
        {
            get { return _ProfileImage; }

            set
            {
                SetProperty(ref _ProfileImage, value, "ProfileImage");
            }
        }
		private string _CountryCode;
		public String CountryCode
		{
			get { return _CountryCode; }

			set
			{
				SetProperty(ref _CountryCode, value, "CountryCode");
			}
		}

		/// <summary>
		/// Upper bound on the PIN length, applied in the Pin and RePin setters; the setters
		/// truncate with a literal 6 rather than this field.
		/// </summary>
		int StandardLengthPin = 6;
		private string _Pin;
		public String Pin
		{
			get
			{

				return _Pin;

			}
			// Truncation runs only on the else path, which covers a previously null or empty value
			// or an unchanged one, and it runs after SetProperty, so bindings are notified of the
			// untruncated text. Example: on an empty field, "1234567" is announced and then stored
			// as "123456". On a field already holding "123456", a new "1234567" takes the first
			// branch and is kept at seven characters.
			set
			{
				if (_Pin != value && !string.IsNullOrEmpty(_Pin))
				{
					SetProperty(ref _Pin, value, "Pin");
				}
				else
				{
					SetProperty(ref _Pin, value, "Pin");
					if (_Pin.Length > StandardLengthPin)
					{
						_Pin = _Pin.Substring(0, 6);
					}
				}

				// Makes the submit button re-evaluate CanExecutePinChangeCommand after every edit,
				// including the clears done after a failed submit.
				PinSubmitCommand.RaiseCanExecuteChanged();
			}
		}
		private int? _CountryId;
		public int? CountryId

		{
			get { return _CountryId; }
			set { SetProperty(ref _CountryId, value, "CountryId"); }

		}

		private string _RePin;
		public String RePin
		{
			get
			{
				return _RePin;
			}
			// Same rules as the Pin setter, including truncation only when the previous value was
			// empty or unchanged.
			set
			{
				if (_RePin != value && !string.IsNullOrEmpty(_RePin))
				{
					SetProperty(ref _RePin, value, "RePin");
				}
				else
				{
					SetProperty(ref _RePin, value, "RePin");
					if (_RePin.Length > StandardLengthPin)
					{
						_RePin = _RePin.Substring(0, 6);
					}
				}

				PinSubmitCommand.RaiseCanExecuteChanged();
			}
		}
		/// <summary>
		/// Starts true; MaskCommand_Pin1 flips it together with IconText1, so the flag and the
		/// glyph always change as a pair.
		/// </summary>
		private bool _IsPassPin1 = true;
		public bool IsPassPin1
		{
			get { return _IsPassPin1; }

			set
			{
				SetProperty(ref _IsPassPin1, value, "IsPassPin1");

				MaskCommand_Pin1Command.RaiseCanExecuteChanged();
			}
		}

		private bool _IsPassPin2 = true;
		public bool IsPassPin2
		{
			get { return _IsPassPin2; }

			set
			{
				SetProperty(ref _IsPassPin2, value, "IsPassPin2");

				MaskCommand_Pin2Command.RaiseCanExecuteChanged();
			}
		}

		private DelegateCommand _MaskCommand_Pin1Command;
		public DelegateCommand MaskCommand_Pin1Command =>
			_MaskCommand_Pin1Command ?? (_MaskCommand_Pin1Command = new DelegateCommand(MaskCommand_Pin1));
		/// <summary>
		/// Toggles the first entry: the icon is set before the flag, so both are updated by the
		/// time the flag's change notification fires.
		/// </summary>
		void MaskCommand_Pin1()
		{
			if (IsPassPin1)
			{
				IconText1 = "\uF1D5";
				IsPassPin1 = false;
			}
			else
			{
				IconText1 = "\uF1D4";
				IsPassPin1 = true;

			}
		}

		private DelegateCommand _MaskCommand_Pin2Command;
		public DelegateCommand MaskCommand_Pin2Command =>
			_MaskCommand_Pin2Command ?? (_MaskCommand_Pin2Command = new DelegateCommand(MaskCommand_Pin2));
		/// <summary>
		/// Same toggle as MaskCommand_Pin1, applied to the second entry's flag and IconText2.
		/// </summary>
		void MaskCommand_Pin2()
		{
			if (IsPassPin2)
			{
				IconText2 = "\uF1D5";
				IsPassPin2 = false;
			}
			else
			{
				IconText2 = "\uF1D4";
				IsPassPin2 = true;

			}
		}

		private string _iconText1 = "\uF1D4";
		public string IconText1
		{
			get { return _iconText1; }
			set { SetProperty(ref _iconText1, value, "IconText1"); }
		}

		private string _iconText2 = "\uF1D4";
		public string IconText2
		{
			get { return _iconText2; }
			set
			{
				SetProperty(ref _iconText2, value, "IconText2");
				MaskCommand_Pin2Command.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Backed by _IsBusy, which is declared further down next to the submit command.
		/// </summary>
		public bool IsBusy
		{
			get
			{
				return this._IsBusy;
			}
			set
			{
				SetProperty(ref this._IsBusy, value, "IsBusy");
			}
		}

		private bool _IsApplicant;
		public bool IsApplicant
		{
			get
			{
				return this._IsApplicant;
			}
			set
			{
				SetProperty(ref this._IsApplicant, value, "IsApplicant");
			}
		}

		/// <summary>
		/// Read from navigation parameters only when IsApplicant is true, and passed back out only
		/// in that case.
		/// </summary>
		public int ApplicantTabIndex { get; set; }

		private bool _IsBusy;
		private DelegateCommand _PinSubmitCommand;
		/// <summary>
		/// Created lazily on first access, so the Pin and RePin setters create it the first time
		/// they run.
		/// </summary>
		public DelegateCommand PinSubmitCommand =>
			_PinSubmitCommand ?? (_PinSubmitCommand = new DelegateCommand(ExecutePinChangeCommand, CanExecutePinChangeCommand));

		/// <summary>
		/// Runs as async void, so the view cannot await it. Without a connection it shows an alert
		/// and goes back without saving. If the two entries differ, it shows an alert and clears
		/// both. If ValidatePin rejects the PIN, both entries are cleared; clearing them disables
		/// the button through CanExecute. Exceptions from validation or saving are caught here,
		/// IsBusy is cleared in finally, and no alert is shown.
		/// </summary>
		private async void ExecutePinChangeCommand()
		{
			string okText = MessageHelperService.GetMessage("MESSAGE_INFO_001");
			string messageSaving = MessageHelperService.GetMessage("MESSAGE_INFO_002");

			IsBusy = true;
			if (!_networkConnectivity.CheckConnection())
			{
				IsBusy = false;
				await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okText);
				await NavigationService.GoBackAsync();
			}
			else
			{
				// Matching is an ordinal string comparison done only at submit time, because
				// CanExecutePinChangeCommand does not compare the two entries.
				if (this.Pin == this.RePin)
				{
					try
					{
						if (await this.ValidatePin() == false)
						{
							Pin = string.Empty;
							RePin = string.Empty;
						}
						else
						{
							// The PIN is saved under the user id held in PinStorage, not under the
							// UserID received through navigation.
							string userId = this.PinStorage.RetrieveUserID();
							FirstName = this.PinStorage.RetrieveFirstName();
							LastName = this.PinStorage.RetrieveLastName();
							this.PinStorage.SavePin(userId, Pin);
							await this.PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_INFO_007"), okText);
							// Navigation starts only after the success alert has been dismissed,
							// because the alert is awaited first.
							this.ExecutePinPasswordSelection();
						}


					}
					catch (Exception ex)
					{
						ex.ToString();
					}
					finally
					{
						IsBusy = false;
					}

				}
				else
				{
					await this.PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_017"), okText);
					Analytics.TrackEvent("Pin and RePin does not match");
					Pin = string.Empty;
					RePin = string.Empty;
				}
				// Clears the busy flag on the mismatch path too, since that path has no finally
				// block.
				IsBusy = false;
			}

		}

		/// <summary>
		/// Enables submit only when both entries are non-empty and both pass
		/// RegexHelper.isPinNumber. Length, equality and strength are checked later, in
		/// ExecutePinChangeCommand.
		/// </summary>
		private bool CanExecutePinChangeCommand()
		{
			if (string.IsNullOrEmpty(Pin) ||
				!regexHelper.isPinNumber(Pin) ||
				string.IsNullOrEmpty(RePin) ||
				!regexHelper.isPinNumber(RePin))
			{
				return false;
			}
			return true;
		}

		private DelegateCommand _backCommand;
		public DelegateCommand BackCommand =>
			_backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));

		/// <summary>
		/// Sends back the same keys that OnNavigatingTo reads, so the previous page gets its
		/// identity fields back. PageNavigation is added only when it holds non-whitespace text,
		/// and the applicant keys only for applicants. GoBackAsync is not awaited.
		/// </summary>
		void BackToPreviousPage()
		{
			NavigationParameters parameters = new NavigationParameters();
			parameters.Add("SeafarerID", UserID);
			parameters.Add("UserName", userNameLocal);
			parameters.Add("DisplayedName", DisplayName);
			parameters.Add("FirstName", FirstName);
			parameters.Add("LastName", LastName);
			parameters.Add("ProfilePicture", ProfileImage);
			parameters.Add("CountryCode", CountryCode);
			parameters.Add("DisplayID", DisplayID);

			if (!string.IsNullOrWhiteSpace(Page))
			{
				parameters.Add("PageNavigation", Page);
			}



			if (IsApplicant)
			{
				parameters.Add("IsApplicant", IsApplicant);
				parameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
			}


			this.NavigationService.GoBackAsync(parameters);
		}


		/// <summary>
		/// Builds the same parameters as BackToPreviousPage. Applicants are sent back. Everyone
		/// else is sent to the absolute "/MainMenu" route, which in Prism replaces the navigation
		/// stack instead of pushing onto it.
		/// </summary>
		void ExecutePinPasswordSelection()
		{
			NavigationParameters parameters = new NavigationParameters();
			parameters.Add("SeafarerID", UserID);
			parameters.Add("UserName", userNameLocal);
			parameters.Add("DisplayedName", DisplayName);
			parameters.Add("FirstName", FirstName);
			parameters.Add("LastName", LastName);
			parameters.Add("ProfilePicture", ProfileImage);
			parameters.Add("CountryCode", CountryCode);
			parameters.Add("DisplayID", DisplayID);

			if (!string.IsNullOrWhiteSpace(Page))
			{
				parameters.Add("PageNavigation", Page);
			}



			if (IsApplicant)
			{
				parameters.Add("IsApplicant", IsApplicant);
				parameters.Add("ApplicantMainMenuTabIndex", ApplicantTabIndex);
				this.NavigationService.GoBackAsync(parameters);
			}
			else
			{
				this.NavigationService.NavigateAsync("/MainMenu", parameters);
			}

		}

		/// <summary>
		/// Runs the checks in order and stops at the first failure, showing the shared message and
		/// returning false. The checks are: consecutive digits, one repeated digit, the literal
		/// "654321", equal to UserID, and finally the birthdate in either format. The birthdate
		/// check needs a call to RetrieveUserLogin, which is made only if every earlier check
		/// passes.
		/// </summary>
		async Task<bool> ValidatePin()
		{
			string messageError = string.Empty;

			// Applicants get a message without the last bullet; the checks run afterwards are the
			// same for both kinds of user.
			if (IsApplicant)
			{
				messageError = "Your entered PIN doesn't meet the minimum standard.\n\n• should not be a consecutive 6-digit (ie. 123456)" +
				"\n• should not be repetitive (ie. 111111)" +
				"\n• should not be the same as your birthdate (e.g. ddmmyy or mmddyy format)";
			}
			else
			{
				messageError = "Your entered PIN doesn't meet the minimum standard.\n\n• should not be a consecutive 6-digit (ie. 123456)" +
				"\n• should not be repetitive (ie. 111111)" +
				"\n• should not be the same as your birthdate (e.g. ddmmyy or mmddyy format)" +
				"\n• should not be the same as your ecrew number";
			}
			if (_valueHelper.IsNumberConsecutive(Pin))
			{
				await this.PageDialogService.DisplayAlertAsync(string.Empty, messageError, "OK");
				return false;
			}
			else if (_valueHelper.IsNumberConsecutiveSame(Pin))
			{
				await this.PageDialogService.DisplayAlertAsync(string.Empty, messageError, "OK");
				return false;
			}
			else if (Pin == "654321")
			{
				await this.PageDialogService.DisplayAlertAsync(string.Empty, messageError, "OK");
				return false;
			}
			else if (UserID.Equals(this.Pin))
			{
				await this.PageDialogService.DisplayAlertAsync(string.Empty, messageError, "OK");
				return false;
			}
			else
			{
				// Looks up the stored login for userNameLocal to get the birthdate; the check is
				// skipped when no birthdate is set.
				var userInformation = await _userauthenticationManager.RetrieveUserLogin(this.userNameLocal);
				var birthdate = userInformation.Birthdate;
				if (birthdate != null)
				{
					// Example: a birthdate of 5 March 1990 gives "050390" in ddMMyy and "030590"
					// in MMddyy, and a PIN equal to either one is rejected.
					String BirthdateToDDMMYY = DateTime.Parse(birthdate.ToString()).ToString("ddMMyy");
					String BirthdateToMMDDYY = DateTime.Parse(birthdate.ToString()).ToString("MMddyy");
					if ((Pin as Object).ToString() == BirthdateToDDMMYY)
					{
						await this.PageDialogService.DisplayAlertAsync(string.Empty, messageError, "OK");
						return false;
					}
					if ((Pin as Object).ToString() == BirthdateToMMDDYY)
					{
						await this.PageDialogService.DisplayAlertAsync(string.Empty, messageError, "OK");
						return false;
					}
				}
			}
			return true;
		}

		public override void OnNavigatedFrom(NavigationParameters parameters)
		{
			base.OnNavigatedFrom(parameters);
		}

		public override void OnNavigatedTo(NavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
		}

		/// <summary>
		/// Sets IsApplicant to false first, so a value left from an earlier visit does not carry
		/// over when the key is absent. Each field is copied only when its key is present, and each
		/// cast throws if the stored value has another type.
		/// </summary>
		public override void OnNavigatingTo(NavigationParameters parameters)
		{
			base.OnNavigatingTo(parameters);

			this.IsApplicant = false;

			if (parameters.ContainsKey("UserName"))
			{
				this.userNameLocal = (string)parameters["UserName"];
			}

			if (parameters.ContainsKey("SeafarerID"))
			{
				this.UserID = (string)parameters["SeafarerID"];
			}
			if (parameters.ContainsKey("FirstName"))
			{
				this.FirstName = (string)parameters["FirstName"];
			}
			if (parameters.ContainsKey("LastName"))
			{
				this.LastName = (string)parameters["LastName"];
			}

			if (parameters.ContainsKey("DisplayedName"))
			{
				this.DisplayName = (string)parameters["DisplayedName"];
			}
			if (parameters.ContainsKey("CountryCode"))
			{
				this.CountryCode = (string)parameters["CountryCode"];
			}
			if (parameters.ContainsKey("EmailAddress"))
			{
				userEmail = (string)parameters["EmailAddress"];
			}
			if (parameters.ContainsKey("MobileNumber"))
			{
				userMobileNumber = (string)parameters["MobileNumber"];
			}
			if (parameters.ContainsKey("UserCountryId"))
			{
				this.CountryId = (int)parameters["UserCountryId"];
			}
            if (parameters.ContainsKey("ProfilePicture"))
            {
                this.ProfileImage = (string)parameters["ProfilePicture"];
            }

			// IsApplicant has to be set before the check below, because ApplicantMainMenuTabIndex
			// is read only for applicants.
			if (parameters.ContainsKey("IsApplicant"))
			{
				IsApplicant = (bool)parameters["IsApplicant"];
			}

			if (parameters.ContainsKey("PageNavigation"))
			{
				this.Page = (string)parameters["PageNavigation"];
			}

			if (IsApplicant)
			{
				if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
				{
					this.ApplicantTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
				}
			}

			if (parameters.ContainsKey("DisplayID"))
			{
				DisplayID = (string)parameters["DisplayID"];
			}
		}
	}
	#endregion
}
