/*
 * Receives the newly created applicant model when the page is navigated to, shows its ID as a
 * sentence and saves the bare ID in settings under "SeafarerID". When the user submits, the same
 * model is passed on to the Walkthrough page together with a profile picture name and a
 * new-applicant flag. OnNavigatingTo must have received "ApplicantCreationModel" before Submit
 * runs; otherwise ApplicantCreatedContent is still null when it is forwarded.
 */
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Models.Applicant.ApplicantCreation;
using Plugin.Connectivity.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.ApplicantViewModels.AccountCreationViewModels
{
    public class ApplicantCreatedInfoViewModel : BaseViewModel
    {
        /// <summary>
        /// Settings store, injected by the container; this page only writes the "SeafarerID" key to
        /// it.
        /// </summary>
        ISettings _settings;
        public ApplicantCreatedInfoViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ISettings settings) : base(navigationService, pageDialogService)
        {
            _settings = settings;
        }

        /// <summary>
        /// Bound display text, not the raw ID; the raw ID is read from ApplicantCreatedContent.
        /// </summary>
        string _ApplicantID;
        public string ApplicantID

        {
            get { return _ApplicantID; }
            set { SetProperty(ref _ApplicantID, value); }
        }

        ApplicantCreationModel _ApplicantCreatedContent;
        public ApplicantCreationModel ApplicantCreatedContent
        {
            get { return _ApplicantCreatedContent; }
            set { SetProperty(ref _ApplicantCreatedContent, value); }

        }

        DelegateCommand _SubmitCommand;
        public DelegateCommand SubmitCommand =>
            _SubmitCommand ?? (_SubmitCommand = new DelegateCommand(ExecuteSubmitCommand));

        void ExecuteSubmitCommand()
        {
            var param = new NavigationParameters();
            // The keys "ProfilePicture", "IsNewApplicant" and "ApplicantCreationModel" must match
            // what the Walkthrough page reads; ApplicantCreatedContent goes under the same key
            // this page received it by.
            param.Add("ProfilePicture", "user5.png");
            param.Add("IsNewApplicant", true);
            param.Add("ApplicantCreationModel", ApplicantCreatedContent);
            // The leading slash makes this an absolute Prism URI, so the navigation stack is reset
            // to Walkthrough. The call is not awaited.
            NavigationService.NavigateAsync("/Walkthrough", param);
          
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

            // If the key is missing, nothing is updated: ApplicantID stays as it was and no
            // setting is written.
            if (parameters.ContainsKey("ApplicantCreationModel"))
            {
                ApplicantCreatedContent = new ApplicantCreationModel();
                // The cast requires the parameter value to be an ApplicantCreationModel; any other
                // type throws.
                ApplicantCreatedContent = (ApplicantCreationModel)parameters["ApplicantCreationModel"];
                // The displayed text is a whole sentence; for ID 123 it is "Your ID is 123.".
                // The stored "SeafarerID" value is the bare ID.
                ApplicantID = $"Your ID is {ApplicantCreatedContent.ApplicantID}.";
                // The ID is stored as a string through interpolation, so a numeric ID 123 is saved
                // as "123".
                _settings.SetValue("SeafarerID", $"{ApplicantCreatedContent.ApplicantID}");
            }
        }
    }
}
