/*
 * Runs the edit page for one onshore experience record. On navigation it copies the caller's
 * identity values from the parameters, loads the category list and the record detail, fills the
 * form fields and the category picker, and keeps a snapshot of the loaded values. It then clears
 * IsFirstLoad, after which the date pickers check that the start date is not after the end date.
 * Save sends the current values together with that snapshot through the experience manager, shows
 * an alert for the status code, and then goes back or logs out. Back navigation returns the same
 * parameter keys the page was given. IsFirstLoad, the pickers and the accepted ServiceFrom and
 * ServiceTo dates are the state these steps share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Common.CommonServices.Finder.OnShoreCategories;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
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
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels
{
    public partial class EditApplicantOnShoreExperienceViewModel : BaseViewModel
    {
        /// <summary>
        /// The constructor resolves these two texts once. OK is used as the button label on every
        /// alert that passes it, and Error is the title of the save-time offline alert.
        /// </summary>
        private string OK = string.Empty;
        private string Error = string.Empty;
        private readonly ICommonServiceManager _commonServiceManager;
        private readonly INetworkConnectivity _networkConnectivity;
        private readonly IApplicantOnShoreExperienceManager _applicantOnShoreExperienceManager;
        private readonly IOnShoreCategoryFinder _onShoreCategoryFinder;
        /// <summary>
        /// Starts true so the picker setters accept the loaded dates without the order check.
        /// OnNavigatingTo sets it true again on every navigation and clears it only after a
        /// successful load.
        /// </summary>
        private bool _IsFirstLoad = true;
        private string _DisplayID;
        private int _ApplicantMainMenuTabIndex;
        /// <summary>
        /// The default category color. SelectedCategory puts it back whenever a category with an id
        /// is chosen and uses Color.Red for the placeholder.
        /// </summary>
        private Color _CategoryColor = Color.FromHex("#8E8E8E");
        private bool _IsCategoryError;
        private OnShoreCategoryEntity _SelectedCategory;
        private string _Category;
        /// <summary>
        /// The picker setters never store null, so the picker fields always hold a value from this
        /// initializer onward. This lets the order checks call .Value on the other picker even
        /// before any record has loaded.
        /// </summary>
        private DateTime? _ServiceFromPicker = DateTime.Now;
        private DateTime? _ServiceFrom = DateTime.Now;
        private DateTime? _ServiceToPicker = DateTime.Now;
        private DateTime? _ServiceTo = DateTime.Now;
        private string _Position;
        private Boolean _IsPositionError;
        private string _Company;
        private Boolean _IsCompanyError;
        private string _CountryCode;
        private string _UserNameLocal;
        private Boolean _IsApplicant;
        private string _firstName;
        private string _lastName;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        private int? _OnShoreServiceId;

        /// <summary>
        /// Stores the injected managers, resolves the OK and Error texts, and sends an App Center
        /// analytics event each time an instance is constructed.
        /// </summary>
        public EditApplicantOnShoreExperienceViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, MelviRix.Common.PageTimeoutService.IPageTimeoutService pageTimeoutService, ICommonServiceManager commonServiceManager, INetworkConnectivity networkConnectivity, IApplicantOnShoreExperienceManager applicantOnShoreExperienceManager, IOnShoreCategoryFinder onShoreCategoryFinder, IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _commonServiceManager = commonServiceManager;
            _networkConnectivity = networkConnectivity;
            _applicantOnShoreExperienceManager = applicantOnShoreExperienceManager;
            _onShoreCategoryFinder = onShoreCategoryFinder;
            OK = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            Error = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Applicant OnShore Experience Edit Page has been accessed");
        }

        /// <summary>
        /// Holds the values as loaded, set in OnNavigatingTo. Save passes it unchanged beside the
        /// freshly built CurrentValue.
        /// </summary>
        public ApplicantOnShoreServiceValue PreviousValue { get; set; }

        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }

        public bool IsFirstLoad
        {
            get { return _IsFirstLoad; }
            set { SetProperty(ref _IsFirstLoad, value); }
        }

        public Color CategoryColor
        {
            get { return _CategoryColor; }
            set { SetProperty(ref _CategoryColor, value); }
        }
        public Boolean IsCategoryError
        {
            get { return _IsCategoryError; }
            set { SetProperty(ref _IsCategoryError, value); }
        }
        /// <summary>
        /// Filled in OnNavigatingTo: the service list sorted by name, with a placeholder entry with
        /// no id at index 0.
        /// </summary>
        private List<OnShoreCategoryEntity> _Categories;
        public List<OnShoreCategoryEntity> Categories
        {
            get { return _Categories; }
            set { SetProperty(ref _Categories, value); }
        }

        /// <summary>
        /// A null value is ignored, so the selection can never be cleared back to null. Choosing
        /// the placeholder, whose id is null, turns the category red and sets IsCategoryError,
        /// which blocks save. Category always mirrors the chosen entry's name.
        /// </summary>
        public OnShoreCategoryEntity SelectedCategory
        {
            get { return _SelectedCategory; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedCategory, value);
                    Category = _SelectedCategory.OnShoreCategory;
                    if (!_SelectedCategory.OnShoreCategoryId.HasValue)
                    {
                        CategoryColor = Color.Red;
                        IsCategoryError = true;
                    }
                    else
                    {
                        CategoryColor = Color.FromHex("#8E8E8E");
                        IsCategoryError = false;
                    }
                }
            }
        }
        public string Category
        {
            get { return _Category; }
            set { SetProperty(ref _Category, value); }
        }

        /// <summary>
        /// The picker-bound date. ServiceFrom holds the last accepted start date and is what gets
        /// saved. While IsFirstLoad is true, the value is stored and copied into ServiceFrom without
        /// the order check.
        /// </summary>
        public DateTime? ServiceFromPicker
        {
            get { return _ServiceFromPicker; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _ServiceFromPicker, value);
                    if (IsFirstLoad) ServiceFrom = _ServiceFromPicker;
                    else
                    {
                        if (_ServiceFromPicker.Value.Date > ServiceToPicker.Value.Date)
                        {
                            // On a rejected pick, the backing field is reset to the last accepted
                            // date with a change notification, so the picker shows it again. The
                            // alert is not awaited.
                            SetProperty(ref _ServiceFromPicker, ServiceFrom);
                            PageDialogService.DisplayAlertAsync(string.Empty, "\'Service From\' should be earlier than \'Service To\'", "OK");
                        }
                        else
                        {
                            ServiceFrom = _ServiceFromPicker;
                        }
                    }

                }

            }
        }

        /// <summary>
        /// The last accepted start date, and the value that is saved. It changes only through
        /// ServiceFromPicker.
        /// </summary>
        public DateTime? ServiceFrom
        {
            get { return _ServiceFrom; }
            set { SetProperty(ref _ServiceFrom, value); }
        }

        /// <summary>
        /// Both are set once from the loaded record in OnNavigatingTo and are not touched by the
        /// pickers or by save.
        /// </summary>
        public DateTime? ServiceFromConst { get; set; }
        public DateTime? ServiceToConst { get; set; }

        /// <summary>
        /// Works like ServiceFromPicker but for the end date. Both checks compare only the Date
        /// part and are strict, so equal days pass. For example, with a start on the 10th, picking
        /// the 9th as the end is rejected and ServiceTo keeps its last accepted date, while picking
        /// the 10th is accepted.
        /// </summary>
        public DateTime? ServiceToPicker
        {
            get { return _ServiceToPicker; }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _ServiceToPicker, value);
                    if (IsFirstLoad) ServiceTo = _ServiceToPicker;
                    else
                    {
                        // The check compares against ServiceFromPicker rather than ServiceFrom.
                        // The two differ only while a rejected start pick is being reverted.
                        if (_ServiceToPicker.Value.Date < ServiceFromPicker.Value.Date)
                        {
                            // Reverted through the backing field with a change notification, as
                            // for the start date.
                            SetProperty(ref _ServiceToPicker, ServiceTo);
                            PageDialogService.DisplayAlertAsync(string.Empty, "\'Service From\' should be earlier than \'Service To\'", "OK");
                        }
                        else
                        {
                            ServiceTo = _ServiceToPicker;
                        }
                    }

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
        /// <summary>
        /// While true, save returns at once without any message.
        /// </summary>
        public Boolean IsPositionError
        {
            get { return _IsPositionError; }
            set { SetProperty(ref _IsPositionError, value); }
        }
        public string Company
        {
            get { return _Company; }
            set { SetProperty(ref _Company, value); }
        }
        public Boolean IsCompanyError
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

        public Boolean IsApplicant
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
        public int? OnShoreServiceId
        {
            get { return _OnShoreServiceId; }
            set { SetProperty(ref _OnShoreServiceId, value); }
        }
        /// <summary>
        /// A fixed page title with no setter and no change notification.
        /// </summary>
        public string TemplateTitle
        {
            get { return "EDIT ONSHORE EXPERIENCE"; }

        }
        #region -- Back command implementation --
        private DelegateCommand _BackCommand;
        /// <summary>
        /// The command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public DelegateCommand BackCommand =>
            _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Navigates back only when the user answers YES. NO leaves the page and its edits as they
        /// are. Because the method is async void, callers cannot await the dialog.
        /// </summary>
        async void ExecuteBackCommand()
        {

            if (await PageDialogService.DisplayAlertAsync(string.Empty, "Are you sure you want to discard unsaved changes?", "YES", "NO"))
            {
                ExecuteBackNavigation();
            }
        }

        /// <summary>
        /// Sends back the same keys OnNavigatingTo reads, plus the record id and tab index, so the
        /// previous page receives the values it passed in. Any value that never arrived is sent as
        /// null or as the default value.
        /// </summary>
        async void ExecuteBackNavigation()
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
            param.Add("ApplicantOnShoreItemToDetail", OnShoreServiceId);
            param.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            await NavigationService.GoBackAsync(param);
        }

        #endregion
        #region -- Save command implementation --
        private DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand =>
            _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));

        /// <summary>
        /// Each error flag is checked first. If any one is set, or no category was loaded, the
        /// method returns without a message and without a network call.
        /// </summary>
        async void ExecuteSaveCommand()
        {
            if (!IsPositionError)
            {
                if (!IsCompanyError)
                {
                    if (!IsCategoryError && SelectedCategory != null)
                    {
                        IsBusy = true;
                        //check network connection
                        if (_networkConnectivity.CheckConnection())
                        {


                            // Both dates are formatted with string.Format and "{0}", so they use
                            // the current culture's default DateTime text. A null date becomes an
                            // empty string. This is the same formatting used for PreviousValue.
                            ApplicantOnShoreServiceValue CurrentValue = new ApplicantOnShoreServiceValue()
                            {
                                Company = Company,
                                Position = Position,
                                ServiceDateFrom = string.Format("{0}", ServiceFrom),
                                ServiceDateTo = string.Format("{0}", ServiceTo),
                                OnShoreCategory = SelectedCategory.OnShoreCategory

                            };
                            // OnShoreCategoryId.Value cannot be reached with a null id here. The
                            // guard above requires SelectedCategory to be non-null and
                            // IsCategoryError to be false, and the SelectedCategory setter sets
                            // that flag whenever the chosen id is null.
                            ApplicantModifyOnShoreExperienceEntity enty = new ApplicantModifyOnShoreExperienceEntity()
                            {
                                Company = Company,
                                Position = Position,
                                ServiceDateFrom = ServiceFrom,
                                ServiceDateTo = ServiceTo,
                                OnShoreCategoryId = SelectedCategory.OnShoreCategoryId.Value,
                                OnShoreServiceId = OnShoreServiceId,
                                CurrentValue = CurrentValue,
                                PreviousValue = PreviousValue
                            };
                            var result = await _applicantOnShoreExperienceManager.EditApplicantOnShoreExperience(enty);
                            // Status 0 and every code other than 401 show an alert and then go
                            // back without a confirmation prompt. Status 401 shows an alert, logs
                            // out and marks the session not authorized, and does not navigate
                            // back.
                            if (result.StatusCode == 0)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), OK);
                                ExecuteBackNavigation();
                            }
                            else if (result.StatusCode == 100)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                                ExecuteBackNavigation();
                            }
                            else if (result.StatusCode == 401)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                                await ExecuteLogOut();
                                SetNotAuthorized();
                            }
                            else
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                                ExecuteBackNavigation();
                            }

                            IsBusy = false;
                        }
                        else
                        {
                            // With no connection, the alert is shown and the page stays open with
                            // the edits kept, so save can be tried again.
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(Error, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Only forwards to the base class. No state is saved or cleared on leaving.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

        }

        /// <summary>
        /// Because this is async void, navigation does not wait for the loading below. Each key is
        /// cast directly, so a value of another type throws. An absent key leaves the property's
        /// earlier value, and OnShoreServiceId can stay null and still be passed to the detail
        /// request.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            IsFirstLoad = true;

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
                IsApplicant = (Boolean)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("ApplicantOnShoreItemToDetail"))
            {
                OnShoreServiceId = (int)parameters["ApplicantOnShoreItemToDetail"];
            }
            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            IsBusy = true;
            //check network connection
            if (_networkConnectivity.CheckConnection())
            {
                // The two requests run one after the other, the category list first, and both are
                // made before either status is checked.
                OnShoreCategoriesEntity onShoreCategoriesResult = await _commonServiceManager.GetListOnShoreCategory();
                OnShoreCategoriesEntity onShoreCategory = onShoreCategoriesResult;
                ApplicantOnShoreDetailEntity experienceResult = await _applicantOnShoreExperienceManager.GetApplicantOnShoreExperienceDetail(OnShoreServiceId);

                // Fields are filled only when both calls report 0. The success test reads the
                // detail's response.StatusCode, while the failure branches below read its
                // top-level StatusCode.
                if (onShoreCategory.StatusCode == 0 && experienceResult.response.StatusCode == 0)
                {

                    IsBusy = false;
                    Position = experienceResult.ApplicantOnShoreExperience.Position;
                    Company = experienceResult.ApplicantOnShoreExperience.Company;
                    // The pickers are set while IsFirstLoad is still true, so ServiceFrom and
                    // ServiceTo take the stored dates without the order check.
                    ServiceFromPicker = experienceResult.ApplicantOnShoreExperience.ServiceDateFrom;
                    ServiceToPicker = experienceResult.ApplicantOnShoreExperience.ServiceDateTo;
                    ServiceFromConst = experienceResult.ApplicantOnShoreExperience.ServiceDateFrom;
                    ServiceToConst = experienceResult.ApplicantOnShoreExperience.ServiceDateTo;

                    //populate category picker
                    Categories = onShoreCategory.OnShoreCategories.OrderBy(x => x.OnShoreCategory).ToList();
                    Categories.Insert(0, new OnShoreCategoryEntity() { OnShoreCategoryId = null, OnShoreCategory = "Select Category" });
                    // The finder searches the unsorted service list, which has no placeholder,
                    // using the stored id. If it returns null, the setter ignores it and
                    // SelectedCategory keeps its earlier value, which is null on a page's first
                    // load.
                    SelectedCategory = _onShoreCategoryFinder.GetCategoryFromListOnShoreCategory(onShoreCategory.OnShoreCategories, experienceResult.ApplicantOnShoreExperience.OnShoreCategoryId);

                    // The snapshot is taken from the picker values just set, formatted the same
                    // way as CurrentValue in save, and holds the name of whichever category ended
                    // up selected.
                    this.PreviousValue = new ApplicantOnShoreServiceValue()
                    {
                        Position = Position,
                        Company = Company,
                        ServiceDateFrom = string.Format("{0}", ServiceFromPicker.Value),
                        ServiceDateTo = string.Format("{0}", ServiceToPicker.Value),
                        OnShoreCategory = SelectedCategory.OnShoreCategory
                    };
                    // From here on, every picker change is checked against the other date.
                    IsFirstLoad = false;
                }
                else
                {
                    // Status 5 only clears the busy flag. No alert is shown, the page stays with
                    // whatever fields it had, and IsFirstLoad stays true, so date picks are not
                    // order-checked.
                    if (onShoreCategory.StatusCode == 5 || experienceResult.StatusCode == 5)
                    {
                        IsBusy = false;
                    }
                    else if (onShoreCategory.StatusCode == 100 || experienceResult.StatusCode == 100)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                        // ExecuteBackCommand still asks the discard question, so answering NO
                        // keeps the user on a page that failed to load.
                        ExecuteBackCommand();
                    }
                    else if (onShoreCategory.StatusCode == 401 || experienceResult.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), OK);
                        // As in save, a 401 from either call logs out and marks the session not
                        // authorized without navigating back.
                        await ExecuteLogOut();
                        SetNotAuthorized();

                    }
                    else if (onShoreCategory.StatusCode == 2 || experienceResult.StatusCode == 2)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                        ExecuteBackCommand();
                    }
                    else
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), OK);
                        ExecuteBackCommand();
                    }
                }
            }
            else
            {
                // Offline on load: the alert is shown and then the discard prompt follows. The
                // form keeps its initial values if the user stays.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), OK);
                ExecuteBackCommand();
            }
        }
    }
}
