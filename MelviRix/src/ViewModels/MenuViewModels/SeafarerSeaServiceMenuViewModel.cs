/*
 * Runs a two-entry sea service menu page. The constructor picks the entry titles based on whether
 * the stored "IsApplicant" setting equals "true". On arrival, the seafarer's identity values come
 * in as navigation parameters and are kept in fields and properties. The same set of keys is then
 * sent on when an entry is chosen, or back when the user leaves. Choosing an entry maps its title
 * to a page name by comparing against the titles built in the constructor, so the titles and that
 * mapping must stay in step.
 */
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.Models;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels.MenuViewModels
{
    public class SeafarerSeaServiceMenuViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {

        #region Private Variables
        IPinStorage _pinStorage;
        /// <summary>
        /// These are filled only by OnNavigatingTo and are only read when building outgoing
        /// parameters, so they stay empty when the incoming parameters lack those keys.
        /// </summary>
        private string userNameLocal = string.Empty, FirstName = string.Empty, LastName = string.Empty;
        #endregion

        #region Constructor
        public SeafarerSeaServiceMenuViewModel(
        INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
             INotificationManager notificationManager,
            IPinStorage pinStorage,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _pinStorage = pinStorage;
            // This must run before the non-applicant list is built, because that list and the
            // title comparison in NavigateToSpecificPage both read these two properties.
            InitializeTitles();

            // The comparison is exact and case-sensitive, so a stored value of "True" counts as
            // not an applicant.
            IsApplicant = Settings.GetValue("IsApplicant").Equals("true");
            if (IsApplicant)
            {
                // These titles are literal strings, not messages. NavigateToSpecificPage routes on
                // the literal "SEASERVICE", so editing this text changes where the first entry
                // leads.
                PDList = new List<ItemList>()
            {
                 new ItemList { Icon = "\uF2F8", Title = "SEASERVICE"},
                 new ItemList { Icon = "\uF2F8", Title = "ONSHORE EXPERIENCE"},
            };
            }
            else
            {
                // These titles come from the message helper, and routing compares the chosen title
                // with SEASERVICES_TITLE_001. Any title that differs from it goes to the second
                // page.
                PDList = new List<ItemList>()
                {
                 new ItemList { Icon = "\uF2F8", Title = SEASERVICES_TITLE_001},
                 new ItemList { Icon = "\uF2F8", Title = SEASERVICES_TITLE_002},
                };
            }

            Analytics.TrackEvent("Seafarer Service Menu Page has been accessed");
        }

        #endregion
        #region -- Public Properties --

        string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        bool _IsApplicant;
        public bool IsApplicant { get { return _IsApplicant; } set { SetProperty(ref _IsApplicant, value); } }

        List<ItemList> _pdList;
        public List<ItemList> PDList { get { return _pdList; } set { SetProperty(ref _pdList, value); } }

        ItemList _pdSelectedItem;
        public ItemList PDSelectedItem { get { return _pdSelectedItem; } set { SetProperty(ref _pdSelectedItem, value); } }

        string _displayName;
        public string DisplayName { get { return _displayName; } set { SetProperty(ref _displayName, value); } }

        string _userID;
        public string UserID { get { return _userID; } set { SetProperty(ref _userID, value); } }

        string _profileImage;
        public string ProfileImage { get { return _profileImage; } set { SetProperty(ref _profileImage, value); } }

        string _countryCode;
        public string CountryCode { get { return _countryCode; } set { SetProperty(ref _countryCode, value); } }

        /// <summary>
        /// The message is looked up again each time the property is read, rather than stored.
        /// </summary>
        public string TemplateTitle
        {
            get { return MessageHelperService.GetMessage("SEASERVICES_TITLE_003"); }
        }

        public string TemplateBackButton
        {
            get { return "\uF111"; }
        }

        public string AngleRightIcon
        {
            get { return "\uF112"; }
        }

        private void InitializeTitles()
        {
            SEASERVICES_TITLE_001 = MessageHelperService.GetMessage("SEASERVICES_TITLE_001");
            SEASERVICES_TITLE_002 = MessageHelperService.GetMessage("SEASERVICES_TITLE_002");
        }

        string _SEASERVICES_TITLE_001;
        public string SEASERVICES_TITLE_001 { get { return _SEASERVICES_TITLE_001; } set { SetProperty(ref _SEASERVICES_TITLE_001, value); } }

        string _SEASERVICES_TITLE_002;
        public string SEASERVICES_TITLE_002 { get { return _SEASERVICES_TITLE_002; } set { SetProperty(ref _SEASERVICES_TITLE_002, value); } }

        #endregion
        #region -- Public methods --

        #region -- NavigateSpecificpage --
        DelegateCommand<ItemList> _navigateToSpecificPageCommand;

        /// <summary>
        /// The command is created on first access and then reused for every later access.
        /// </summary>
        public DelegateCommand<ItemList> NavigateToSpecificPageCommand => _navigateToSpecificPageCommand ?? (_navigateToSpecificPageCommand = new DelegateCommand<ItemList>(NavigateToSpecificPage));
        /// <summary>
        /// Applicants go to ApplicantSeaService when the title is exactly "SEASERVICE" and to
        /// ApplicantOnShoreExperience otherwise. Others go to SeaServicesView when the title equals
        /// SEASERVICES_TITLE_001 and to NonSOLTAZOSeaServiceView otherwise. Because of the else
        /// branches, any unmatched title lands on the second page.
        /// </summary>
        async void NavigateToSpecificPage(ItemList obj)
        {
            string _URL = String.Empty;
            if (IsApplicant)
            {
                if (obj.Title == "SEASERVICE")
                {
                    _URL = "ApplicantSeaService";
                }
                else
                {
                    _URL = "ApplicantOnShoreExperience";
                }
            }
            else
            {
                if (obj.Title == SEASERVICES_TITLE_001)
                {
                    _URL = "SeaServicesView";
                }
                else
                {
                    _URL = "NonSOLTAZOSeaServiceView";
                }
            }

            NavigationParameters param = new NavigationParameters();
            param.Add("UserName", userNameLocal);
            param.Add("SeafarerID", UserID);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("DisplayID", DisplayID);
            // The flag is sent only when it is true, so a non-applicant target receives no
            // "IsApplicant" key at all.
            if (IsApplicant)
            {
                param.Add("IsApplicant", IsApplicant);
            }

            // The busy state lasts the 500 ms wait, the navigation itself and a further 100 ms, so
            // it stays on for at least 600 ms per tap.
            IsBusy = true;
            await Task.Delay(500); //duration : in ms
            await NavigationService.NavigateAsync(_URL, param);
            await Task.Delay(100);
            IsBusy = false;
            // Clearing the bound selection after navigation leaves no item shown as selected when
            // this page is seen again.
            PDSelectedItem = null;
        }
        #endregion

        #region -- BackCommand --

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Sends back the same identity keys that forward navigation sends, so the previous page
        /// receives values under the names it was given.
        /// </summary>
        async void ExecuteBackCommand()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("SeafarerID", UserID);
            param.Add("DisplayedName", DisplayName);
            param.Add("FirstName", FirstName);
            param.Add("LastName", LastName);
            param.Add("UserName", userNameLocal);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            param.Add("DisplayID", DisplayID);
            if (IsApplicant)
            {
                param.Add("IsApplicant", IsApplicant);
            }

            await NavigationService.GoBackAsync(param);
        }

        #endregion
        #region -- INavigatedFrom implementation --

        /// <summary>
        /// This adds nothing beyond the base behaviour; the page state stays in place after
        /// leaving.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        #endregion

        #region -- INavigatedTo implementation --

        /// <summary>
        /// Parameters are read in OnNavigatingTo instead, which runs before this method.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        #endregion

        #region -- INavigating implementation --

        /// <summary>
        /// Each value is copied only when its key is present, so missing keys leave earlier values
        /// in place. For example, without "IsApplicant" the flag keeps the value read from settings
        /// in the constructor. Each value is cast directly, so a parameter of another type throws.
        /// PDList is built only in the constructor, so an incoming "IsApplicant" changes routing in
        /// NavigateToSpecificPage but not the titles shown.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            IsBusy = true;
                // The page is marked busy for these 200 ms before any parameter is read.
                await Task.Delay(200);

            if (parameters.ContainsKey("UserName"))
            {
                userNameLocal = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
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
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }
            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            IsBusy = false;
        }
        #endregion

    }
    #endregion
}
