/*
 * Drives a form page that adds one onshore experience entry for an applicant. When the page is
 * navigated to, it copies the user's identity values out of the navigation parameters. It then
 * loads the category list, sorts it, puts a placeholder with a null id at the top and selects it.
 * The two date pickers are checked against each other before their values are copied into
 * ServiceFrom and ServiceTo, which are what the save command sends. Saving builds an entity
 * through the onshore experience manager and shows a dialog for the result; most outcomes then go
 * back, passing the same identity values back, while a 401 logs out instead.
 */
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Entities.CommonEntities.OnShoreExperienceCategory;
using MelviRix.Entities.Models.Logging.Applicant;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

namespace MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels
{
    public class AddApplicantOnShoreExperienceViewModel : BaseViewModel
    {
        #region -- Private helpers --
        /// <summary>
        /// OK holds the localized button text and Error the dialog title used by the offline alert;
        /// the constructor fills both from message keys and every dialog on this page uses them.
        /// </summary>
        private string OK = string.Empty;
        private string Error = string.Empty;
        private ICommonServiceManager _commonServiceManager;
        private INetworkConnectivity _networkConnectivity;
        private IApplicantOnShoreExperienceManager _applicantOnShoreExperienceManager;
        private string _DisplayID;

        private int _ApplicantMainMenuTabIndex;
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }

        private bool _IsCategoryError;
        private OnShoreCategoryEntity _SelectedCategory;
        private string _Category;
        private string _Position;
        private bool _IsPositionError;
        private string _Company;
        private bool _IsCompanyError;
        private string _CountryCode;
        private string _UserNameLocal;
        private bool _IsApplicant;

        /// <summary>
        /// Grey marks a valid category; the SelectedCategory setter switches this to red while the
        /// placeholder is chosen.
        /// </summary>
        private Color _CategoryColor = Color.FromHex("#8E8E8E");

        /// <summary>
        /// Each date has two fields. The Picker fields are bound to the pickers, and the plain ones
        /// hold the last accepted value, which save sends and a rejected pick falls back to. All
        /// four start at DateTime.Now, so the first range check passes.
        /// </summary>
        private DateTime? _ServiceFromPicker = DateTime.Now;

        private DateTime? _ServiceFrom = DateTime.Now;

        private DateTime? _ServiceToPicker = DateTime.Now;

        private DateTime? _ServiceTo = DateTime.Now;


        // Details
        private string _firstName;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;

        #endregion

        public AddApplicantOnShoreExperienceViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
             IMessageHelper messageHelperService,
            INotificationManager notificationManager,
           IConversationManager conversationManager,
              IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
                        ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
                                    IPageTimeoutService pageTimeoutService,
            ICommonServiceManager commonServiceManager,
            INetworkConnectivity networkConnectivity,
            IApplicantOnShoreExperienceManager applicantOnShoreExperienceManager,
        IPicture picture)
             : base(navigationService,
                    pageDialogService,
                    messageHelperService,
                    notificationManager,
                    conversationManager,
                    announcementManager,
                    pinStorage,
                    settings,
                    notificationRegistrationService,
                    pageTimeoutService, picture)
        {
            _commonServiceManager = commonServiceManager;
            _networkConnectivity = networkConnectivity;
            _applicantOnShoreExperienceManager = applicantOnShoreExperienceManager;

            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            Analytics.TrackEvent("Add Applicant OnShore Experience Information Edit Page has been accessed");
        }

        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        public Color CategoryColor
        {
            get { return _CategoryColor; }
            set { SetProperty(ref _CategoryColor, value); }
        }
        public bool IsCategoryError
        {
            get { return _IsCategoryError; }
            set { SetProperty(ref _IsCategoryError, value); }
        }

        private List<OnShoreCategoryEntity> _Categories;
        public List<OnShoreCategoryEntity> Categories
        {
            get { return _Categories; }
            set { SetProperty(ref _Categories, value); }
        }

        public OnShoreCategoryEntity SelectedCategory
        {
            get { return _SelectedCategory; }
            set
            {
                // A null value is ignored, so if a picker clears its selection the previous
                // category stays.
                if (value != null)
                {
                    SetProperty(ref _SelectedCategory, value);
                    // Same as OnShoreCategoryId == null, which is only true for the placeholder.
                    // It returns before Category is updated, so Category keeps the last real
                    // category name.
                    if (!(SelectedCategory.OnShoreCategoryId != null))
                    {
                        CategoryColor = Color.Red;
                        IsCategoryError = true;
                        return;
                    }
                    CategoryColor = Color.FromHex("#8E8E8E");
                    IsCategoryError = false;

                    Category = _SelectedCategory.OnShoreCategory;
                }
            }
        }

        public string Category
        {
            get { return _Category; }
            set { SetProperty(ref _Category, value); }
        }

        public DateTime? ServiceFromPicker
        {
            get { return _ServiceFromPicker; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _ServiceFromPicker, value);
                    // Only the date parts are compared. For example, if From is picked as 10 March
                    // while To is 5 March, the picker reverts to ServiceFrom, the alert is shown
                    // and ServiceFrom is unchanged. The alert is not awaited.
                    if (ServiceFromPicker.Value.Date > ServiceToPicker.Value.Date)
                    {
                        // Reverting through SetProperty raises PropertyChanged, so the bound
                        // picker redraws with the old date.
                        SetProperty(ref _ServiceFromPicker, ServiceFrom);
                        PageDialogService.DisplayAlertAsync(string.Empty, "'Service From' should be earlier than 'Service To'", "OK");
                        return;
                    }
                    ServiceFrom = _ServiceFromPicker;
                }
            }
        }

        public DateTime? ServiceFrom
        {
            get { return _ServiceFrom; }
            set { SetProperty(ref _ServiceFrom, value); }
        }

        public DateTime? ServiceToPicker
        {
            get { return _ServiceToPicker; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _ServiceToPicker, value);
                    // This mirrors the ServiceFromPicker check. A To date earlier than the From
                    // picker's date reverts to the last accepted ServiceTo.
                    if (ServiceToPicker.Value.Date < ServiceFromPicker.Value.Date)
                    {
                        SetProperty(ref _ServiceToPicker, ServiceTo);
                        PageDialogService.DisplayAlertAsync(string.Empty, "'Service From' should be earlier than 'Service To'", "OK");
                        return;
                    }
                    ServiceTo = _ServiceToPicker;
                }
            }
        }

        public DateTime? ServiceTo
        {
            get { return _ServiceTo; }
            set { SetProperty(ref _ServiceTo, value); }
        }

        public string Position
        {
            get { return _Position; }
            set { SetProperty(ref _Position, value); }
        }

        public bool IsPositionError
        {
            get { return _IsPositionError; }
            set { SetProperty(ref _IsPositionError, value); }
        }

        public string Company
        {
            get { return _Company; }
            set { SetProperty(ref _Company, value); }
        }

        public bool IsCompanyError
        {
            get { return _IsCompanyError; }
            set { SetProperty(ref _IsCompanyError, value); }
        }

        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }
        public string UserNameLocal
        {
            get { return _UserNameLocal; }
            set { SetProperty(ref _UserNameLocal, value); }
        }

        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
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

        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        public string TemplateTitle
        {
            get { return $"ADD ONSHORE EXPERIENCE"; }
        }

        #region -- GO BACK Command --
        private DelegateCommand _BackCommand;
        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        public DelegateCommand BackCommand =>
            _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));
        /// <summary>
        /// Asks for confirmation with two localized buttons, and leaves only when the first
        /// (accept) button is chosen, because DisplayAlertAsync then returns true.
        /// </summary>
        async void ExecuteBackCommand()
        {
            if (await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_002"),
                MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_002")))
            {
                NavigateGoBack();
            }
        }

        /// <summary>
        /// Sends back the same keys that OnNavigatingTo reads, so the previous page can restore the
        /// user context. Key names and value types must match on both sides.
        /// </summary>
        async void NavigateGoBack()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("SeafarerID", UserID);
            param.Add("UserName", UserNameLocal);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("IsApplicant", IsApplicant);
            param.Add("DisplayID", DisplayID);
            param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            await NavigationService.GoBackAsync(param);
        }
        #endregion

        #region -- SAVE Command --
        private DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand =>
            _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));

        async void ExecuteSaveCommand()
        {

            // Returns with no message while any error flag is set. The placeholder selection sets
            // IsCategoryError, so saving is blocked until a real category is chosen.
            // SelectedCategory is null only if the categories never loaded.
            if (IsPositionError
                 || IsCompanyError
                 || IsCategoryError
                 || SelectedCategory == null)
            { return; }
            IsBusy = true;
            if (_networkConnectivity.CheckConnection())
            {
                // CurrentValue is a snapshot with the dates turned into text by string
                // interpolation: the current culture's default DateTime format, or an empty string
                // for null. It stores the category name, while the entity itself carries the id.
                ApplicantOnShoreServiceValue OnShoreServiceValue = new ApplicantOnShoreServiceValue() { Company = Company, Position = Position, ServiceDateFrom = $"{ServiceFrom}", ServiceDateTo = $"{ServiceTo}", OnShoreCategory = SelectedCategory.OnShoreCategory };
                // Because IsCategoryError is set whenever the placeholder is selected, the guard
                // above keeps a null id from reaching the int cast below.
                ApplicantModifyOnShoreExperienceEntity addEntity = new ApplicantModifyOnShoreExperienceEntity()
                {
                    ApplicantId = UserID,
                    Company = Company,
                    Position = Position,
                    ServiceDateFrom = ServiceFrom,
                    ServiceDateTo = ServiceTo,
                    OnShoreCategoryId = (int)SelectedCategory.OnShoreCategoryId,
                    CurrentValue = OnShoreServiceValue,
                };
                var result = await _applicantOnShoreExperienceManager.AddApplicantOnShoreExperience(addEntity);

                // OK shows a success message, while BadRequest and any other status show an error
                // message; these paths then go back without asking.
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    IsBusy = false;

                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), OK);
                    NavigateGoBack();

                }
                else if (result.StatusCode == HttpStatusCode.BadRequest)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    NavigateGoBack();
                }
                else if (result.StatusCode == HttpStatusCode.Unauthorized) //401
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);

                    // The logout is awaited before SetNotAuthorized, and this path does not
                    // navigate back.
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                    NavigateGoBack();
                }
                IsBusy = false;

            }
            else
            {
                // When there is no connection, nothing is sent. The alert uses the Error title and
                // the page then goes back.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(Error, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                NavigateGoBack();
            }


        }


        #endregion


        /// <summary>
        /// This only forwards to the base class.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// This only forwards to the base class.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Prism calls this async void override before the page appears. Each value is copied only
        /// if its key is present, and the casts expect exactly the types the sender stored: string,
        /// bool for IsApplicant and int for the tab index. Any other type throws
        /// InvalidCastException.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }
            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }
            if (parameters.ContainsKey("UserName"))
            {
                UserNameLocal = (string)parameters["UserName"];
            }
            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }
            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }
            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }

            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            // IsBusy stays on while the categories load, and every branch below turns it off
            // before its dialog.
            IsBusy = true;
            if (_networkConnectivity.CheckConnection())
            {
                // Position and Company are cleared on every arrival, so a reused view model does
                // not keep a previous entry's text.
                Position = string.Empty;
                Company = string.Empty;
                var result = await _commonServiceManager.GetListOnShoreCategory();
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    IsBusy = false;
                    // Sorted by name, then the placeholder goes in at index 0. For example,
                    // "Office" and "Agency" become ["Select Category", "Agency", "Office"].
                    // Selecting it through the property setter turns the category red and sets the
                    // error flag until the user picks a real one.
                    Categories = result.OnShoreCategories.OrderBy(x => x.OnShoreCategory).ToList();
                    Categories.Insert(0, new OnShoreCategoryEntity { OnShoreCategoryId = null, OnShoreCategory = "Select Category" });
                    // This is never null here, because the placeholder was just inserted.
                    SelectedCategory = Categories.FirstOrDefault();

                }
                else if (result.StatusCode == HttpStatusCode.NoContent)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_012"), OK);
                    // ExecuteBackCommand asks for confirmation before leaving, unlike the save
                    // path, which calls NavigateGoBack directly. It is not awaited because it is
                    // async void.
                    ExecuteBackCommand();
                }
                else if (result.StatusCode == HttpStatusCode.BadRequest)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }
                else if (result.StatusCode == HttpStatusCode.Unauthorized) //401
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else if (result.StatusCode == HttpStatusCode.NotFound)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_012"), OK);
                    ExecuteBackCommand();
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                    ExecuteBackCommand();
                }


            }
            else
            {
                // With no connection the categories are never loaded, so Categories stays null and
                // the picker is empty before the back prompt.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
            }


        }


    }
}
