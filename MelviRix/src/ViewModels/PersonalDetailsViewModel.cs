/*
 * Builds the menu of personal-detail sections for a profile screen and passes the user's identity
 * values on to whichever section page is picked. The constructor loads localized titles first and
 * then builds a four-item or five-item list, depending on the stored "IsApplicant" setting.
 * OnNavigatingTo copies incoming navigation parameters into fields and bindable properties.
 * NavigateToSpecificPage and ExecuteBackCommand send the same keyed values forward or back, so the
 * keys written here must match the keys read on arrival. A tapped row is identified by comparing
 * its title with the localized titles, so the titles must be loaded before the list is built.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Common.Settings;
using MvvmHelpers;
using System.ComponentModel;
using MelviRix.Managers.Conversation;
using MelviRix.Managers;
using MelviRix.Common.PageTimeoutService;
using MelviRix.PushNotification.Services;
using MelviRix.Managers.Notification;
using MelviRix.Helpers;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.FileServices;
using Plugin.Media.Abstractions;
using Microsoft.AppCenter.Analytics;
using MelviRix.Models;

namespace MelviRix.ViewModels
{
    public partial class PersonalDetailsViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        private IPinStorage _pinStorage;
        /// <summary>
        /// Read once from stored settings at construction. It decides which menu is built and which
        /// address page opens, and it is separate from the IsApplicant property, which comes from
        /// navigation parameters.
        /// </summary>
        private bool SettingsIsApplicant;

        /// <summary>
        /// These three are plain fields with no change notification. They are filled from incoming
        /// navigation parameters and only passed on to the next page.
        /// </summary>
        private string userNameLocal = string.Empty;
        private string FirstName = string.Empty;
        private string LastName = string.Empty;

        public PersonalDetailsViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            ISettings settings,
            IPageTimeoutService pageTimeoutService,
            INotificationRegistrationService notificationRegistrationService,
            INotificationManager notificationManager,
            IPinStorage pinStorage,
            IPicture pictureService)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager,
                  conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, pictureService)
        {
            _pinStorage = pinStorage;

            // Must run before PDList is built, because the item titles are read from these
            // properties and NavigateToSpecificPage later matches rows against the same values.
            InitializeTitles();
            
            var v = Settings.GetValue("IsApplicant");
            // Only the exact lowercase string "true" selects the applicant menu. For example,
            // "True" or "false" both build the five-item list.
            SettingsIsApplicant = v.Equals("true");

            if (SettingsIsApplicant)
            {
                // The applicant menu has four rows. The last row uses the fixed literal "OTHER
                // INFORMATION" rather than a localized title, and NavigateToSpecificPage matches
                // that same literal.
                PDList = new List<ItemList>
                {
                    new ItemList
                    {
                        Icon = "\uF24B",
                        Title = PERSONAL_DETAILS_TITLE_001
                    },
                    new ItemList
                    {
                        Icon = "\uF2B3",
                        Title = PERSONAL_DETAILS_TITLE_002
                    },
                    new ItemList
                    {
                        Icon = "\uF27D",
                        Title = PERSONAL_DETAILS_TITLE_003
                    },
                    new ItemList
                    {
                        Icon = "\uF1C3",
                        Title = "OTHER INFORMATION",
                    },
                };
            }
            else
            {
                // The non-applicant menu has five rows, replacing other information with titles
                // 004 and 006. Title 005 is never a row; it is used only for TemplateTitle.
                PDList = new List<ItemList>
                {
                    new ItemList
                    {
                        Icon = "\uF24B",
                        Title = PERSONAL_DETAILS_TITLE_001
                    },
                    new ItemList
                    {
                        Icon = "\uF2B3",
                        Title = PERSONAL_DETAILS_TITLE_002
                    },
                    new ItemList
                    {
                        Icon = "\uF27D",
                        Title = PERSONAL_DETAILS_TITLE_003
                    },
                    new ItemList
                    {
                        Icon = "\uF220",
                        Title = PERSONAL_DETAILS_TITLE_004
                    },
                    new ItemList
                    {
                        Icon = "\uF18E",
                        Title = PERSONAL_DETAILS_TITLE_006
                    }

                };
            }

            // Records an analytics event each time this view model is constructed.
            Analytics.TrackEvent("Personal Details Menu page has been accessed");
        }

        string _DisplayID;
        public string DisplayID
        {
            get => _DisplayID;
            set => SetProperty(ref _DisplayID, value);
        }

        /// <summary>
        /// Bound value taken from navigation parameters. It is reset to false on every
        /// OnNavigatingTo and becomes true only when the incoming parameters carry the key.
        /// </summary>
        bool _IsApplicant;
        public bool IsApplicant
        {
            get => _IsApplicant;
            set => SetProperty(ref _IsApplicant, value);
        }


        List<ItemList> _pdList;
        public List<ItemList> PDList
        {
            get => _pdList;
            set
            {
                this.SetProperty(ref _pdList, value);
            }
        }

        /// <summary>
        /// Set back to null after each navigation, so the list no longer holds the previously
        /// tapped row.
        /// </summary>
        ItemList _pdSelectedItem;
        public ItemList PDSelectedItem
        {
            get => _pdSelectedItem;
            set
            {
                this.SetProperty(ref _pdSelectedItem, value);
            }
        }

        string _displayName;
        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        string _userID;
        public string UserID
        {
            get => _userID;
            set => SetProperty(ref _userID, value);
        }

        string _profileImage;
        public string ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }

        string _PERSONAL_DETAILS_TITLE_001;
        public string PERSONAL_DETAILS_TITLE_001
        {
            get => _PERSONAL_DETAILS_TITLE_001;
            set => SetProperty(ref _PERSONAL_DETAILS_TITLE_001, value);
        }

        string _PERSONAL_DETAILS_TITLE_002;
        public string PERSONAL_DETAILS_TITLE_002
        {
            get => _PERSONAL_DETAILS_TITLE_002;
            set => SetProperty(ref _PERSONAL_DETAILS_TITLE_002, value);
        }

        string _PERSONAL_DETAILS_TITLE_003;
        public string PERSONAL_DETAILS_TITLE_003
        {
            get => _PERSONAL_DETAILS_TITLE_003;
            set => SetProperty(ref _PERSONAL_DETAILS_TITLE_003, value);
        }

        string _PERSONAL_DETAILS_TITLE_004;
        public string PERSONAL_DETAILS_TITLE_004
        {
            get => _PERSONAL_DETAILS_TITLE_004;
            set => SetProperty(ref _PERSONAL_DETAILS_TITLE_004, value);
        }

        string _PERSONAL_DETAILS_TITLE_006;
        public string PERSONAL_DETAILS_TITLE_006
        {
            get => _PERSONAL_DETAILS_TITLE_006;
            set => SetProperty(ref _PERSONAL_DETAILS_TITLE_006, value);
        }

        /// <summary>
        /// Loaded with the other titles, but no menu row uses it.
        /// </summary>
        string _PERSONAL_DETAILS_TITLE_005;
        public string PERSONAL_DETAILS_TITLE_005
        {
            get => _PERSONAL_DETAILS_TITLE_005;
            set => SetProperty(ref _PERSONAL_DETAILS_TITLE_005, value);
        }

        string _countryCode;
        public string CountryCode
        {
            get => _countryCode;
            set => SetProperty(ref _countryCode, value);
        }

        DelegateCommand<ItemList> _navigateToSpecificPageCommand;
        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand<ItemList> NavigateToSpecificPageCommand => _navigateToSpecificPageCommand ?? (_navigateToSpecificPageCommand = new DelegateCommand<ItemList>(NavigateToSpecificPage));
        /// <summary>
        /// Maps the tapped row to a page name by title equality, checked in order. For example, a
        /// row whose title equals PERSONAL_DETAILS_TITLE_003 opens "ApplicantAddressInformation"
        /// when the stored setting is "true", otherwise "AddressInformation". A title that matches
        /// nothing falls back to "BasicInformation". If two localized titles were identical, the
        /// earlier branch would win.
        /// </summary>
        async void NavigateToSpecificPage(ItemList obj)
        {
            IsBusy = true;
            string nextPage;
            if (obj.Title == PERSONAL_DETAILS_TITLE_001)
            {
                nextPage = "BasicInformation";
            } else if (obj.Title == PERSONAL_DETAILS_TITLE_002)
            {
                nextPage = "ContactInformation";
            } else if (obj.Title == PERSONAL_DETAILS_TITLE_003)
            {
                // Uses the setting read at construction, not the IsApplicant property from
                // navigation parameters.
                if (SettingsIsApplicant) nextPage = "ApplicantAddressInformation";
                else nextPage = "AddressInformation";
            } else if (obj.Title == PERSONAL_DETAILS_TITLE_004)
            {
                nextPage = "NextOfKin";
            } else if (obj.Title == PERSONAL_DETAILS_TITLE_006)
            {
                nextPage = "Personal_IDListView";
            } else if(obj.Title == "OTHER INFORMATION")
            {
                nextPage = "OtherInformation";
            } else
            {
                nextPage = "BasicInformation";
            }

            // UserID travels under the key "SeafarerID" and DisplayName under "DisplayedName". The
            // same keys are read back in OnNavigatingTo.
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("UserName", userNameLocal);
            navigationParameters.Add("SeafarerID", UserID);
            navigationParameters.Add("DisplayedName", DisplayName);
            navigationParameters.Add("ProfilePicture", ProfileImage);
            navigationParameters.Add("CountryCode", CountryCode);
            navigationParameters.Add("FirstName", FirstName);
            navigationParameters.Add("LastName", LastName);
            navigationParameters.Add("DisplayID", DisplayID);

            // The key is added only when the flag is true. A receiving page that resets the flag
            // as this one does will treat a missing key as false.
            if (IsApplicant)
            {
                navigationParameters.Add("IsApplicant", IsApplicant);
            }

            // Waits 200 ms with IsBusy set before starting navigation.
            await Task.Delay(200);

            // No explicit modal choice is made (null), and animation is turned off (false).
            await NavigationService.NavigateAsync(nextPage, navigationParameters, null, false);
            // The busy flag and the selection are cleared only after the navigation task
            // completes.
            IsBusy = false;
            PDSelectedItem = null;
        }


        DelegateCommand _backCommand;
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
        /// <summary>
        /// Returns the same keyed values to the previous page. The order of Add calls does not
        /// matter, because values are looked up by key.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("SeafarerID", UserID);
            navigationParameters.Add("UserName", userNameLocal);
            navigationParameters.Add("DisplayedName", DisplayName);
            navigationParameters.Add("FirstName", FirstName);
            navigationParameters.Add("LastName", LastName);
            navigationParameters.Add("ProfilePicture", ProfileImage);
            navigationParameters.Add("CountryCode", CountryCode);
            navigationParameters.Add("DisplayID", DisplayID);

            if (IsApplicant)
            {
                navigationParameters.Add("IsApplicant", IsApplicant);
            }

            // Goes back without animation and with no explicit modal choice.
            await NavigationService.GoBackAsync(navigationParameters, null, false);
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
        /// Sets busy, waits 200 ms, then copies each parameter that is present. A missing key
        /// leaves the earlier value in place, except IsApplicant, which was reset to false just
        /// before. For example, arriving with only "UserName" and "SeafarerID" updates those two
        /// values and leaves DisplayName unchanged. The casts expect strings and a bool; a value of
        /// another type throws InvalidCastException.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            IsBusy = true;

            IsApplicant = false;

            await Task.Delay(200);

            if (parameters.ContainsKey("UserName"))
                userNameLocal = (string)parameters["UserName"];

            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];

            if (parameters.ContainsKey("FirstName"))
                FirstName = (string)parameters["FirstName"];

            if (parameters.ContainsKey("LastName"))
                LastName = (string)parameters["LastName"];

            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];

            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];

            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];

            if (parameters.ContainsKey("IsApplicant"))
                IsApplicant = (bool)parameters["IsApplicant"];

            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            IsBusy = false;
        }
        /// <summary>
        /// Looked up through the message helper on every read rather than cached.
        /// </summary>
        public string TemplateTitle => MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_005");
        public string TemplateBackButton => "\uF111";
        public string AngleRightIcon => "\uF112";

        /// <summary>
        /// Fills the six title properties from the message helper using keys equal to the property
        /// names. Each assignment goes through SetProperty on its property.
        /// </summary>
        void InitializeTitles()
        {
            PERSONAL_DETAILS_TITLE_001 = MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_001");
            PERSONAL_DETAILS_TITLE_002 = MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_002");
            PERSONAL_DETAILS_TITLE_003 = MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_003");
            PERSONAL_DETAILS_TITLE_004 = MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_004");
            PERSONAL_DETAILS_TITLE_006 = MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_006");
            PERSONAL_DETAILS_TITLE_005 = MessageHelperService.GetMessage("PERSONAL_DETAILS_TITLE_005");
        }
    }

}
