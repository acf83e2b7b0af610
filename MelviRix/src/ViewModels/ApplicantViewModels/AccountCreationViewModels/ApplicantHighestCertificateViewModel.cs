/*
 * Account-creation step where the applicant picks a highest certificate. On a forward arrival it
 * copies the applicant details passed in, then loads a certificate list, retrying for as long as
 * the user confirms. Choose opens a popup that receives the list; the choice comes back as a back
 * navigation carrying "SelectedDocumentTitle". Setting HighestCertificate re-evaluates Next, which
 * stays disabled until a title is set and then forwards all details plus the certificate's
 * DocumentId to UpdateAccount. Back returns the details to the previous page without the
 * certificate.
 */
using MelviRix.Entities.Document;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Helpers;
using MelviRix.Managers.Document;
using MelviRix.Models.Applicant.ApplicantCreation;
using PCLAppConfig;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Navigation.Xaml;
using Rg.Plugins.Popup.Services;

namespace MelviRix.ViewModels.ApplicantViewModels.AccountCreationViewModels
{
    public class ApplicantHighestCertificateViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected manager that GetDocumentList calls to fetch certificate documents.
        /// </summary>
        IDocumentManager _documentManager;

        public ApplicantHighestCertificateViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService,IDocumentManager documentManager)
            : base(navigationService, pageDialogService, messageHelperService)
        {
            _documentManager = documentManager;
        }

        bool _IsEntryHighestCertificateVisible;
        public bool IsEntryHighestCertificateVisible
        {
            get { return _IsEntryHighestCertificateVisible; }
            set { SetProperty(ref _IsEntryHighestCertificateVisible, value); }
        }

        string _HighestCertificate = string.Empty;
        public string HighestCertificate
        {
            get { return _HighestCertificate; }
            set 
            {
                SetProperty(ref _HighestCertificate, value);
                // Visible is true while the title is blank and false once a title is set, so the
                // two states switch over on every assignment.
                IsEntryHighestCertificateVisible = string.IsNullOrWhiteSpace(_HighestCertificate);
                // Makes any button bound to NextCommand query CanExecuteNextCommand again. The
                // field initializer assigns the backing field directly, so this line does not run
                // during construction.
                NextCommand.RaiseCanExecuteChanged();
            }
            
        }

        bool _IsNextButtonEnabled;
        public bool IsNextButtonEnabled
        {
            get { return _IsNextButtonEnabled; }
            set { SetProperty(ref _IsNextButtonEnabled, value); }
        }

        DocumentsEntity _ListOfCertficates;
        public DocumentsEntity ListOfCertficates
        {
            get { return _ListOfCertficates; }
            set { SetProperty(ref _ListOfCertficates, value); }
        }

        DelegateCommand _ChooseHighestCertificateCommand;
        public DelegateCommand ChooseHighestCertificateCommand => _ChooseHighestCertificateCommand ?? (_ChooseHighestCertificateCommand = new DelegateCommand(ExecuteChooseHighestCertificateCommand));
        void ExecuteChooseHighestCertificateCommand()
        {
            var param = new NavigationParameters();
            // The whole list entity is handed to the popup. Until loading succeeds, it is the
            // empty entity created in GetDocumentList.
            param.Add("ContainerDocumentTitle", ListOfCertficates);
            // OnNavigatedTo checks this same key on the return trip to decide whether a selection
            // came from this popup.
            param.Add("IsFromApplicantCreationHighestCertificate", true);
            NavigationService.PushPopupPageAsync("DocumentTitlePopUp", param,false);
        }

        DelegateCommand _NextCommand;
        public DelegateCommand NextCommand => _NextCommand ?? (_NextCommand = new DelegateCommand(ExecuteNextCommand,CanExecuteNextCommand));

        /// <summary>
        /// Returns true only for a non-blank title. Because HighestCertificate is only ever set
        /// from Certificate.DocumentTitle or to empty, an enabled Next implies Certificate is
        /// non-null.
        /// </summary>
        bool CanExecuteNextCommand()
        {
            if (!string.IsNullOrWhiteSpace(HighestCertificate))
                return true;

            return false;
        }

        void ExecuteNextCommand()
        {
            var param = new NavigationParameters();
            param.Add("IsNewApplicant", IsNewApplicant);
            param.Add("ApplicantFirstName", FirstName);
            param.Add("ApplicantLastName", LastName);
            // Only the certificate's DocumentId is forwarded, not its title.
            param.Add("ApplicantHighestCertificateId", Certificate.DocumentId);
            param.Add("ApplicantNationality", ApplicantNationality);
            // The key is spelled "ApplicanBirthDate". It must match exactly on the receiving page,
            // just as this page reads that spelling.
            param.Add("ApplicanBirthDate", BirthDate);
            param.Add("ApplicantMaritalStatusId", MaritalStatusId);
            param.Add("ApplicantSex", Sex);

            // The middle name is sent only when it is non-blank. It is empty when none arrived,
            // because OnNavigatedTo stores string.Empty in that case.
            if(!string.IsNullOrWhiteSpace(MiddleName))
                param.Add("ApplicantMiddleName", MiddleName);

            NavigationService.NavigateAsync("UpdateAccount", param);
        }

        DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        async void ExecuteBackCommand()
        {
            var param = new NavigationParameters();
            // The new-applicant flag is sent back under the key "IsApplicant", not
            // "IsNewApplicant". MiddleName and Certificate are not included.
            param.Add("IsApplicant", IsNewApplicant);
            param.Add("ApplicantFirstName", FirstName);
            param.Add("ApplicantLastName", LastName);
            param.Add("ApplicantNationality", ApplicantNationality);
            param.Add("ApplicanBirthDate", BirthDate);
            param.Add("ApplicantMaritalStatusId", MaritalStatusId);
            param.Add("ApplicantSex", Sex);

            await NavigationService.GoBackAsync(param);
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Only assigned on back arrivals, and always given a non-null value just before it is
        /// read.
        /// </summary>
        public bool? IsFromApplicantCreationHighestCertificate { get; set; }

        public bool IsNewApplicant { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public CountryEntity ApplicantNationality { get; set; }
        public DateTime BirthDate { get; set; }
        public int MaritalStatusId { get; set; }
        public string Sex { get; set; }
        public DocumentEntity Certificate { get; set; }

        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Back arrivals skip the reset and reload below, so the fields loaded earlier are
            // kept. Example: the popup returns true with a selected document, so Certificate is
            // set, HighestCertificate becomes its title and Next is enabled. A return without the
            // flag key, such as coming back from UpdateAccount, clears HighestCertificate and
            // disables Next.
            if (NavigationMode == NavigationMode.Back)
            {
                if(parameters.ContainsKey("IsFromApplicantCreationHighestCertificate"))
                {
                    IsFromApplicantCreationHighestCertificate = (bool)parameters["IsFromApplicantCreationHighestCertificate"];
                }
                else
                {
                    IsFromApplicantCreationHighestCertificate = false;
                }

                // Always true here, because both branches above assign a value.
                if(IsFromApplicantCreationHighestCertificate.HasValue)
                {
                    if(IsFromApplicantCreationHighestCertificate.Value == true)
                    {
                        if(parameters.ContainsKey("SelectedDocumentTitle"))
                        {
                            Certificate = (DocumentEntity)parameters["SelectedDocumentTitle"];
                        }

                        // If the popup sent no "SelectedDocumentTitle", any earlier Certificate is
                        // kept and its title is restored.
                        if(Certificate != null)
                        {
                            HighestCertificate = Certificate.DocumentTitle;
                        }
                        
                    }
                    else
                    {
                        HighestCertificate = string.Empty;
                    }
                }
                return;
            }

            // A forward arrival resets these two values, so flags from an earlier visit do not
            // carry over.
            IsNewApplicant = false;
            IsEntryHighestCertificateVisible = true;
            if(parameters.ContainsKey("IsNewApplicant"))
            {
                IsNewApplicant = (Boolean)parameters["IsNewApplicant"];
            }

            if(parameters.ContainsKey("ApplicantFirstName"))
            {
                FirstName = (String)parameters["ApplicantFirstName"];
            }

            if(parameters.ContainsKey("ApplicantLastName"))
            {
                LastName = (String)parameters["ApplicantLastName"];
            }

            if(parameters.ContainsKey("ApplicantMiddleName"))
            {
                MiddleName = (String)parameters["ApplicantMiddleName"];
            }
            else
            {
                // Explicitly cleared so that a middle name from an earlier visit does not leak
                // into ExecuteNextCommand.
                MiddleName = string.Empty;
            }

            if(parameters.ContainsKey("ApplicantNationality"))
            {
                ApplicantNationality = (CountryEntity)parameters["ApplicantNationality"];
            }

            if(parameters.ContainsKey("ApplicanBirthDate"))
            {
                BirthDate = (DateTime)parameters["ApplicanBirthDate"];
            }

            if(parameters.ContainsKey("ApplicantMaritalStatusId"))
            {
                MaritalStatusId = (int)parameters["ApplicantMaritalStatusId"];
            }

            if(parameters.ContainsKey("ApplicantSex"))
            {
                Sex = (string)parameters["ApplicantSex"];
            }
            
            // GetDocumentList also clears IsBusy itself before every alert, so the busy indicator
            // does not cover the dialogs.
            IsBusy = true;
                await GetDocumentList();
            IsBusy = false;
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
        }


        /// <summary>
        /// Each pass fetches the list with argument 4. A null response or status 100 or 2 shows an
        /// OK/CANCEL alert: OK returns true and repeats the request, while CANCEL ends the loop
        /// with the list left empty. A response status of 0 stores the result and stops the loop.
        /// Any other status shows a message, resets navigation to LoginUserTypeOptions and stops
        /// the loop.
        /// </summary>
        async Task GetDocumentList()
        {
            bool isBackHandler = false;
            // Starts as an empty entity so the popup receives a non-null list even when every
            // attempt fails.
            ListOfCertficates = new DocumentsEntity();
            do
            {
                var listOfCertificateResult = await _documentManager.GetListDocuments(4);
                if (listOfCertificateResult.response == null)
                {
                    IsBusy = false;
                    isBackHandler = await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK", "CANCEL");
                }
                else
                {
                    // Success is read from response.StatusCode, while the 100 and 2 branches test
                    // the result's own StatusCode property.
                    if(listOfCertificateResult.response.StatusCode == 0)
                    {
                        isBackHandler = false;
                        ListOfCertficates = listOfCertificateResult;
                    }
                    else if (listOfCertificateResult.StatusCode == 100)
                    {
                        IsBusy = false;
                        isBackHandler = await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), "OK", "CANCEL");
                    }
                    else if(listOfCertificateResult.StatusCode == 2)
                    {
                        IsBusy = false;
                        isBackHandler = await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), "OK", "CANCEL");
                    }
                    else
                    {
                        IsBusy = false;
                        isBackHandler = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, "Please try again later", "OK");
                        // The absolute URI replaces the whole navigation stack with
                        // LoginUserTypeOptions.
                        await NavigationService.NavigateAsync("/LoginUserTypeOptions");
                    }     
                }
                
            } while (isBackHandler);
        }
    }
}
