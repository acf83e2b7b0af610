/*
 * First step of applicant account creation. Each time the page is navigated to, it sets two fixed
 * disclaimer texts and captures the incoming "IsApplicant" flag. Next passes that flag unchanged
 * to ApplicantNameCreation. Back navigates to LoginUserTypeOptions with no parameters.
 */
using MelviRix.Helpers;
using PCLAppConfig;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;

namespace MelviRix.ViewModels.ApplicantViewModels.AccountCreationViewModels
{
    public class ApplicantDisclaimerCreationViewModel : BaseViewModel
    {
        public ApplicantDisclaimerCreationViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService)
            : base(navigationService, pageDialogService, messageHelperService)
        {

        }

        string _lblApplicantCreationDisclaimer;
        public string lblApplicantCreationDisclaimer

        {
            get { return _lblApplicantCreationDisclaimer; }
            set { SetProperty(ref _lblApplicantCreationDisclaimer, value); }
        }

        string _lblApplicantCreationDisclaimer2;
        public string lblApplicantCreationDisclaimer2

        {
            get { return _lblApplicantCreationDisclaimer2; }
            set { SetProperty(ref _lblApplicantCreationDisclaimer2, value); }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so it is not meant for live binding. It
        /// stays false until an "IsApplicant" parameter arrives.
        /// </summary>
        public Boolean IsApplicant { get; set; }

        DelegateCommand _NextCommand;
        public DelegateCommand NextCommand => _NextCommand ?? (_NextCommand = new DelegateCommand(ExecuteNextCommand));

        void ExecuteNextCommand()
        {
            var param = new NavigationParameters();
            // The flag is forwarded as-is, so it needs to have been set in OnNavigatingTo first.
            param.Add("IsApplicant", IsApplicant);

            // Relative URI, so ApplicantNameCreation is pushed onto the current stack. The call is
            // not awaited.
            NavigationService.NavigateAsync("ApplicantNameCreation",param);
        }

        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Uses forward navigation to a named page rather than GoBackAsync, so LoginUserTypeOptions
        /// is pushed as a new page.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var param = new NavigationParameters();
            await NavigationService.NavigateAsync("LoginUserTypeOptions",param);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // The texts are reassigned on every navigation to this page, not once in the
            // constructor.
            lblApplicantCreationDisclaimer = "By creating a non-existing acount, you would be able to manage your personal information, search and apply for available job, and track your applicant status.";
            lblApplicantCreationDisclaimer2 = "We'll help you out creating a new account in a few easy steps.";

            // When the key is absent, IsApplicant keeps its previous value, which is false on the
            // first visit.
            if (parameters.ContainsKey("IsApplicant"))
            {
                // Unboxing requires the stored value to be a bool; any other type throws.
                IsApplicant = (Boolean)parameters["IsApplicant"];
            }
        }
    }
}
