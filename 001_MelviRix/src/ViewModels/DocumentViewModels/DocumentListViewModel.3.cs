using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Entities.Common;
using MelviRix.Entities.Document;
using MelviRix.Entities.Document.DocumentRequirement;
using MelviRix.Entities.Document.SeafarerRequirement;
using MelviRix.Entities.Vessel;
using MelviRix.Helpers;
using MelviRix.Lang;
using MelviRix.Lang.Helpers;
using MelviRix.PopUpPages;
using MelviRix.Repository.Services.Interface;
using MelviRix.Resx;
using Plugin.DeviceInfo;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Multilingual;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelviRix.ViewModels.DocumentViewModels
{
    public partial class DocumentListViewModel : BaseViewModel, INavigationAware
    {
        private void OrganizeCompliedValidItems()
        {
            var status = ServiceReqEntity.StatusCompliedSelected;
            var complied = new List<SeafarerDocumentStatusEntity>();

            // The current service wins over the planned one. A service counts only when it is both
            // selected and enabled.
            if (CurrentServiceReqEntity.ServiceSelected && CurrentServiceReqEntity.ServiceEnabled)
                complied = Document.SeafarerDocumentStatuses.Where(x => x.DocumentStatus == (int)SeafarerDocumentStatus.Valid && CurrentServiceReqEntity.ServiceSelected).ToList();
            else if (PlannedServiceReqEntity.ServiceSelected && PlannedServiceReqEntity.ServiceEnabled)
                complied = Document.SeafarerDocumentStatuses.Where(x => x.DocumentStatus == (int)SeafarerDocumentStatus.Valid && PlannedServiceReqEntity.ServiceSelected).ToList();
            else
                complied = new List<SeafarerDocumentStatusEntity>();

            // complied is only used as a flag. It is non-empty when a service applies and at least
            // one item is Valid. Every Valid item is then relabelled, not just those in complied.
            if (complied != null && complied.Count > 0)
            {
                for (int i = 0; i < Document.SeafarerDocumentStatuses.Count; i++)
                {
                    if (Document.SeafarerDocumentStatuses[i].DocumentStatus == (int)SeafarerDocumentStatus.Valid)
                    {
                        Document.SeafarerDocumentStatuses[i].DocumentItemStatus = "COMPLIED";
                        // Both branches use the same green colour. Only the label tells COMPLIED
                        // apart from VALID.
                        Document.SeafarerDocumentStatuses[i].DocumentStatusColor = Color.FromHex("#007500");

                    }
                }
            }
            else
            {
                // If no service applies or no item is Valid, Valid items go back to VALID. This
                // undoes an earlier COMPLIED label.
                for (int i = 0; i < Document.SeafarerDocumentStatuses.Count; i++)
                {
                    if (Document.SeafarerDocumentStatuses[i].DocumentStatus == (int)SeafarerDocumentStatus.Valid)
                    {
                        Document.SeafarerDocumentStatuses[i].DocumentItemStatus = "VALID";
                        Document.SeafarerDocumentStatuses[i].DocumentStatusColor = Color.FromHex("#007500");
                    }
                }
            }
        }

        private void SortData(string DocumentType)
        {

            // SortedDocument is always rebuilt. If SortNumber is outside 0 to 5, its statuses list
            // is never assigned here.
            SortedDocument = new SeafarerDocumentEntity();
            if (SortNumber == 0)
            {
                // Sort 0 is newest first by start date, with name as the tie-breaker. Only rows of
                // the given DocumentType are kept.
                SortedDocument.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.OrderByDescending(x => x.ValidityDateFrom).ThenBy(x => x.DocumentName).Where(t => t.DocumentType == DocumentType).ToList();
            }
            else if (SortNumber == 1)
            {
                // Items with no ValidityDateFrom are split off and added after the dated items,
                // sorted by name. With dates 3 Jan, null and 1 Jan, the result is 1 Jan, 3 Jan,
                // then the undated item.
                var NullableValuesSortAZ = Document.SeafarerDocumentStatuses.Where(x => x.ValidityDateFrom == null && x.DocumentType == DocumentType).OrderBy(x => x.DocumentName);
                var NotNullableValuesSortAZ = Document.SeafarerDocumentStatuses.Where(x => x.ValidityDateFrom != null && x.DocumentType == DocumentType).OrderBy(x => x.ValidityDateFrom).ThenBy(x => x.DocumentName);

                SortedDocument.SeafarerDocumentStatuses = new List<SeafarerDocumentStatusEntity>();
                SortedDocument.SeafarerDocumentStatuses.AddRange(NotNullableValuesSortAZ);
                SortedDocument.SeafarerDocumentStatuses.AddRange(NullableValuesSortAZ);
            }
            else if (SortNumber == 2)
            {
                SortedDocument.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.OrderByDescending(x => x.ValidityDateTo).ThenBy(x => x.DocumentName).Where(t => t.DocumentType == DocumentType).ToList();
            }
            else if (SortNumber == 3)
            {

                // This follows the same nulls-last rule as sort 1, applied to ValidityDateTo.
                var NullableValuesSortAZ = Document.SeafarerDocumentStatuses.Where(x => x.ValidityDateTo == null && x.DocumentType == DocumentType).OrderBy(x => x.DocumentName);
                var NotNullableValuesSortAZ = Document.SeafarerDocumentStatuses.Where(x => x.ValidityDateTo != null && x.DocumentType == DocumentType).OrderBy(x => x.ValidityDateTo).ThenBy(x => x.DocumentName);

                SortedDocument.SeafarerDocumentStatuses = new List<SeafarerDocumentStatusEntity>();
                SortedDocument.SeafarerDocumentStatuses.AddRange(NotNullableValuesSortAZ);
                SortedDocument.SeafarerDocumentStatuses.AddRange(NullableValuesSortAZ);

            }
            else if (SortNumber == 4)
            {
                SortedDocument.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.OrderBy(x => x.DocumentName).Where(t => t.DocumentType == DocumentType).ToList();
            }
            else if (SortNumber == 5)
            {
                SortedDocument.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.OrderByDescending(x => x.DocumentName).Where(t => t.DocumentType == DocumentType).ToList();
            }
        }

        private void FilterData(ServiceReqEntity  serviceReqEntity)
        {
            if(serviceReqEntity.StatusExpiredSelected == true && serviceReqEntity.StatusExpiredEnabled == true ||
               serviceReqEntity.StatusSoonToExpireSelected == true && serviceReqEntity.StatusSoonToExpireEnabled == true ||
               serviceReqEntity.StatusCompliedSelected == true && serviceReqEntity.StatusCompliedEnabled == true ||
               serviceReqEntity.StatusMissingSelected == true && serviceReqEntity.StatusMissingEnabled == true || 
               serviceReqEntity.StatusValidEnabled == true && serviceReqEntity.StatusValidSelected == true)
            {
                // Once any enabled status is selected, this replaces
                // Document.SeafarerDocumentStatuses itself, so the rows it drops stay gone for
                // every later sort or filter on Document. The gate above checks Selected together
                // with Enabled, but the predicate checks Selected only. A selected but disabled
                // status still matches rows once some other status passes the gate.
                Document.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.Where(x =>

                        (serviceReqEntity.StatusValidSelected && x.DocumentStatus == 0)
                     || (serviceReqEntity.StatusSoonToExpireSelected && x.DocumentStatus == 1)
                     || (serviceReqEntity.StatusExpiredSelected && x.DocumentStatus == 2)
                     || (serviceReqEntity.StatusMissingSelected && x.DocumentStatus == 3)
                     || (serviceReqEntity.StatusCompliedSelected && (x.DocumentStatus == 0 || x.DocumentStatus == 1))

                ).ToList();
            }

            if (serviceReqEntity.TypeCertificateSelected == true && serviceReqEntity.TypeCertificateEnabled == true ||
              serviceReqEntity.TypeEmploymentDocumentsSelected == true && serviceReqEntity.TypeEmploymentDocumentsEnabled == true ||
              serviceReqEntity.TypeCourseSelected == true && serviceReqEntity.TypeCourseEnabled == true ||
              serviceReqEntity.TypeOffshoreCourseSelected == true && serviceReqEntity.TypeOffshoreCourseEnabled == true ||
              serviceReqEntity.TypeCBTSelected == true && serviceReqEntity.TypeCBTEnabled == true ||
              serviceReqEntity.TypeInternalDocumentsSelected == true && serviceReqEntity.TypeInternalDocumentsEnabled == true ||
              serviceReqEntity.TypeMedicalSelected == true && serviceReqEntity.TypeMedicalEnabled == true ||
              serviceReqEntity.TypePassportSelected == true && serviceReqEntity.TypePassportEnabled == true ||
              serviceReqEntity.TypeSeamansBookSelected == true && serviceReqEntity.TypeSeamansBookEnabled == true ||
              serviceReqEntity.TypeSpecialCompetencySelected == true && serviceReqEntity.TypeSpecialCompetencyEnabled == true ||
              serviceReqEntity.TypeTestSelected == true && serviceReqEntity.TypeTestEnabled == true ||
              serviceReqEntity.TypeVisaSelected == true && serviceReqEntity.TypeVisaEnabled == true)
            {
                // This runs on the list already narrowed by status. A row must match a selected
                // status and also a selected type. Within each group one match is enough.
                Document.SeafarerDocumentStatuses = Document.SeafarerDocumentStatuses.Where(x =>

                      (serviceReqEntity.TypeCertificateSelected && x.TypeCode == "CER")
                   || (serviceReqEntity.TypeCBTSelected && x.TypeCode == "CBT")
                   || (serviceReqEntity.TypeCourseSelected && x.TypeCode == "CRS")
                   || (serviceReqEntity.TypeOffshoreCourseSelected && x.TypeCode == "OCS")
                   || (serviceReqEntity.TypeEmploymentDocumentsSelected && x.TypeCode == "EMP")
                   || (serviceReqEntity.TypeInternalDocumentsSelected && x.TypeCode == "INT")
                   || (serviceReqEntity.TypeMedicalSelected && x.TypeCode == "MED")
                   || (serviceReqEntity.TypePassportSelected && x.TypeCode == "PAS")
                   || (serviceReqEntity.TypeSeamansBookSelected && x.TypeCode == "SMB")
                   || (serviceReqEntity.TypeSpecialCompetencySelected && x.TypeCode == "SPE")
                   || (serviceReqEntity.TypeTestSelected && x.TypeCode == "TST")
                   || (serviceReqEntity.TypeVisaSelected && x.TypeCode == "VIS")

                ).ToList();
            }
        }

        public void Initialize()
        {
            DocumentStatuses = new SmartObservableCollection<SeafarerDocumentStatusEntity>();
            // The load-more command does not fetch more data. It navigates back and hands the
            // profile values to the previous page.
            LoadMoreItemsCommand = new Command(async () => await LoadDocuments());
            // This starts true so the list asks for more items and fires the command.
            HasMoreItems = true;
        }

        private async Task LoadDocuments()
        {
            // The keys here must match what the previous page reads from its navigation
            // parameters.
            var parameters = new NavigationParameters();
            parameters.Add("SeafarerID", UserID);
            parameters.Add("DisplayedName", DisplayName);
            parameters.Add("UserName", UserNameLocal);
            parameters.Add("ProfilePicture", ProfileImage);
            parameters.Add("CountryCode", CountryCode);
            parameters.Add("DisplayID", DisplayID);
            await NavigationService.GoBackAsync(parameters);
        }

        #region Pop-up

        public bool CanPopup2
        {
            get => _canPopup2;
            set => SetProperty(ref _canPopup2, value);
        }

        /// <summary>
        /// The command is built once and stays disabled while CanPopup2 is false.
        /// </summary>
        public DelegateCommand HelpCommand =>
            _helpCommand ?? (_helpCommand = new DelegateCommand(ExecuteHelpCommand).ObservesCanExecute(() => CanPopup2));

        async void ExecuteHelpCommand()
        {
            var page = ApplicationHelper.DocumentListManualName;

            if (page != null)
            {
                await PopupNavigation.PushAsync(new PopUp2(page));
            }
            else
            {
                // With no manual page name, a fixed placeholder name is passed so the popup still
                // opens.
                await PopupNavigation.PushAsync(new PopUp2("DummyPopup"));
            }
        }
        #endregion
    }
}
