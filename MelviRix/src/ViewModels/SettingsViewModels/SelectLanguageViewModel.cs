/*
 * A Prism view model for a language-selection page. It reads user details from the incoming
 * navigation parameters, lets the user pick a language from the `Language` list, applies that
 * language and passes the details on to the next page. `OnNavigatingTo` fills the private fields
 * and labels that both commands read later, so it has to run before either command is used.
 * `UpdateLanguage` picks its destination from three things: whether the page was opened from the
 * dashboard, whether pin storage holds a user ID, and whether the account is activated.
 * `BackCommand` resets the culture from the saved language setting before going back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Resources;
using Plugin.Multilingual;
using Prism.Commands;
using Prism.Navigation;

namespace MelviRix.ViewModels.SettingsViewModels
{
    public class SelectLanguageViewModel : BaseViewModel
    {
        INavigationService _navigationService;
        IPinStorage _pinStorage;
        IMessageHelper _messageHelper;
        ISettings _settings;
        ICrossMultilingualService _crossMultilingualService;
        bool navigateToDashboard = false;
        bool isUserActivated = false;
        /// <summary>
        /// Set only from the "IsFromDashboard" parameter. When true, `SelectedLanguage` takes the
        /// dashboard branch and the button shows LANGUAGE_LABEL_004.
        /// </summary>
        bool dashBoardLocal = false;
        string userName; 
        string firstName;
        string lastName;
        string userEmail;
        string userMobileNumber;
        string seafarerID;
        string countryCode;
        DateTime? _BirthDate;

        /// <summary>
        /// The constructor fills this list with just "English". The `ChosenLanguage` setter accepts
        /// only values that appear in it.
        /// </summary>
        public List<string> Language { get; set; }
        public DateTime? BirthDate
        {
            get { return _BirthDate; }
            set { SetProperty(ref _BirthDate, value); }
        }

        private bool _backButtonVisibility;
        public bool BackButtonVisibility
        {
            get { return _backButtonVisibility; }
            set { SetProperty(ref _backButtonVisibility, value); }
        }

        private string _chosenLanguage = "English";
        public string ChosenLanguage
        {
            get { return _chosenLanguage; }
            set
            {
                // A value that is not in `Language`, including null, is silently ignored: the old
                // value stays and no change notification is raised. For example, with the
                // constructor's list, setting "French" leaves "English" in place.
                if (!string.IsNullOrEmpty(Language.Where(x => x == value).FirstOrDefault()))
                {
                    SetProperty(ref _chosenLanguage, value);
                }
            }
        }

        private string _welcomeText;
        public string WelcomeText
        {
            get { return _welcomeText; }
            set { SetProperty(ref _welcomeText, value); }
        }

        private string _buttonLabel;
        public string ButtonLabel
        {
            get { return _buttonLabel; }
            set { SetProperty(ref _buttonLabel, value); }
        }

        private string _backButtonLabel;
        public string BackButtonLabel
        {
            get { return _backButtonLabel; }
            set { SetProperty(ref _backButtonLabel, value); }
        }

        private string _instructionText;
        public string InstructionText
        {
            get { return _instructionText; }
            set { SetProperty(ref _instructionText, value); }
        }

        private bool _isWelcomeTextVisible;
        public bool IsWelcomeTextVisible
        {
            get { return _isWelcomeTextVisible; }
            set { SetProperty(ref _isWelcomeTextVisible, value); }
        }

        private bool? _IsFromRecoverAccount;
        public bool? IsFromRecoverAccount
        {
            get { return _IsFromRecoverAccount; }
            set { SetProperty(ref _IsFromRecoverAccount, value); }
        }

        private DelegateCommand _updateLanguage;
        /// <summary>
        /// Created on first access and then cached. `CheckLanguage` serves as its CanExecute.
        /// </summary>
        public DelegateCommand UpdateLanguage =>
            _updateLanguage ?? (_updateLanguage = new DelegateCommand(SelectedLanguage, CheckLanguage));

        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(BackToPreviousPage));

        private void BackToPreviousPage()
        {
            // Add event tracking for back button click         
            Analytics.TrackEvent("Select Language Page: User clicked the back button.");
            App.LoadSplashAnimation = false;

            // These parameters are forwarded to whichever page is below this one on the navigation
            // stack.
            var navigationParams = new NavigationParameters();
            navigationParams.Add("UserName", userName);
            navigationParams.Add("SeafarerID", seafarerID);
            navigationParams.Add("FirstName", firstName);
            navigationParams.Add("LastName", lastName);
            navigationParams.Add("IsActivated", isUserActivated);

            // Falls back to "English" when no language has been saved.
            var lang = _settings.RetrieveUserLanguage();
            if (string.IsNullOrEmpty(lang))
            {
                lang = "English";
            }

            // Matches on a substring of the culture's English name, so "English" matches a neutral
            // culture named "English". `First` throws `InvalidOperationException` if no neutral
            // culture's name contains `lang`.
            CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.NeutralCultureInfoList.ToList()
                .Where(element => element.EnglishName.Contains(lang)).First();

            // Keeps resource lookups on the same culture as the multilingual plugin.
            AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;

            // Any value here, true or false, ends the method after the culture reset, so no back
            // navigation happens.
            if (IsFromRecoverAccount.HasValue)
            {
                return;
            }

            // The navigation task is discarded, so this method returns before navigation finishes.
            _ = _navigationService.GoBackAsync(navigationParams);
        }

        /// <summary>
        /// Returns false only for exactly the empty string; null returns true. With the
        /// constructor's list, `ChosenLanguage` starts as "English" and cannot become empty.
        /// </summary>
        bool CheckLanguage()
        {
            if (ChosenLanguage != string.Empty)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void SelectedLanguage()
        {
            // Add event tracking for select Language         
            Analytics.TrackEvent("Select Language Page: User selected a Language.");

            // Used in both branches below: compared with the passed `userName` on the dashboard
            // path, and checked for empty on the other path.
            string userID = _pinStorage.RetrieveUserID();

            if (dashBoardLocal == true)
            {
                // The chosen language is applied in both dashboard cases, but it is saved only
                // when the stored user matches.
                _crossMultilingualService.SetCurrentLanguage(ChosenLanguage);

                var nav = new NavigationParameters();
                // The birthdate is forwarded only if one arrived in `OnNavigatingTo`.
                if (BirthDate != null)
                {
                    nav.Add("UserBirthdate", BirthDate.Value);
                }

                // When the stored ID equals the `userName` passed in, the names come from pin
                // storage. Otherwise the passed names are reused and the language is not
                // persisted.
                if (userID == userName)
                {
                    _settings.SaveLanguage(ChosenLanguage);

                    nav.Add("UserName", _pinStorage.RetrieveUserID());
                    nav.Add("FirstName", _pinStorage.RetrieveFirstName());
                    nav.Add("LastName", _pinStorage.RetrieveLastName());
                    nav.Add("SeafarerID", seafarerID);
                }
                else
                {
                    nav.Add("UserName", userName);
                    nav.Add("FirstName", firstName);
                    nav.Add("LastName", lastName);
                    nav.Add("SeafarerID", seafarerID);
                }

                // An absolute path such as "/MainMenu" makes Prism replace the navigation stack
                // instead of pushing onto it.
                _ = _navigationService.NavigateAsync("/MainMenu", nav);
            }
            else
            {
                // The label is set to the non-dashboard value again before navigating.
                ButtonLabel = _messageHelper.GetMessage("LANGUAGE_LABEL_003");
                // No user is stored yet. The language is applied and saved, and every collected
                // detail, plus the chosen language, goes to "UserPin" as a relative navigation.
                if (String.IsNullOrEmpty(userID))
                {
                    _crossMultilingualService.SetCurrentLanguage(ChosenLanguage);
                    _settings.SaveLanguage(ChosenLanguage);

                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("UserName", userName);
                    navigationParams.Add("SeafarerID", seafarerID);
                    navigationParams.Add("FirstName", firstName);
                    navigationParams.Add("LastName", lastName);
                    navigationParams.Add("EmailAddress", userEmail);
                    navigationParams.Add("MobileNumber", userMobileNumber);
                    navigationParams.Add("IsActivated", isUserActivated);
                    navigationParams.Add("CountryCode", countryCode);
                    navigationParams.Add("SelectedLanguage", ChosenLanguage);

                    if (BirthDate != null)
                    {
                        navigationParams.Add("UserBirthdate", BirthDate.Value);
                    }
                    _ = _navigationService.NavigateAsync("UserPin", navigationParams);

                }
                else
                {
                    // A stored, activated user goes straight to "/MainMenu" with no parameters.
                    // This branch neither applies nor saves `ChosenLanguage`.
                    if (isUserActivated)
                    {
                        _ = _navigationService.NavigateAsync("/MainMenu");
                    }
                    else
                    {
                        var navigationParams = new NavigationParameters();
                        navigationParams.Add("UserName", userName);
                        navigationParams.Add("SeafarerID", seafarerID);
                        navigationParams.Add("FirstName", firstName);
                        navigationParams.Add("LastName", lastName);
                        navigationParams.Add("EmailAddress", userEmail);
                        navigationParams.Add("MobileNumber", userMobileNumber);
                        navigationParams.Add("CountryCode", countryCode);
                        // Always sends false here, since this branch runs only when
                        // `isUserActivated` is false.
                        navigationParams.Add("IsActivated", false);

                        _ = _navigationService.NavigateAsync("/UpdateAccount", navigationParams);
                    }
                }
            }

        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Each field is copied only when its key is present; otherwise it keeps its earlier value.
        /// The casts unbox directly, so a value of another type throws `InvalidCastException`.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("IsActivated"))
            {
                navigateToDashboard = (bool)parameters["IsActivated"];
                isUserActivated = (bool)parameters["IsActivated"];
                // The mere presence of "IsActivated" shows the welcome text, whatever its value.
                IsWelcomeTextVisible = true;
            }

            if (parameters.ContainsKey("UserName"))
            {
                userName = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("FirstName"))
            {
                firstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                lastName = (string)parameters["LastName"];
            }

            if (parameters.ContainsKey("EmailAddress"))
            {
                userEmail = (string)parameters["EmailAddress"];
            }

            if (parameters.ContainsKey("MobileNumber"))
            {
                userMobileNumber = (string)parameters["MobileNumber"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                seafarerID = (string)parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("IsFromDashboard"))
            {
                dashBoardLocal = (bool)parameters["IsFromDashboard"];
            }

            if (parameters.ContainsKey("CountryCode"))
            {
                countryCode = (string)parameters["CountryCode"];
            }

            if (parameters.ContainsKey("RecoverAccount"))
            {
                IsFromRecoverAccount = (bool)parameters["RecoverAccount"];
            }

            if (parameters.ContainsKey("UserBirthdate"))
            {
                BirthDate = (DateTime)parameters["UserBirthdate"];
            }

            // Runs after all parameters are read, so `dashBoardLocal` reflects the
            // "IsFromDashboard" parameter when it was supplied.
            if (dashBoardLocal)
            {
                ButtonLabel = _messageHelper.GetMessage("LANGUAGE_LABEL_004");
            }
            else
            {
                ButtonLabel = _messageHelper.GetMessage("LANGUAGE_LABEL_003");
            }
            BackButtonLabel = _messageHelper.GetMessage("LANGUAGE_LABEL_008");
            InstructionText = _messageHelper.GetMessage("LANGUAGE_LABEL_002");

            // null shows the back button and true hides it. false leaves `BackButtonVisibility`
            // unchanged, which is false unless it was set earlier.
            if (IsFromRecoverAccount != null)
            {
                if (IsFromRecoverAccount == true)
                {
                    BackButtonVisibility = false;
                }
            }
            else
            {
                BackButtonVisibility = true;
            }

            // `string.Concat` treats null as empty, so with no names supplied this yields the
            // LANGUAGE_LABEL_001 text followed by " " + " " + "!".
            WelcomeText = string.Concat(_messageHelper.GetMessage("LANGUAGE_LABEL_001"), " ", firstName, " ", lastName, "!");
        }

        /// <summary>
        /// Dependencies arrive through Prism's container. The constructor limits `Language` to
        /// "English" and logs a page-access event each time a view model is created.
        /// </summary>
        public SelectLanguageViewModel(INavigationService navigationService, IPinStorage pinStorage, IMessageHelper messageHelper, ISettings settings, ICrossMultilingualService crossMultilingualService)
        {
            _navigationService = navigationService;
            _pinStorage = pinStorage;
            _messageHelper = messageHelper;
            _settings = settings;
            _crossMultilingualService = crossMultilingualService;

            Language = new List<string>()
            {
                "English"
            };

            // add event tracking for select language page       
            Analytics.TrackEvent("Select language Page has been accessed");
        }

    }
}
