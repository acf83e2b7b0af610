/*
 * Collects an applicant's first, last and optional middle name and hands them to the nationality
 * step of account creation. Each arrival on the page clears the names and reads the IsApplicant
 * flag from the incoming parameters. Changing the first or last name re-checks the Next command,
 * which stays disabled until the value helper finds both non-empty. Next and Back both pass
 * IsApplicant on, so the flag travels through the flow in both directions.
 */
using MelviRix.Helpers;
using MelviRix.Helpers.ValueHelpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;

namespace MelviRix.ViewModels.ApplicantViewModels.AccountCreationViewModels
{
    public class ApplicantNameCreationViewModel : BaseViewModel
    {
        /// <summary>
        /// Decides what counts as an empty name when enabling Next.
        /// </summary>
        IValueHelper _valueHelper;

        public ApplicantNameCreationViewModel(INavigationService navigationService,
                              IPageDialogService pageDialogService,
                              IMessageHelper messageHelperService, IValueHelper valueHelper)
                              : base(navigationService, pageDialogService, messageHelperService)
        {
            _valueHelper = valueHelper;
        }

        /// <summary>
        /// Set only from incoming navigation parameters and forwarded unchanged by both commands.
        /// </summary>
        public bool IsApplicant { get; set; }

        #region --- Public properties ---

        private string _ApplicantFirstName;
        public string ApplicantFirstName
        {
            set
            {
                SetProperty(ref _ApplicantFirstName, value);
                // Lets a bound button refresh its enabled state; reading NextCommand here also
                // creates the command if it does not exist yet.
                NextCommand.RaiseCanExecuteChanged();
            }
            get { return _ApplicantFirstName; }
        }

        private string _ApplicantLastName;
        public string ApplicantLastName
        {
            set
            {
                SetProperty(ref _ApplicantLastName, value);
                NextCommand.RaiseCanExecuteChanged();
            }
            get { return _ApplicantLastName; }
        }

        private string _ApplicantMiddleName;
        public string ApplicantMiddleName
        {
            set
            {
                // Does not re-check Next, because the middle name has no effect on whether Next is
                // allowed.
                SetProperty(ref _ApplicantMiddleName, value);
            }
            get { return _ApplicantMiddleName; }
        }

        private bool _IsNextButtonEnabled;
        public bool IsNextButtonEnabled
        {
            set { SetProperty(ref _IsNextButtonEnabled, value); }
            get { return _IsNextButtonEnabled; }
        }

        #endregion

        #region --- Public Commands ---

        private DelegateCommand _NextCommand;
        public DelegateCommand NextCommand => _NextCommand ?? (_NextCommand = new DelegateCommand(ExecuteNextCommand, CanExecuteNextCommand));

        bool CanExecuteNextCommand()
        {
            // For example, first "Ana" and last "" gives false, so Next stays disabled until a
            // last name is typed.
            if (_valueHelper.IsStringEmpty(ApplicantFirstName) || _valueHelper.IsStringEmpty(ApplicantLastName))
            {
                return false;
            }
            return true;
        }

        async void ExecuteNextCommand()
        {
            IsBusy = true;

            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("ApplicantFirstName", ApplicantFirstName);
            navigationParameters.Add("ApplicantLastName", ApplicantLastName);
            navigationParameters.Add("IsApplicant", IsApplicant);

            // A blank or whitespace-only middle name such as "  " is left out entirely, so the
            // next page must check for the key rather than expect an empty value.
            if (!string.IsNullOrWhiteSpace(ApplicantMiddleName))
            {
                navigationParameters.Add("ApplicantMiddleName", ApplicantMiddleName);
            }

            await Task.Delay(200);

            // IsBusy stays true through the pause and the navigation call and is cleared only
            // after both complete.
            await NavigationService.NavigateAsync("ApplicantNationalityCreation", navigationParameters);

            IsBusy = false;
        }
        #endregion

        #region --- Overrides ---
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));
        private DelegateCommand _BackCommand;

        void ExecuteBackCommand()
        {
            var parameters = new NavigationParameters();
            // Returns the flag so the previous page can keep the same applicant mode.
            parameters.Add("IsApplicant", IsApplicant);

            NavigationService.GoBackAsync(parameters);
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

            // Clearing the names here also disables Next through the setters, so every visit
            // starts with an empty form.
            ApplicantFirstName = string.Empty;
            ApplicantLastName = string.Empty;
            ApplicantMiddleName = string.Empty;

            // When the key is absent, IsApplicant keeps whatever value it held before.
            if (parameters.ContainsKey("IsApplicant"))
            {
                IsApplicant = (bool)parameters["IsApplicant"];
            }
        }
        #endregion

    }
}
