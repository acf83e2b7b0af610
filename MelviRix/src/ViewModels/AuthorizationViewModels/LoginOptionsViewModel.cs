/*
 * Offers the entry choices for the login flow: log in, register, or go back. Each command is
 * created on first read and reused. The log-in and register commands pass a fixed IsApplicant =
 * true to the page they open through Prism navigation. IsApplicant itself is filled only from an
 * incoming navigation parameter in OnNavigatingTo. Constructing the view model records an App
 * Center analytics event.
 */
using MelviRix.Helpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using Microsoft.AppCenter.Analytics;
using System.Threading.Tasks;

namespace MelviRix.ViewModels.AuthorizationViewModels
{
    public class LoginOptionsViewModel : BaseViewModel
    {

        private bool _IsApplicant;
        /// <summary>
        /// Set from the incoming navigation parameter; the commands here do not read it.
        /// </summary>
        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }

        private DelegateCommand _LoginCommand;
        /// <summary>
        /// Raises IsBusy, yields for 50 ms, then opens the Login page, and clears IsBusy only after
        /// that navigation task completes.
        /// </summary>
        public DelegateCommand LoginCommand => _LoginCommand ?? (_LoginCommand = new DelegateCommand(async () =>
                                               {
                                                   IsBusy = true;

                                                   await Task.Delay(50);

                                                   NavigationParameters navigationParams = new NavigationParameters();
                                                   navigationParams.Add("IsApplicant", true);

                                                   await NavigationService.NavigateAsync("Login", navigationParams);
                                                   IsBusy = false;
                                               }));


        private DelegateCommand _RegisterCommand;
        /// <summary>
        /// Opens the applicant disclaimer creation page without touching IsBusy.
        /// </summary>
        public DelegateCommand RegisterCommand => _RegisterCommand ?? (_RegisterCommand = new DelegateCommand(async () =>
                                               {
                                                   var navigationParams = new NavigationParameters();
                                                   navigationParams.Add("IsApplicant", true);
                                                   await NavigationService.NavigateAsync("ApplicantDisclaimerCreation", navigationParams);
                                               }));

        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(async () =>
                                               {
                                                   await NavigationService.GoBackAsync();
                                               }));




        /// <summary>
        /// Each instance built records one analytics event, so the event count follows how often
        /// this view model is constructed.
        /// </summary>
        public LoginOptionsViewModel(INavigationService navigationService,
                            IPageDialogService pageDialogService,
                            IMessageHelper messageHelperService) :
                             base(navigationService, pageDialogService, messageHelperService)
        {
            //AppCenter - Track Events
            Analytics.TrackEvent("Login Options Page has been accessed");
        }

        #region ------ Page  lifecycle ------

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

            // The value must be a boxed bool or the cast throws; without the key, IsApplicant
            // keeps its current value.
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }
        }

        #endregion ------ Page  lifecycle ------
    }
}
