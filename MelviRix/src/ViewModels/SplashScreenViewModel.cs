/*
 * Runs when the app first shows its splash page. It fills the shared DryIoc container with
 * navigation pages and services, applies the saved interface language, and then sends the user to
 * either a returning-user screen or the first-time login choice. OnNavigatedTo drives all of this
 * in a fixed order, because the IPinStorage it resolves and both pages it can navigate to are
 * registered inside RegisterType. The container is App.AppContainer, so every registration made
 * here is visible to the rest of the app, and most services are kept as one shared instance. The
 * only state the class keeps is the injected navigation service.
 */
using System;
using System.Linq;
using MelviRix.Managers.UserAuthentication;
using Prism.Navigation;
using System.Globalization;
using MelviRix.Managers.UserProfile;
using MelviRix.Entities;
using Plugin.Media.Abstractions;
using Plugin.FilePicker.Abstractions;
using MelviRix.Views;
using MelviRix.ViewModels;
using MelviRix.Helpers.DeviceHelper;
using MelviRix.Helpers.PermissionsHelper;
using MelviRix.Views.Profile;
using MelviRix.Helpers;
using MelviRix.Resources;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Toast;
using ReactiveUI;
using System.Reactive.Linq;
using MelviRix.Helpers.ValueHelpers;
using MelviRix.ViewModels.ProfileViewModels;
using Prism;
using Prism.Mvvm;
using Prism.Commands;
using Prism.Plugin.Popups;
using Rg.Plugins.Popup.Services;
using MelviRix.Views.Applicant.Menus;
using MelviRix.Helpers.HelpInfoHelper;
using MelviRix.Views.PopUp;
using MelviRix.ViewModels.PopUpViewModels;
using Prism.Events;
using Plugin.Multilingual;
using MelviRix.Common.Settings;
using DryIoc;
using Prism.DryIoc;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Only OnNavigatedTo is overridden, so the start-up work happens when Prism navigates to the
    /// splash page, not when Prism constructs the view model.
    /// </summary>
    public class SplashScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// Supplied through Prism's constructor injection and used once, for the absolute
        /// navigation that leaves the splash page.
        /// </summary>
        INavigationService _navigationService;
        
        public SplashScreenViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

        }

        /// <summary>
        /// It has to return void to override the base hook, which makes it async void. Prism cannot
        /// await it, so an exception from Resolve, the culture lookup or NavigateAsync is raised on
        /// the captured synchronization context and is not returned to the navigation call that
        /// triggered this method.
        /// </summary>
        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // This call has to come before both Resolve calls and before either navigation.
            // IPinStorage and the RememberedUser and LoginUserTypeOptions pages are registered
            // inside RegisterType, so resolving or navigating earlier would find nothing. It runs
            // each time the page is navigated to, not only on the first arrival.
            RegisterType();

            // RegisterType does not register ISettings, so the container must already hold a
            // mapping for it when this line runs.
            var localStorage = App.AppContainer.Resolve<ISettings>();

            // This is the language saved on an earlier run. Null or empty means none was chosen,
            // and the branch below falls back to English.
            string userLanguage = localStorage.RetrieveUserLanguage();
            if (String.IsNullOrEmpty(userLanguage))
            {

                // Takes the first neutral culture (a language without a region, such as en) whose
                // English name contains "English". String.Contains is an ordinal, case-sensitive
                // substring test, so the list order decides when several names match. First throws
                // InvalidOperationException if none match.
                CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.NeutralCultureInfoList.ToList().
                                        First(element => element.EnglishName.Contains("English"));

                // Assigning AppResources.Culture points the resource class at the same culture, so
                // localized strings looked up after this point come from that language's
                // resources.
                AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
            }
            else
            {
                // The stored value is matched as a substring of each neutral culture's English
                // name, with the same case. For example, a stored "Spanish" selects the neutral
                // culture whose EnglishName is "Spanish". A stored "spanish" matches nothing, so
                // First throws and the method stops before any navigation happens.
                CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.NeutralCultureInfoList.ToList().
                                     First(element => element.EnglishName.Contains(userLanguage));

                // This is the same assignment as in the English branch, so the resources follow
                // whichever culture was picked.
                AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
            }


            // Built for the login-choice branch only. The remembered-user branch below passes null
            // instead.
            NavigationParameters navParams = new NavigationParameters();
            // The FirstLoad flag, set to true, travels only to LoginUserTypeOptions, whose view
            // model can read it from the parameters it receives on arrival.
            navParams.Add("FirstLoad", true);

            // Resolves the LocalAccountStorage singleton mapped inside RegisterType. Every other
            // resolver of IPinStorage in the app gets this same instance.
            IPinStorage localAccountStorage = App.AppContainer.Resolve<IPinStorage>();
            // A non-empty stored user ID marks a device that has signed in before. Null or an
            // empty string sends the user to the login-type choice instead.
            if (!String.IsNullOrEmpty(localAccountStorage.RetrieveUserID()))
            {

                // The leading slash makes this an absolute navigation, so Prism replaces the whole
                // navigation stack and the splash page cannot be reached again with Back. The key
                // RememberedUser is the view's class name, which is the name
                // RegisterTypeForNavigation gives a page by default. Passing null for
                // useModalNavigation lets Prism pick the modality, and true animates the change.
                await _navigationService.NavigateAsync("/RememberedUser", null, null, true);
            }
            else
            {

                // Performs the same absolute stack reset as the other branch but also carries
                // FirstLoad. The key matches the LoginUserTypeOptions class registered in
                // RegisterType.
                await _navigationService.NavigateAsync("/LoginUserTypeOptions", navParams, null, true);
            }

        }

        /// <summary>
        /// Maps every page to its view model and every service interface to its implementation in
        /// App.AppContainer. RegisterTypeForNavigation keys a page by its class name alone, so two
        /// views with the same class name in different namespaces would compete for one key. DryIoc
        /// builds constructor dependencies only when an object is first resolved, so the order of
        /// the Register calls below does not matter, provided all of them finish before anything is
        /// resolved.
        /// </summary>
        private void RegisterType()
        {
            // This page is reached with the key ApplicantDocumentList. Prism attaches the paired
            // view model when it creates the page.
            App.AppContainer.RegisterTypeForNavigation<Views.ApplicantDocument.ApplicantDocumentList, ApplicantDocumentViewModels.ApplicantDocumentListViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.ApplicantDocument.ApplicantDocumentAdd, ApplicantDocumentViewModels.ApplicantDocumentAddViewModel>();
            // Popup views are keyed and paired with view models in exactly the same way as full
            // pages.
            App.AppContainer.RegisterTypeForNavigation<DocumentTypesPopUp, DocumentTypesPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<DocumentTitlePopUp, DocumentTitlePopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<OfficePopUp, OfficePopUpViewModel>();
            // The view model's name is spelled differently from the view's. The pair is still
            // linked, because the generic arguments connect the two types directly rather than
            // through a naming convention.
            App.AppContainer.RegisterTypeForNavigation<SchoolInstitutionPopUp, SchoolInsititutionPopUpViewModel>();
            // The key is the bare class name ApplicantHighestCertificate. The AccountCreation
            // namespace plays no part in navigation.
            App.AppContainer.RegisterTypeForNavigation<Views.Applicant.AccountCreation.ApplicantHighestCertificate, ApplicantViewModels.AccountCreationViewModels.ApplicantHighestCertificateViewModel>();

            // The namespace ApplicantSeaServices and the class ApplicantSeaService differ by one
            // letter, and only the class name, ApplicantSeaService, becomes the key.
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.ApplicantSeaServices.ApplicantSeaService, ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels.ApplicantSeaServiceViewModel>();
            // This detail page and the add and edit pages below all live in the nested SeaService
            // namespace, but each is still reached by its class name alone.
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.ApplicantSeaServices.SeaService.ApplicantSeaServiceDetail, ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels.ApplicantSeaServiceDetailViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.ApplicantSeaServices.SeaService.AddApplicantSeaService, ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels.AddApplicantSeaServiceViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.ApplicantSeaServices.SeaService.EditApplicantSeaServiceDetail, ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels.EditApplicantSeaServiceDetailViewModel>();

            // The view model is written with its full namespace here. It names the same type the
            // MelviRix.ViewModels.PopUpViewModels using directive would reach.
            App.AppContainer.RegisterTypeForNavigation<MultiSelectVesselTypePopUp, MelviRix.ViewModels.PopUpViewModels.MultiSelectVesselTypePopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<RankPopUp, RankPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<FlagPopUp, FlagPopUpViewModel>();
            // The view and view model names differ (VesselEngineType against EngineType). The
            // generic arguments, not the names, tie them together.
            App.AppContainer.RegisterTypeForNavigation<VesselEngineTypePopUp, EngineTypePopUpViewModel>();

            // This on-shore experience list is registered next to the sea-service list because
            // both live in the ApplicantSeaServices view namespace. Its key is
            // ApplicantOnShoreExperience.
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.ApplicantSeaServices.ApplicantOnShoreExperience, ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels.ApplicantOnShoreExperienceViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.ApplicantSeaServices.OnShoreExperience.AddApplicantOnShoreExperience, ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels.AddApplicantOnShoreExperienceViewModel>();
            // The view model path starts at SeaService without the ViewModels prefix used two
            // lines above. It still binds, because this file sits in MelviRix.ViewModels, so
            // SeaService resolves to MelviRix.ViewModels.SeaService.
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.ApplicantSeaServices.OnShoreExperience.ApplicantOnShoreExperienceDetail, SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels.ApplicantOnShoreExperienceDetailViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.ApplicantSeaServices.OnShoreExperience.EditApplicantOnShoreExperience, SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels.EditApplicantOnShoreExperienceViewModel>();

            // OtherInformation and EditOtherInformation become two separate keys, one for the
            // display page and one for the edit page.
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.OtherInformationViews.OtherInformation, ProfileViewModels.OtherInformationViewModels.OtherInformationViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.OtherInformationViews.EditOtherInformation, ProfileViewModels.OtherInformationViewModels.EditOtherInformationViewModel>();
            // The view class sits in a namespace that carries its own name, which is why the full
            // Views.Profile prefix is written out. Its key is EditApplicantAddressInformation.
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.ApplicantAddressInformation.EditApplicantAddressInformation, ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels.EditApplicantAddressInformationViewModel>();
            // This key is ApplicantAddressInformation, the same text as the namespace that
            // contains the view. Only the class name counts for navigation.
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.ApplicantAddressInformation.ApplicantAddressInformation, ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels.ApplicantAddressInformationViewModel>();

            // Pairs the job tab container page with its view model. JobDetail, registered next, is
            // the page it opens for a single job.
            App.AppContainer.RegisterTypeForNavigation<Views.Applicant.Job.JobTabMenu, ViewModels.ApplicantViewModels.JobViewModels.JobTabMenuViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Applicant.Job.JobDetail, ViewModels.ApplicantViewModels.JobViewModels.JobDetailViewModel>();
            // The search popup for the job board. Its data comes from the job-board manager
            // registered as a singleton just below.
            App.AppContainer.RegisterTypeForNavigation<ApplicantSearchJobPopUp ,ApplicantSearchJobPopUpViewModel>();

            // Reuse.Singleton makes the container hand out one ApplicantJobBoardManager for its
            // whole lifetime, so any state the manager holds is seen by every job page that
            // resolves it.
            App.AppContainer.Register<MelviRix.Managers.Applicant.ApplicantJobBoard.IApplicantJobBoardManager, MelviRix.Managers.Applicant.ApplicantJobBoard.ApplicantJobBoardManager>(reuse: Reuse.Singleton);
            // The job-board API service is a singleton too. A manager that takes it through its
            // constructor keeps that one instance for the life of the container.
            App.AppContainer.Register<MelviRix.APIService.ApplicantService.ApplicantJobBoardService.IApplicantJobBoardApiService, MelviRix.APIService.ApplicantService.ApplicantJobBoardService.ApplicantJobBoardApiService>(reuse: Reuse.Singleton);


            // This and the following AccountCreation registrations make up the applicant sign-up
            // pages, each reached by its class name, such as ApplicantSexMaritalStatusCreation.
            App.AppContainer.RegisterTypeForNavigation<Views.Applicant.AccountCreation.ApplicantSexMaritalStatusCreation, ApplicantViewModels.AccountCreationViewModels.ApplicantSexMaritalStatusCreationViewModel>();

            App.AppContainer.RegisterTypeForNavigation<Views.Applicant.AccountCreation.ApplicantDisclaimerCreation, ApplicantViewModels.AccountCreationViewModels.ApplicantDisclaimerCreationViewModel>();

            // Name and nationality entry pages. NationalityPopUp, registered after them, is a
            // separate key that is opened as a popup.
            App.AppContainer.RegisterTypeForNavigation<Views.Applicant.AccountCreation.ApplicantNameCreation, ApplicantViewModels.AccountCreationViewModels.ApplicantNameCreationViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Applicant.AccountCreation.ApplicantNationalityCreation, ApplicantViewModels.AccountCreationViewModels.ApplicantNationalityCreationViewModel>();
            App.AppContainer.RegisterTypeForNavigation<NationalityPopUp, NationalityPopUpViewModel>();


            // The password step. ApplicantCreatedInfo, registered next, is its own key for the
            // page shown once an account exists.
            App.AppContainer.RegisterTypeForNavigation<Views.Applicant.AccountCreation.ApplicantPasswordCreation, ApplicantViewModels.AccountCreationViewModels.ApplicantPasswordCreationViewModel>();

            App.AppContainer.RegisterTypeForNavigation<Views.Applicant.AccountCreation.ApplicantCreatedInfo, ApplicantViewModels.AccountCreationViewModels.ApplicantCreatedInfoViewModel>();
            // This class name is the LoginUserTypeOptions key that OnNavigatedTo navigates to when
            // no user ID is stored.
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.LoginViews.LoginUserTypeOptions, ViewModels.AuthorizationViewModels.Login.LoginUserTypeOptionsViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.LoginOptions, AuthorizationViewModels.LoginOptionsViewModel>();
            // The three calendar appointment pages share a namespace but get three distinct keys:
            // CalendarAppointmentList, CalendarAppointmentDetails and CalendarAppointmentComments.
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarAppointmentList, CalendarViewModels.CalendarAppointmentListViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarAppointmentDetails, CalendarViewModels.CalendarAppointmentDetailsViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarAppointmentComments, CalendarViewModels.CalendarAppointmentCommentsViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.Login, AuthorizationViewModels.LoginViewModel>();
            // This class name is the RememberedUser key that OnNavigatedTo navigates to when a
            // user ID is stored.
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.RememberedUser, AuthorizationViewModels.RememberedUserViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.UserPin, AuthorizationViewModels.UserPinViewModel>();
            // The Dashboard and MenuDetail views sit directly under Views, so their keys are
            // simply Dashboard and MenuDetail.
            App.AppContainer.RegisterTypeForNavigation<Views.Dashboard, DashboardViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.MenuDetail, MenuDetailViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.SplashPinInput, SplashPinInputViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.UpdateAccount, AuthorizationViewModels.UpdateAccountViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.RecoverPassword, AuthorizationViewModels.RecoverPasswordViewModel>();
            // SelectLanguage and SelectLanguageDashboard further down are different classes, so
            // they are separate keys with separate view models.
            App.AppContainer.RegisterTypeForNavigation<Views.Settings.SelectLanguage, ViewModels.SettingsViewModels.SelectLanguageViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.MessageList, MessageListViewModel>();

            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.MessageDetail, MessageDetailViewModel>();
            // Next-of-kin pages are spread over the file: adding here, and sorting, editing, the
            // NextOfKin list and the detailed view further down. All of them rely on distinct
            // class names.
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.NextOfKinView.NextOfKinAdding, ProfileViewModels.NextOfKinViewModels.NextOfKinAddingViewModel>();

            App.AppContainer.RegisterTypeForNavigation<Views.Settings.PrivacyPolicy, PrivacyPolicyViewModel>();

            // The applicant menus and sidebar get their own view models in
            // ApplicantViewModels.MenusViewModels, separate from the Menu and SideBar pairs below.
            App.AppContainer.RegisterTypeForNavigation<ApplicantMainMenu, ApplicantViewModels.MenusViewModels.ApplicantMainMenuViewModel>();
            App.AppContainer.RegisterTypeForNavigation<ApplicantMenu, ApplicantViewModels.MenusViewModels.ApplicantMenuViewModel>();

            App.AppContainer.RegisterTypeForNavigation<Views.MainMenu, MainMenuViewModel>();
            // The key is Menu, from Views.TabMenu.Menu. No other view here may use that class
            // name, because its key would collide with this one.
            App.AppContainer.RegisterTypeForNavigation<Views.TabMenu.Menu, MenuViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.TabMenu.SideBar, ViewModels.MainMenuViewModels.SideBarViewModel>();
            App.AppContainer.RegisterTypeForNavigation<ApplicantSideBar, ApplicantViewModels.MenusViewModels.ApplicantSideBarViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Bot.SidebarBotView, ViewModels.BotViewModels.SidebarBotViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.PersonalDetails.PersonalDetails, PersonalDetailsViewModel>();
            // Payroll is registered from the Views.Menu namespace, while the other payroll pages
            // come from Views.Payroll. The key is still just Payroll.
            App.AppContainer.RegisterTypeForNavigation<Views.Menu.Payroll, PayrollViewModel>();

            // The PIN and password change pages below share the ChangePinPasswordViewModels
            // namespace. PINVerification is reached by its class name.
            App.AppContainer.RegisterTypeForNavigation<Views.ChangePinPassword.PINVerification, ViewModels.ChangePinPasswordViewModels.PINVerificationViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.ChangeProfilePicture.ChangeProfilePicture, ChangeProfilePictureViewModels.ChangeProfilePictureViewModel>();


            App.AppContainer.RegisterTypeForNavigation<Views.ChangePinPassword.ReplacePinPasswordSelection, ViewModels.ChangePinPasswordViewModels.ReplacePinPasswordSelectionViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.ChangePinPassword.ChangePin, ViewModels.ChangePinPasswordViewModels.ChangePinViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.ChangePinPassword.ChangePassword, ViewModels.ChangePinPasswordViewModels.ChangePasswordViewModel>();

            // BasicInformation is the read-only page. BasicInformationEditView, registered later,
            // is a separate key with its own view model.
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.BasicInformationView.BasicInformation, ViewModels.ProfileViewModels.BasicInformationViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.ContactInformation, ViewModels.ProfileViewModels.ContactInformationViewModel>();
            // These picker popups differ from CountryListPopUp and AirportListPopUp further down.
            // Each class is its own key paired with its own view model.
            App.AppContainer.RegisterTypeForNavigation<CountryCodePopUp, CountryCodePopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<CountriesPopUp, CountriesPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<AirportsPopUp, AirportsPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<CertificatePopUp, CertificatePopUpViewModel>();

            // The view class RemittanceStatus lives in a namespace of the same name, and its key
            // is RemittanceStatus.
            App.AppContainer.RegisterTypeForNavigation<Views.RemittanceStatus.RemittanceStatus, PayrollViewModels.RemittanceStatus.RemittanceStatusViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.Payslip, PayslipViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.PayslipDetail, PayslipDetailViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.ProvidentFund.ProvidentFund, ProvidentFundViewModel>();
            // PdfPage is its own key, so other pages can open it by name rather than through a
            // payroll-specific route.
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.PDFViewer.PdfPage, PdfPageViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.SocialSecurityPayment.SocialSecurityPayment, SocialSecurityPaymentViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.TaxReport.TaxReport, TaxReportViewModel>();
            // The four inbox playback pages are distinct classes and therefore four keys:
            // InboxVideoPlayback, InboxPhotoPlayback, InboxVideoPlaybackWv and
            // InboxVideoPlaybackNative.
            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.InboxVideoPlayback, InboxVideoPlaybackViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.InboxPhotoPlayback, InboxPhotoPlaybackViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.InboxVideoPlaybackWv, InboxVideoPlaybackWvViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.InboxVideoPlaybackNative, InboxVideoPlaybackNativeViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Settings.SelectLanguageDashboard, MelviRix.ViewModels.SettingsViewModels.SelectLanguageDashboardViewModel>();
            // The view model namespace is spelled WalkthoughViewModels. Pairing still works,
            // because it goes by the type given here.
            App.AppContainer.RegisterTypeForNavigation<Views.Walkthrough.Walkthrough, WalkthoughViewModels.WalkthroughViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Walkthrough.WalkthroughVideoPlaybackNative, WalkthoughViewModels.WalkthroughVideoPlaybackNativeViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.BankAccountDetail, BankAccountDetailViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.EditAddressInformation, EditAddressInformationViewModel>();
            // The document list and its filter and sorting popups are three keys that can be
            // opened independently.
            App.AppContainer.RegisterTypeForNavigation<Views.Document.DocumentList, ViewModels.DocumentViewModels.DocumentListViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Document.DocumentFilterPopup, ViewModels.DocumentViewModels.DocumentFilterPopupViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.NextOfKinView.NextOfKinSorting, ProfileViewModels.NextOfKinViewModels.NextOfKinSortingViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.BankAccount.BankAccountEditView, BankAccountEditViewViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Document.DocumentSortingPopup, DocumentSortingPopupViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.NextOfKinView.NextOfKinEditing, ProfileViewModels.NextOfKinViewModels.NextOfKinEditingViewModel>();
            // The conversation list, new-conversation, single-conversation and receipt-search
            // pages each get their own key and view model.
            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.ConversationList, ConversationListViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.AddConversation, AddConversationViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.Conversation, ConversationViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Inbox.ConversationReceiptSearch, ConversationReceiptSearchViewModel>();
            // The notification popups are registered like pages, so they are opened through the
            // navigation service by class name.
            App.AppContainer.RegisterTypeForNavigation<Views.Notification.NotificationPopup, NotificationPopupViewModel>();
            App.AppContainer.RegisterTypeForNavigation<NotificationPopUpIfInformationNotUpdated, PopUpViewModels.NotificationPopUpIfInformationNotUpdatedViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.AnnouncementList, AnnouncementListViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.AnnouncementDetail, AnnouncementDetailViewModel>();
            // BotViewer sits in Views.Authorization and is unrelated to SidebarBotView, which has
            // its own key.
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.BotViewer, AuthorizationViewModels.BotViewerViewModel>();
            App.AppContainer.RegisterTypeForNavigation<CopyMenuNumberPopUp, CopyMenuNumberPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<ForceContactUserInfoUpdatePopUp, ForceContactUserInfoUpdatePopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.PrivacyStatement, PrivacyStatementViewModel>();
            // The help popup and the help pages below are separate keys. ProfileStrengthHelpPopUp
            // is not in Views.Help, but it is still reached by its class name.
            App.AppContainer.RegisterTypeForNavigation<Views.Help.HelpPopUp, HelpPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<ProfileStrengthHelpPopUp, ProfileStrengthHelpPopUpViewModel>();

            App.AppContainer.RegisterTypeForNavigation<Views.Help.DocumentHelpView, DocumentHelpViewViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Help.ExperienceHelp, ExperienceHelpViewModel>();
            // These OTP pages are in Views.OTP and are keyed OneTimePassword, RegisteredMobile and
            // SeafarerID_OTP. The underscore is part of the last key.
            App.AppContainer.RegisterTypeForNavigation<Views.Authorization.AccountActivationInfo, AuthorizationViewModels.AccountActivationInfoViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.OTP.OneTimePassword, OTPViewModels.OneTimePasswordViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.OTP.RegisteredMobile, OTPViewModels.RegisteredMobileViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.OTP.SeafarerID_OTP, OTPViewModels.SeafarerID_OTPViewModel>();

            //Managers
            App.AppContainer.Register<MelviRix.APIService.UserForgotPinService.IUserForgotPinApiService, MelviRix.APIService.UserForgotPinService.UserForgotPinApiService>(reuse: Reuse.Singleton);
            // The forgot-PIN manager and its API service are both singletons, so the same pair of
            // instances serves every page that resolves them.
            App.AppContainer.Register<MelviRix.Managers.UserForgotPin.IUserForgotPinManager, MelviRix.Managers.UserForgotPin.UserForgotPinManager>(reuse: Reuse.Singleton);

            // The Realm database wrapper is a singleton, so every repository that asks for
            // IMobileRealmDatabase receives the same object.
            App.AppContainer.Register<MelviRix.Repository.Database.IMobileRealmDatabase, MelviRix.Repository.Database.MobileRealmDatabase>(reuse: Reuse.Singleton);                      
            // All repositories here are singletons and live as long as the container.
            App.AppContainer.Register<MelviRix.Repository.IConversationRepository, MelviRix.Repository.ConversationRepository>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Repository.IConversationMessageRepository, MelviRix.Repository.ConversationMessageRepository>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Repository.IConversationParticipantRepository, MelviRix.Repository.ConversationParticipantRepository>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Repository.IAnnouncementRepository, MelviRix.Repository.AnnouncementRepository>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Repository.INotificationRepository, MelviRix.Repository.NotificationRepository>(reuse: Reuse.Singleton);

            // The country finder is shared app-wide, so any lookup data it keeps is built once for
            // all its callers.
            App.AppContainer.Register<MelviRix.Common.CommonServices.Finder.Country.ICountryFinder, MelviRix.Common.CommonServices.Finder.Country.CountryFinder>(reuse: Reuse.Singleton);

            // One mapper instance serves every caller that converts between service objects and
            // entities.
            App.AppContainer.Register<MelviRix.Common.Mapper.IServiceEntityMapper, MelviRix.Common.Mapper.ServiceEntityMapper>(reuse: Reuse.Singleton);
            // The dialog and toast service is kept as a single instance in the container and
            // shared by every view model that resolves IUserDialogService.
            App.AppContainer.Register<MelviRix.Common.Toast.IUserDialogService, MelviRix.Common.Toast.UserDialogService>(reuse: Reuse.Singleton);
            // One push-notification registration service per container, shared by every resolver.
            App.AppContainer.Register<MelviRix.PushNotification.Services.INotificationRegistrationService, MelviRix.PushNotification.Services.NotificationRegistrationService>(reuse: Reuse.Singleton);

            //SeafarerProfileView
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.AddressInformation, ViewModels.ProfileViewModels.AddressInformationViewModel>();
            // Pages under Views.Profile still use only their class name as the key, here
            // BasicInformationEditView.
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.BasicInformationView.BasicInformationEditView, ProfileViewModels.BasicInformationViewModels.BasicInformationEditViewModel>();
            // The key EditContactInformationView is separate from ContactInformation, which was
            // registered earlier.
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.ContactInformationViews.EditContactInformationView, ViewModels.ProfileViewModels.ContactInformationViewModels.ContactInformationEditViewModel>();
            // The personal ID pages become the keys Personal_IDDetailedView, Personal_IDEditView
            // and Personal_IDListView, underscores included.
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.PersonalIDViews.Personal_IDDetailedView, ProfileViewModels.PersonalIDViewModels.Personal_IDDetailedViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.PersonalIDViews.Personal_IDEditView, ProfileViewModels.PersonalIDViewModels.Personal_IDEditViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.PersonalIDViews.Personal_IDListView, ProfileViewModels.PersonalIDViewModels.Personal_IDListViewModel>();
            // CountryListPopUp and AirportListPopUp are different classes from CountriesPopUp and
            // AirportsPopUp, so both sets of keys exist side by side.
            App.AppContainer.RegisterTypeForNavigation<Views.PopUp.CountryListPopUp, MelviRix.ViewModels.PopUpViewModels.CountryListPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.PopUp.AirportListPopUp, MelviRix.ViewModels.PopUpViewModels.AirportListPopUpViewModel>();
            // The key NextOfKin comes from the class Views.Profile.NextOfKin, not from the
            // Views.Profile.NextOfKinView namespace used for the adding, sorting and editing
            // pages.
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.NextOfKin, ViewModels.ProfileViewModels.NextOfKinViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Profile.NextOfKinDetailedView, ViewModels.ProfileViewModels.NextOfKinDetailedViewViewModel>();


            // Pairs the seafarer sea-service menu with its view model from MenuViewModels.
            App.AppContainer.RegisterTypeForNavigation<Views.Menu.SeafarerSeaServiceMenuView, MenuViewModels.SeafarerSeaServiceMenuViewModel>();
            // SeaService.SeaServicesViewModel resolves to MelviRix.ViewModels.SeaService, because
            // this file sits inside MelviRix.ViewModels.
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.SeaServicesView, SeaService.SeaServicesViewModel>();


            // SeaServiceDetailView is the detail page reached from SeaServicesView. Each has its
            // own key.
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.SeaServiceDetailView, SeaService.SeaServiceDetailViewModel>();

            // The NonSOLTAZO view keys come from the view class names, which differ from the view
            // model names (NonSOLTAZOSeaServiceView with NonSOLTAZOSeaServiceListViewModel).
            App.AppContainer.RegisterTypeForNavigation<Views.NonSOLTAZOSeaServiceView, ViewModels.NonSOLTAZOSeaServiceListViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.NonSOLTAZOSeaServiceDetail, ViewModels.NonSOLTAZOSeaServiceDetailViewModel>();

            // Only a view type is given, so no view model is paired here. Any binding context for
            // this page has to come from the view itself or from Prism's view-model locator
            // conventions.
            App.AppContainer.RegisterTypeForNavigation<Views.SeaService.TestTabGrialPage>();

            //APIService     
            App.AppContainer.Register<MelviRix.APIService.SeafarerExperienceService.ISeafarerExperienceApiService, MelviRix.APIService.SeafarerExperienceService.SeafarerExperienceApiService>();
            // Unlike most services in this method, this one is registered without a reuse
            // argument, so the container's default reuse applies. Under DryIoc's default rules
            // that is transient: a new instance on every resolve.
            App.AppContainer.Register<MelviRix.APIService.SeafarerExperienceService.INonSOLTAZOSeafarerExperienceApiService, MelviRix.APIService.SeafarerExperienceService.NonSOLTAZOSeafarerExperienceApiService>();

            //Managers           
            App.AppContainer.Register<MelviRix.Managers.SeafarerSeaService.ISeafarerSeaServiceManager, MelviRix.Managers.SeafarerSeaService.SeafarerSeaServiceManager>();            
            // Both sea-service managers have no reuse argument, so under default rules each
            // resolve builds a fresh manager and no state is shared between pages. The
            // home-allotment manager registered next is a singleton instead.
            App.AppContainer.Register<MelviRix.Managers.SeafarerSeaService.INonSOLTAZOSeafarerSeaServiceManager, MelviRix.Managers.SeafarerSeaService.NonSOLTAZOSeafarerSeaServiceManager>();
            // The home-allotment manager is a singleton, so its data survives moving between the
            // list, detail, add and edit pages registered below.
            App.AppContainer.Register<MelviRix.Managers.Payroll.HomeAllotment.IHomeAllotmentManager, MelviRix.Managers.Payroll.HomeAllotment.HomeAllotmentManager>(reuse: Reuse.Singleton);

            // This API service is a singleton as well, and it is registered after its manager.
            // Registration order does not matter, because DryIoc resolves it only when the manager
            // is first requested.
            App.AppContainer.Register<MelviRix.APIService.PayrollService.HomeAllotmentService.IHomeAllotmentApiService, MelviRix.APIService.PayrollService.HomeAllotmentService.HomeAllotmentApiService>( reuse: Reuse.Singleton);

            // The four home-allotment pages are reached as HomeAllotmentView,
            // HomeAllotmentDetailedView, HomeAllotmentAddView and HomeAllotmentEditView.
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.HomeAllotment.HomeAllotmentView, PayrollViewModels.HomeAllotment.HomeAllotmentViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.HomeAllotment.HomeAllotmentDetailedView, PayrollViewModels.HomeAllotment.HomeAllotmentDetailedViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.HomeAllotment.HomeAllotmentAddView, PayrollViewModels.HomeAllotment.HomeAllotmentAddViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Payroll.HomeAllotment.HomeAllotmentEditView, PayrollViewModels.HomeAllotment.HomeAllotmentEditViewModel>();


            //Helpers
            App.AppContainer.Register<MelviRix.Helpers.StringFormatHelper.IStringFormatterHelper, MelviRix.Helpers.StringFormatHelper.StringFormatterHelper>(reuse: Reuse.Singleton);
            // The value and help-information helpers are singletons, so every view model that
            // injects them shares one instance.
            App.AppContainer.Register<MelviRix.Helpers.ValueHelpers.IValueHelper, MelviRix.Helpers.ValueHelpers.ValueHelper>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Helpers.HelpInfoHelper.IHelpInformation, MelviRix.Helpers.HelpInfoHelper.HelpInformation>(reuse: Reuse.Singleton);

            //Calendar
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarExperience, CalendarViewModels.CalendarExperienceViewModel>();
            // The calendar pages and their pickers below are each keyed by class name, for example
            // CalendarCountryPopUp.
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarAddAppointment, CalendarViewModels.CalendarAddAppointmentViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarCountryPopUp, CalendarViewModels.CalendarCountryPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarTransactionPopUp, CalendarViewModels.CalendarTransactionPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarPersonPopUp, CalendarViewModels.CalendarPersonPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarCancelAppointment, CalendarViewModels.CalendarCancelAppointmentViewModel>();
            App.AppContainer.RegisterTypeForNavigation<Views.Calendar.CalendarAppointmentPopUp, CalendarViewModels.CalendarAppointmentPopUpViewModel>();
            // ConfirmationPopUp and the two appointment popups are registered in the calendar
            // group but come from the general PopUp namespaces, so any page can open them by key.
            App.AppContainer.RegisterTypeForNavigation<ConfirmationPopUp, ConfirmationPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<AppointmentActionPopUp, AppointmentActionPopUpViewModel>();
            App.AppContainer.RegisterTypeForNavigation<AppointmentReschedulePopUp, AppointmentReschedulePopUpViewModel>();


            //Helpers            
            App.AppContainer.Register<MelviRix.Helpers.PermissionsHelper.IPermissionHelper, MelviRix.Helpers.PermissionsHelper.PermissionHelper>(reuse: Reuse.Singleton);


            // The profile-strength manager and its API service form a singleton pair. A manager
            // that holds the service keeps one instance of it for the life of the container.
            App.AppContainer.Register<MelviRix.Managers.Applicant.ApplicantProfileStrength.IApplicantProfileStrengthManager, MelviRix.Managers.Applicant.ApplicantProfileStrength.ApplicantProfileStrengthManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.ApplicantService.ApplicantProfileStrengthService.IApplicantProfileStrengthApiService, MelviRix.APIService.ApplicantService.ApplicantProfileStrengthService.ApplicantProfileStrengthApiService>( reuse: Reuse.Singleton);

            // The applicant sea-service manager is a singleton, unlike the seafarer sea-service
            // managers above, which use the default reuse.
            App.AppContainer.Register<MelviRix.Managers.Applicant.ApplicantSeaService.IApplicantSeaServiceManager, MelviRix.Managers.Applicant.ApplicantSeaService.ApplicantSeaServiceManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantSeaService.IApplicantSeaServiceApiService, MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantSeaService.ApplicantSeaServiceApiService>(reuse: Reuse.Singleton);

            // The on-shore experience manager and API service are both singletons and live for the
            // container's lifetime.
            App.AppContainer.Register<MelviRix.Managers.Applicant.ApplicantExperience.ApplicantOnShoreExperience.IApplicantOnShoreExperienceManager, MelviRix.Managers.Applicant.ApplicantExperience.ApplicantOnShoreExperience.ApplicantOnShoreExperienceManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantOnShoreExperience.IApplicantOnShoreExperienceApiService, MelviRix.APIService.ApplicantService.ApplicantExperience.ApplicantOnShoreExperience.ApplicantOnShoreExperienceApiService>(reuse: Reuse.Singleton);

            // The API service this applicant-creation manager uses is registered further down
            // under APIServices. That is enough, because nothing is resolved until RegisterType
            // has finished.
            App.AppContainer.Register<MelviRix.Managers.Applicant.ApplicantCreation.IApplicantCreationManager, MelviRix.Managers.Applicant.ApplicantCreation.ApplicantCreationManager>(reuse: Reuse.Singleton);
            // The remittance manager and its API service are shared singletons.
            App.AppContainer.Register<MelviRix.Managers.RemittanceStatus.IRemittanceStatusManager, MelviRix.Managers.RemittanceStatus.RemittanceStatusManager>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.RemittanceStatusService.IRemittanceStatusApiService, MelviRix.APIService.RemittanceStatusService.RemittanceStatusApiService>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.Payroll.IPayslipManager, MelviRix.Managers.Payroll.PayslipManager>(reuse: Reuse.Singleton);
            // The implementing class is named ProvidentManager, not ProvidentFundManager. The
            // generic arguments map IProvidentFundManager to it directly.
            App.AppContainer.Register<MelviRix.Managers.ProvidentFund.IProvidentFundManager, MelviRix.Managers.ProvidentFund.ProvidentManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.BankAccount.IBankAccountManager, MelviRix.Managers.BankAccount.BankAccountManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.SocialSecurityPayment.ISocialSecurityPaymentManager, MelviRix.Managers.SocialSecurityPayment.SocialSecurityPaymentManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.TaxReport.ITaxReportManager, MelviRix.Managers.TaxReport.TaxReportManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.CommonService.ICommonServiceManager, MelviRix.Managers.CommonService.CommonServiceManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.Document.IDocumentManager, MelviRix.Managers.Document.DocumentManager>(reuse: Reuse.Singleton);
            // Conversation and conversation-message managers are separate singletons, so each
            // keeps its own single instance.
            App.AppContainer.Register<MelviRix.Managers.Conversation.IConversationManager, MelviRix.Managers.Conversation.ConversationManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.Conversation.IConversationMessageManager, MelviRix.Managers.Conversation.ConversationMessageManager>(reuse: Reuse.Singleton);

            // Announcement and feedback managers are singletons, each backed by an API service
            // registered in the APIServices group below.
            App.AppContainer.Register<MelviRix.Managers.IAnnouncementManager, MelviRix.Managers.AnnouncementManager>(reuse: Reuse.Singleton);

            App.AppContainer.Register<MelviRix.Managers.Feedback.IFeedbackManager, MelviRix.Managers.Feedback.FeedbackManager>(reuse: Reuse.Singleton);

            //DataFinder
            App.AppContainer.Register<MelviRix.Common.CommonServices.Finder.DocumentType.IDocumentTypeFinder, MelviRix.Common.CommonServices.Finder.DocumentType.DocumentTypeFinder>(reuse: Reuse.Singleton);
            // Every finder in this group is a singleton, so each lookup list is served by one
            // shared object.
            App.AppContainer.Register<MelviRix.Common.CommonServices.Finder.CommonGenericFinder.ICommonFinder, MelviRix.Common.CommonServices.Finder.CommonGenericFinder.CommonFinder>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Common.CommonServices.Finder.Rank.IRankFinder, MelviRix.Common.CommonServices.Finder.Rank.RankFinder>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Common.CommonServices.Finder.VesselType.IVesselTypeFinder, MelviRix.Common.CommonServices.Finder.VesselType.VesselTypeFinder>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Common.CommonServices.Finder.Flag.IFlagFinder, MelviRix.Common.CommonServices.Finder.Flag.FlagFinder>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Common.CommonServices.Finder.VesselEngine.IVesselEngineFinder, MelviRix.Common.CommonServices.Finder.VesselEngine.VesselEngineFinder>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Common.CommonServices.Finder.OnShoreCategories.IOnShoreCategoryFinder, MelviRix.Common.CommonServices.Finder.OnShoreCategories.OnShoreCategoryFinder>(reuse: Reuse.Singleton);

            //APIServices
            App.AppContainer.Register<MelviRix.APIService.ApplicantService.ApplicantCreationService.IApplicantCreationApiService, MelviRix.APIService.ApplicantService.ApplicantCreationService.ApplicantCreationApiService>(reuse: Reuse.Singleton);            
            // The user API service and user-authentication manager are both singletons, so sign-in
            // state held by the manager is shared app-wide.
            App.AppContainer.Register<MelviRix.APIService.UserService.IUserApiService, MelviRix.APIService.UserService.UserApiService>(reuse: Reuse.Singleton);
            // The network connectivity checker is one shared instance for all callers.
            App.AppContainer.Register<MelviRix.Common.Network.INetworkConnectivity, MelviRix.Common.Network.NetworkConnectivity>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.UserAuthentication.IUserAuthenticationManager, MelviRix.Managers.UserAuthentication.UserAuthenticationManager>(reuse: Reuse.Singleton);
            // The profile API service and user-profile manager are singletons that live for the
            // container's lifetime.
            App.AppContainer.Register<MelviRix.APIService.ProfileService.IProfileApiService, MelviRix.APIService.ProfileService.ProfileApiService>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.UserProfile.IUserProfileManager, MelviRix.Managers.UserProfile.UserProfileManager>(reuse: Reuse.Singleton);

            // This is the IPinStorage mapping that OnNavigatedTo resolves right after RegisterType
            // returns. The LocalAccountStorage instance handed out here is the same one every
            // later resolver receives.
            App.AppContainer.Register<MelviRix.Common.LocalStorage.IPinStorage, MelviRix.Common.LocalStorage.LocalAccountStorage>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Common.CommonServices.IValidateService, MelviRix.Common.CommonServices.ValidateService>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Common.CommonServices.IStringHelper, MelviRix.Common.CommonServices.StringHelper>(reuse: Reuse.Singleton);
            // The message helper and the user-activation manager and API service are singletons.
            App.AppContainer.Register<MelviRix.Helpers.IMessageHelper, MelviRix.Helpers.MessageHelper>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.UserActivation.IUserActivationManager, MelviRix.Managers.UserActivation.UserActivationManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.UserActivationService.IUserActivationApiService, MelviRix.APIService.UserActivationService.UserActivationApiService>( reuse: Reuse.Singleton);

            // Device information is resolved as one shared instance.
            App.AppContainer.Register<MelviRix.Common.Utilities.DeviceUtilities.IDeviceInformation, MelviRix.Common.Utilities.DeviceUtilities.DeviceInformation>( reuse: Reuse.Singleton);

            // This multilingual service is a separate singleton, while OnNavigatedTo reads
            // CrossMultilingual.Current directly rather than going through it.
            App.AppContainer.Register<MelviRix.Helpers.ICrossMultilingualService, MelviRix.Helpers.CrossMultilingualService>( reuse: Reuse.Singleton);
            // Each API service from here to the notification manager is a singleton, mapped from
            // its interface to one implementation.
            App.AppContainer.Register<MelviRix.APIService.InboxService.IInboxApiService,MelviRix.APIService.InboxService.InboxApiService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.PayrollService.IPayslipApiService,MelviRix.APIService.PayrollService.PayslipApiService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.ProvidentFundService.IProvidentFundApiService,MelviRix.APIService.ProvidentFundService.ProvidentFundApiService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.CommonApiServices.ICommonApiService, MelviRix.APIService.CommonApiServices.CommonApiService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.AnnouncementService.IAnnouncementApiService,MelviRix.APIService.AnnouncementService.AnnouncementApiService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.FeedbackService.IFeedbackApiService,MelviRix.APIService.FeedbackService.FeedbackApiService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.BankAccountService.IBankAccountApiService, MelviRix.APIService.BankAccountService.BankAccountApiService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.SocialSecurityPaymentService.ISocialSecurityPaymentService, MelviRix.APIService.SocialSecurityPaymentService.SocialSecurityPaymentService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.TaxReportService.ITaxReportService, MelviRix.APIService.TaxReportService.TaxReportService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.DocumentService.IDocumentApiService,MelviRix.APIService.DocumentService.DocumentApiService>( reuse: Reuse.Singleton);
            // The conversation API service comes from the ConversionService namespace, and its
            // interface is mapped to ConversationApiService as written.
            App.AppContainer.Register<MelviRix.APIService.ConversionService.IConversationApiService, MelviRix.APIService.ConversionService.ConversationApiService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.Notification.INotificationManager, MelviRix.Managers.Notification.NotificationManager>( reuse: Reuse.Singleton);
            // The phone messaging service is a singleton shared by every resolver.
            App.AppContainer.Register<MelviRix.Common.CommonServices.PhoneMessaging.IPhoneMessagingService, MelviRix.Common.CommonServices.PhoneMessaging.PhoneMessagingService>( reuse: Reuse.Singleton);

            // The utilities API service and manager are singletons.
            App.AppContainer.Register<MelviRix.APIService.UtilitiesService.IUtilitiesApiService, MelviRix.APIService.UtilitiesService.UtilitiesApiService>( reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.Managers.Utilities.IUtilitiesManager, MelviRix.Managers.Utilities.UtilitiesManager>( reuse: Reuse.Singleton);

            // The device helper is a singleton. It is the same IDeviceHelper that the imported
            // Helpers.DeviceHelper namespace exposes.
            App.AppContainer.Register<MelviRix.Helpers.DeviceHelper.IDeviceHelper, MelviRix.Helpers.DeviceHelper.DeviceHelper>( reuse: Reuse.Singleton);

            // The calendar appointment manager and its API service are singletons backing the
            // calendar pages registered earlier.
            App.AppContainer.Register<MelviRix.Managers.CalendarAppointment.ICalendarAppointmentManager, MelviRix.Managers.CalendarAppointment.CalendarAppointmentManager>(reuse: Reuse.Singleton);
            App.AppContainer.Register<MelviRix.APIService.CalendarAppointmentService.ICalendarAppointmentApiService, MelviRix.APIService.CalendarAppointmentService.CalendarAppointmentApiService>(reuse: Reuse.Singleton);
            //CrossMedia
            App.AppContainer.Register<MelviRix.Helpers.IMediaPlugin, MelviRix.Helpers.MediaPlugin>( reuse: Reuse.Singleton);
            // The file picker helper is registered as a singleton next to the media plugin
            // wrapper, so each is one shared instance per container.
            App.AppContainer.Register<MelviRix.Helpers.IFilePickerHelper, MelviRix.Helpers.FilePickerHelper>(reuse: Reuse.Singleton);
        }   
    }
}
