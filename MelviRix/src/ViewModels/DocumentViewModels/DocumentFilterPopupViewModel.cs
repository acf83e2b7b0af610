/*
 * Holds the state of a document filter popup: which sea service applies (current, planned or
 * none), which document statuses and types can be chosen and which are chosen, and the "select
 * all" toggles for statuses and types. OnNavigatingTo copies a saved filter from one of three
 * entities passed in the navigation parameters, trying the current service first, then the planned
 * service, then the plain entity, and then rebuilds the list of enabled types used for counting.
 * Status and type setters feed two helpers that keep the select-all flags in step with the
 * individual boxes, using a running counter of selected types. Apply packs every flag into a new
 * ServiceReqEntity and returns it through PopupGoBackAsync, while Cancel returns without one.
 */
using System;
using System.Collections.Generic;
using MelviRix.Entities.Document.DocumentRequirement;
using MelviRix.Models.Documents;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;

namespace MelviRix.ViewModels.DocumentViewModels
{
    public class DocumentFilterPopupViewModel : BaseViewModel, INavigationAware
    {
        #region - Private Fields -
        /// <summary>
        /// Used only to close the popup with PopupGoBackAsync, from both Cancel and Apply.
        /// </summary>
        private INavigationService _navigationService;
        /// <summary>
        /// Running count of selected types among the enabled ones. OrganizeTypeSelection keeps it
        /// between 0 and documentFilterType.Count, and SetTypes recounts it from the list.
        /// </summary>
        private int typeFilterctr;
        /// <summary>
        /// Holds one entry for each type whose Enabled flag was true at the last SetTypes call. Its
        /// Count is the total that typeFilterctr is compared against. The list starts empty, so
        /// before the first SetTypes the counter cannot rise above 0.
        /// </summary>
        private List<DocumentsFilterTypesModel> documentFilterType;
        /// <summary>
        /// Each filter option has a Selected flag (checked) and an Enabled flag (offered). The
        /// Enabled flags are loaded from the incoming entity. They decide what Apply reports and,
        /// for types, whether the setter updates the counter.
        /// </summary>
        private bool _serviceCurrentSelected;

        private bool _serviceCurrentEnabled;

        private bool _servicePlannedSelected;

        private bool _servicePlannedEnabled;

        //start of status
        private bool _statusExpiredSelected;

        private bool _statusExpiredEnabled;

        private bool _statusSoonToExpireSelected;

        private bool _statusSoonToExpireEnabled;

        private bool _statusValidSelected;

        private bool _statusValidEnabled;

        private bool _statusMissingSelected;

        private bool _statusMissingEnabled;

        private bool _statusCompliedSelected;

        private bool _statusCompliedEnabled;
        //end of status

        private bool _SelectionTypeIsVisible;

        //start of type
        private bool _typeCertificateSelected;

        private bool _typeCertificateEnabled;

        private bool _typeEmploymentDocumentsSelected;

        private bool _typeEmploymentDocumentsEnabled;

        private bool _typeInternalDocumentsSelected;

        private bool _typeInternalDocumentsEnabled;

        private bool _typeMedicalSelected;

        private bool _typeMedicalEnabled;

        private bool _typePassportSelected;

        private bool _typePassportEnabled;

        private bool _typeSeamansBookSelected;

        private bool _typeSeamansBookEnabled;

        private bool _typeSpecialCompetencySelected;

        private bool _typeSpecialCompetencyEnabled;

        private bool _typeTestSelected;

        private bool _typeTestEnabled;

        private bool _typeVisaSelected;

        private bool _typeCourseEnabled;

        private bool _typeCourseSelected;

        private bool _typeOffshoreCourseEnabled;

        private bool _typeOffshoreCourseSelected;

        private bool _typeVisaEnabled;
        //end of Type


        private CurrentServiceReqEntity _currentServiceReqEntity;


        private PlannedServiceReqEntity _plannedServiceReqEntity;


        private ServiceReqEntity _serviceReqEntity;

        //start of selectiontype
        private string _SelectIconStatus;

        private bool _IsSelectAllStatusSelected;

        /// <summary>
        /// Nullable, and copied from whichever entity is loaded. OrganizeTypeSelection updates the
        /// type select-all flag only when this is non-null and equals the number of enabled types.
        /// In the planned and no-service modes, a null or 0 value here also hides the type
        /// selection.
        /// </summary>
        private int? _includedTypesCount;

        private string _SelectIconType;

        private bool _IsSelectAllTypeSelected;


        private string _CurrentSeaService;


        private string _PlannedSeaService;

        /// <summary>
        /// Copied from whichever entity is loaded and handed back unchanged by Apply.
        /// </summary>
        private bool _SeaServicesTitleIsVisible;

        private bool _typeCBTEnabled;

        private bool _typeCBTSelected;


        /// <summary>
        /// Each command is created on the first read of its property and reused afterwards.
        /// </summary>
        private DelegateCommand _cancelCommand;
        private DelegateCommand _applyCommand;
        private DelegateCommand _SelectAllStatusCommand;
        private DelegateCommand _SelectAllTypeCommand;

        #endregion
        #region - Constructors -

        public DocumentFilterPopupViewModel(INavigationService navigationService)
        {
            // Both select-all icons start with the same glyph string, which differs from the two
            // strings the select-all setters switch between. The starting icon stays until one of
            // those flags is first assigned.
            _SelectIconStatus = "\uf18a";
            _SelectIconType = "\uf18a";
            documentFilterType = new List<DocumentsFilterTypesModel>();
            _navigationService = navigationService;
            // Sends an analytics event each time a view model is constructed.
            Analytics.TrackEvent("Document Filter Popup Page has been accessed");
        }
        #endregion
        //start of checkbox
        public bool ServiceCurrentSelected
        {
            get { return _serviceCurrentSelected; }
            set { SetProperty(ref _serviceCurrentSelected, value); }
        }

        public bool ServiceCurrentEnabled
        {
            get { return _serviceCurrentEnabled; }

            set { SetProperty(ref _serviceCurrentEnabled, value); }
        }

        public bool ServicePlannedSelected
        {
            get { return _servicePlannedSelected; }

            set { SetProperty(ref _servicePlannedSelected, value); }
        }

        public bool ServicePlannedEnabled
        {
            get { return _servicePlannedEnabled; }

            set { SetProperty(ref _servicePlannedEnabled, value); }
        }

        #region - Status -

        /// <summary>
        /// Every status Selected setter calls OrganizeStatusSelection after storing the value. This
        /// happens whether or not the value changed and whether or not the status is enabled, so
        /// the status select-all flag is recomputed on every assignment.
        /// </summary>
        public bool StatusExpiredSelected
        {
            get { return _statusExpiredSelected; }

            set { SetProperty(ref _statusExpiredSelected, value);
                
                OrganizeStatusSelection();
            }
        }

        /// <summary>
        /// Status Enabled setters only store the value and trigger no recheck.
        /// OrganizeStatusSelection still reads StatusValidEnabled and StatusCompliedEnabled, so
        /// which rule applies depends on these flags at the moment a Selected setter runs.
        /// </summary>
        public bool StatusExpiredEnabled
        {
            get { return _statusExpiredEnabled; }
            set { SetProperty(ref _statusExpiredEnabled, value); }
        }

        public bool StatusSoonToExpireSelected
        {
            get { return _statusSoonToExpireSelected; }

            set { SetProperty(ref _statusSoonToExpireSelected, value);
                OrganizeStatusSelection();
            }
        }

        public bool StatusSoonToExpireEnabled
        {
            get { return _statusSoonToExpireEnabled; }
            set { SetProperty(ref _statusSoonToExpireEnabled, value); }
        }

        public bool StatusValidSelected
        {
            get { return _statusValidSelected; }

            set { SetProperty(ref _statusValidSelected, value);
                OrganizeStatusSelection();
            }
        }

        public bool StatusValidEnabled
        {
            get { return _statusValidEnabled; }

            set { SetProperty(ref _statusValidEnabled, value); }
        }

        public bool StatusMissingSelected
        {
            get { return _statusMissingSelected; }

            set { SetProperty(ref _statusMissingSelected, value);
                OrganizeStatusSelection();
            }
        }

        public bool StatusMissingEnabled
        {
            get { return _statusMissingEnabled; }

            set { SetProperty(ref _statusMissingEnabled, value); }
        }

        public bool StatusCompliedSelected
        {
            get { return _statusCompliedSelected; }

            set { SetProperty(ref _statusCompliedSelected, value);
                OrganizeStatusSelection();
            }
        }

        public bool StatusCompliedEnabled
        {
            get { return _statusCompliedEnabled; }

            set { SetProperty(ref _statusCompliedEnabled, value); }
        }
        #endregion


        /// <summary>
        /// Set from includedTypesCount in the planned and no-service modes. SetCurrentService does
        /// not assign it, so in current mode it keeps its earlier value.
        /// </summary>
        public bool SelectionTypeIsVisible
        {
            get { return _SelectionTypeIsVisible; }
            set { SetProperty(ref _SelectionTypeIsVisible, value); }
        }

        #region - Type -
        /// <summary>
        /// Each type Selected setter stores the value and then, only if that type is enabled,
        /// passes the new value to OrganizeTypeSelection. The call runs even when the value did not
        /// change, so assigning true twice counts twice, up to the list size.
        /// </summary>
        public bool TypeCertificateSelected
        {
            get { return _typeCertificateSelected; }

            set
            {
                SetProperty(ref _typeCertificateSelected, value);
                // A disabled type is not in documentFilterType, so leaving it out of the count
                // keeps typeFilterctr comparable with the list's Count.
                if (TypeCertificateEnabled)
                {
                    OrganizeTypeSelection(_typeCertificateSelected);
                }
            }
        }

        /// <summary>
        /// Type Enabled setters do not touch the counter. The loaders assign every Enabled flag
        /// before the Selected flags, so each Selected setter checks the new Enabled value.
        /// </summary>
        public bool TypeCertificateEnabled
        {
            get { return _typeCertificateEnabled; }
            set { SetProperty(ref _typeCertificateEnabled, value); }
        }

        public bool TypeEmploymentDocumentsSelected
        {
            get { return _typeEmploymentDocumentsSelected; }

            set
            {
                SetProperty(ref _typeEmploymentDocumentsSelected, value);
                if (TypeEmploymentDocumentsEnabled)
                {
                    OrganizeTypeSelection(_typeEmploymentDocumentsSelected);
                }
            }
        }

        public bool TypeEmploymentDocumentsEnabled
        {
            get { return _typeEmploymentDocumentsEnabled; }
            set { SetProperty(ref _typeEmploymentDocumentsEnabled, value); }
        }

        public bool TypeInternalDocumentsSelected
        {
            get { return _typeInternalDocumentsSelected; }

            set
            {
                SetProperty(ref _typeInternalDocumentsSelected, value);
                if (TypeInternalDocumentsEnabled)
                {
                    OrganizeTypeSelection(_typeInternalDocumentsSelected);
                }
            }
        }

        public bool TypeInternalDocumentsEnabled
        {
            get { return _typeInternalDocumentsEnabled; }
            set { SetProperty(ref _typeInternalDocumentsEnabled, value); }
        }

        public bool TypeMedicalSelected
        {
            get { return _typeMedicalSelected; }

            set
            {
                SetProperty(ref _typeMedicalSelected, value);
                if (TypeMedicalEnabled)
                {
                    OrganizeTypeSelection(_typeMedicalSelected);
                }
            }
        }

        public bool TypeMedicalEnabled
        {
            get { return _typeMedicalEnabled; }
            set { SetProperty(ref _typeMedicalEnabled, value); }
        }

        public bool TypePassportSelected
        {
            get { return _typePassportSelected; }

            set
            {
                SetProperty(ref _typePassportSelected, value);
                if (TypePassportEnabled)
                {
                    OrganizeTypeSelection(_typePassportSelected);
                }
            }
        }

        public bool TypePassportEnabled
        {
            get { return _typePassportEnabled; }
            set { SetProperty(ref _typePassportEnabled, value); }
        }

        public bool TypeSeamansBookSelected
        {
            get { return _typeSeamansBookSelected; }

            set
            {
                SetProperty(ref _typeSeamansBookSelected, value);
                if (TypeSeamansBookEnabled)
                {
                    OrganizeTypeSelection(_typeSeamansBookSelected);
                }
            }
        }

        public bool TypeSeamansBookEnabled
        {
            get { return _typeSeamansBookEnabled; }
            set { SetProperty(ref _typeSeamansBookEnabled, value); }
        }

        public bool TypeSpecialCompetencySelected
        {
            get { return _typeSpecialCompetencySelected; }

            set
            {
                SetProperty(ref _typeSpecialCompetencySelected, value);
                if (TypeSpecialCompetencyEnabled)
                {
                    OrganizeTypeSelection(_typeSpecialCompetencySelected);
                }
            }
        }

        public bool TypeSpecialCompetencyEnabled
        {
            get { return _typeSpecialCompetencyEnabled; }
            set { SetProperty(ref _typeSpecialCompetencyEnabled, value); }
        }

        public bool TypeTestSelected
        {
            get { return _typeTestSelected; }

            set { SetProperty(ref _typeTestSelected, value);

                if ( TypeTestEnabled)
                {
                    OrganizeTypeSelection(_typeTestSelected);
                }
            }
        }

        public bool TypeTestEnabled
        {
            get { return _typeTestEnabled; }
            set { SetProperty(ref _typeTestEnabled, value); }
        }

        public bool TypeVisaSelected
        {
            get { return _typeVisaSelected; }

            set { SetProperty(ref _typeVisaSelected, value);
                if (TypeVisaEnabled)
                {
                    OrganizeTypeSelection(_typeVisaSelected);
                }
            }
        }

        public bool TypeCourseEnabled
        {
            get { return _typeCourseEnabled; }

            set { SetProperty(ref _typeCourseEnabled, value); }
        }

        public bool TypeCourseSelected
        {
            get { return _typeCourseSelected; }

            set { SetProperty(ref _typeCourseSelected, value);
                if (TypeCourseEnabled)
                {
                    OrganizeTypeSelection(_typeCourseSelected);
                }
            }
        }

        public bool TypeOffshoreCourseEnabled
        {
            get { return _typeOffshoreCourseEnabled; }

            set { SetProperty(ref _typeOffshoreCourseEnabled, value); }
        }

        public bool TypeOffshoreCourseSelected
        {
            get { return _typeOffshoreCourseSelected; }

            set { SetProperty(ref _typeOffshoreCourseSelected, value);
                if (TypeOffshoreCourseEnabled)
                {
                    OrganizeTypeSelection(_typeOffshoreCourseSelected);
                }
            }
        }

        public bool TypeVisaEnabled
        {
            get { return _typeVisaEnabled; }
            set { SetProperty(ref _typeVisaEnabled, value); }
        }
        #endregion

        #region - Service -
        public CurrentServiceReqEntity CurrentServiceReqEntity
        {

            get { return _currentServiceReqEntity; }

            set { SetProperty(ref _currentServiceReqEntity, value); }
        }

        public PlannedServiceReqEntity PlannedServiceReqEntity
        {

            get { return _plannedServiceReqEntity; }

            set { SetProperty(ref _plannedServiceReqEntity, value); }
        }

        public ServiceReqEntity ServiceReqEntity
        {

            get { return _serviceReqEntity; }

            set { SetProperty(ref _serviceReqEntity, value); }
        }
        #endregion

        #region - SelectionType -
        public string SelectIconStatus
        {
            get { return _SelectIconStatus; }
            set { SetProperty(ref _SelectIconStatus, value); }
        }

        /// <summary>
        /// Setting this also swaps the status select-all icon between two glyph strings. The icon
        /// update runs on every assignment, not only when the value changes.
        /// </summary>
        public bool IsSelectAllStatusSelected
        {
            get { return _IsSelectAllStatusSelected; }

            set
            {
                SetProperty(ref _IsSelectAllStatusSelected, value);
                SelectIconStatus = _IsSelectAllStatusSelected ? "\uf17d" : "\uf18b";
            }
        }
        public int? includedTypesCount
        {
            get { return _includedTypesCount; }
            set { SetProperty(ref _includedTypesCount, value); }
        }


        public string SelectIconType
        {
            get { return _SelectIconType; }
            set { SetProperty(ref _SelectIconType, value); }
        }

        /// <summary>
        /// Same icon rule as IsSelectAllStatusSelected, applied to the type select-all toggle.
        /// </summary>
        public bool IsSelectAllTypeSelected
        {
            get { return _IsSelectAllTypeSelected; }

            set
            {
                SetProperty(ref _IsSelectAllTypeSelected, value);

                SelectIconType = _IsSelectAllTypeSelected ? "\uf17d" : "\uf18b";
            }
        }

        /// <summary>
        /// Label text in the form "CURRENT (vessel)", built in OnNavigatingTo and again in
        /// SetCurrentService. PlannedSeaService uses the form "PLANNED (vessel)".
        /// </summary>
        public string CurrentSeaService
        {
            get { return _CurrentSeaService; }
            set { SetProperty(ref _CurrentSeaService, value); }
        }

        public string PlannedSeaService
        {
            get { return _PlannedSeaService; }
            set { SetProperty(ref _PlannedSeaService, value); }
        }

        public bool SeaServicesTitleIsVisible
        {
            get { return _SeaServicesTitleIsVisible; }
            set { SetProperty(ref _SeaServicesTitleIsVisible, value); }
        }

        #endregion

        /// <summary>
        /// The CBT pair sits outside the Type region but is handled like the other types. It is
        /// counted in SetTypes under the code "CBT" and included in Apply and in SelectAllType.
        /// </summary>
        public bool TypeCBTEnabled
        {
            get { return _typeCBTEnabled; }

            set { SetProperty(ref _typeCBTEnabled, value); }
        }

        public bool TypeCBTSelected
        {
            get { return _typeCBTSelected; }

            set { SetProperty(ref _typeCBTSelected, value);
                if (TypeCBTEnabled)
                {
                    OrganizeTypeSelection(_typeCBTSelected);
                }
            }
        }

        #region - Commands -
        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(ExecuteCancelCommand));

        /// <summary>
        /// Returns to the previous page with only "FromDocumentPopup" set, so the receiver gets no
        /// filter entity and no "ApplyDocumentFilter" flag. Being async void, the command returns
        /// to its invoker before navigation completes.
        /// </summary>
        async void ExecuteCancelCommand()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("FromDocumentPopup", true);
            await _navigationService.PopupGoBackAsync(param);
        }

        public DelegateCommand ApplyCommand =>
            _applyCommand ?? (_applyCommand = new DelegateCommand(ExecuteApplyCommand));

        /// <summary>
        /// Collects the popup state whatever service mode loaded it. The four service flags go in
        /// as separate parameters, and every status and type flag, Enabled and Selected, goes into
        /// one new ServiceReqEntity.
        /// </summary>
        async void ExecuteApplyCommand()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("ServiceCurrentSelected", ServiceCurrentSelected);
            param.Add("ServicePlannedSelected", ServicePlannedSelected);
            param.Add("ServiceCurrentEnabled", ServiceCurrentEnabled);
            param.Add("ServicePlannedEnabled", ServicePlannedEnabled);

            // A fresh entity is built each time, so the ServiceReqEntity received in
            // OnNavigatingTo is not modified here.
            ServiceReqEntity serviceReqEntity = new ServiceReqEntity();
            serviceReqEntity.StatusExpiredEnabled = StatusExpiredEnabled;
            serviceReqEntity.StatusExpiredSelected = StatusExpiredSelected;
            serviceReqEntity.StatusSoonToExpireEnabled = StatusSoonToExpireEnabled;
            serviceReqEntity.StatusSoonToExpireSelected = StatusSoonToExpireSelected;
            serviceReqEntity.StatusMissingEnabled = StatusMissingEnabled;
            serviceReqEntity.StatusMissingSelected = StatusMissingSelected;
            serviceReqEntity.StatusCompliedEnabled = StatusCompliedEnabled;
            serviceReqEntity.StatusCompliedSelected = StatusCompliedSelected;
            serviceReqEntity.StatusValidEnabled = StatusValidEnabled;
            serviceReqEntity.StatusValidSelected = StatusValidSelected;
            serviceReqEntity.SelectionTypeIsVisible = SelectionTypeIsVisible;
            serviceReqEntity.IsSelectAllStatusSelected = IsSelectAllStatusSelected;
            serviceReqEntity.IsSelectAllTypeSelected = IsSelectAllTypeSelected;
            serviceReqEntity.SeaServicesTitleIsVisible = SeaServicesTitleIsVisible;
            // The select-all flags and includedTypesCount travel back too, so a later opening can
            // restore them through SetNoService, which reads the same properties.
            serviceReqEntity.includedTypesCount = includedTypesCount;

            serviceReqEntity.TypeCertificateEnabled = TypeCertificateEnabled;
            serviceReqEntity.TypeEmploymentDocumentsEnabled = TypeEmploymentDocumentsEnabled;
            serviceReqEntity.TypeInternalDocumentsEnabled = TypeInternalDocumentsEnabled;
            serviceReqEntity.TypeMedicalEnabled = TypeMedicalEnabled;
            serviceReqEntity.TypePassportEnabled = TypePassportEnabled;
            serviceReqEntity.TypeSeamansBookEnabled = TypeSeamansBookEnabled;
            serviceReqEntity.TypeSpecialCompetencyEnabled = TypeSpecialCompetencyEnabled;
            serviceReqEntity.TypeTestEnabled = TypeTestEnabled;
            serviceReqEntity.TypeVisaEnabled = TypeVisaEnabled;
            serviceReqEntity.TypeOffshoreCourseEnabled = TypeOffshoreCourseEnabled;
            serviceReqEntity.TypeCBTEnabled = TypeCBTEnabled;
            serviceReqEntity.TypeCourseEnabled = TypeCourseEnabled;

            serviceReqEntity.TypeCertificateSelected = TypeCertificateSelected;
            serviceReqEntity.TypeEmploymentDocumentsSelected = TypeEmploymentDocumentsSelected;
            serviceReqEntity.TypeInternalDocumentsSelected = TypeInternalDocumentsSelected;
            serviceReqEntity.TypeMedicalSelected = TypeMedicalSelected;
            serviceReqEntity.TypePassportSelected = TypePassportSelected;
            serviceReqEntity.TypeSeamansBookSelected = TypeSeamansBookSelected;
            serviceReqEntity.TypeSpecialCompetencySelected = TypeSpecialCompetencySelected;
            serviceReqEntity.TypeTestSelected = TypeTestSelected;
            serviceReqEntity.TypeVisaSelected = TypeVisaSelected;
            serviceReqEntity.TypeOffshoreCourseSelected = TypeOffshoreCourseSelected;
            serviceReqEntity.TypeCBTSelected = TypeCBTSelected;
            serviceReqEntity.TypeCourseSelected = TypeCourseSelected;

            // Only this path adds "ApplyDocumentFilter", so the receiving page can tell an apply
            // from a cancel by that key.
            param.Add("ServiceReqEntity", serviceReqEntity);
            param.Add("FromDocumentPopup", true);
            param.Add("ApplyDocumentFilter", true);

            await _navigationService.PopupGoBackAsync(param);
        }

        public DelegateCommand SelectAllStatusCommand =>
            _SelectAllStatusCommand ?? (_SelectAllStatusCommand = new DelegateCommand(ExecuteSelectAllStatusCommand));

        /// <summary>
        /// Flips the status select-all flag first, then sets the individual statuses, and
        /// OrganizeStatusSelection can change the flag again along the way. In current mode,
        /// starting from all clear, StatusExpiredSelected = true finds Complied, SoonToExpire and
        /// Missing still false and sets the flag back to false. It stays false until
        /// StatusCompliedSelected = true completes the four, which turns it true. When neither
        /// Valid nor Complied is enabled, the value set here stays.
        /// </summary>
        void ExecuteSelectAllStatusCommand()
        {
            if (!IsSelectAllStatusSelected)
            {
                IsSelectAllStatusSelected = true;
                SelectAllStatus(true);
            }
            else
            {
                IsSelectAllStatusSelected = false;
                SelectAllStatus(false);
            }
        }

        public DelegateCommand SelectAllTypeCommand =>
            _SelectAllTypeCommand ?? (_SelectAllTypeCommand = new DelegateCommand(ExecuteSelectAllTypeCommand));

        /// <summary>
        /// Same pattern for types: the flag is flipped, then SelectAllType assigns all twelve
        /// types, and each enabled type's setter moves typeFilterctr. When includedTypesCount
        /// equals the number of enabled types, the final flag follows the counter. For example,
        /// with 4 enabled types and none selected, the counter climbs to 4 and the flag ends true.
        /// Otherwise the flag keeps the value set here.
        /// </summary>
        void ExecuteSelectAllTypeCommand()
        {
            if (!IsSelectAllTypeSelected)
            {
                IsSelectAllTypeSelected = true;
                SelectAllType(true);
            }
            else
            {
                IsSelectAllTypeSelected = false;
                SelectAllType(false);
            }
        }
        #endregion

        /// <summary>
        /// Recomputes the status select-all flag from the individual statuses, using whichever
        /// rule's status is enabled. With Valid enabled, it needs Valid, SoonToExpire and Expired
        /// all selected. With Complied enabled, it needs Complied, SoonToExpire, Expired and
        /// Missing. The Complied check runs second, so its result stands if both are enabled. With
        /// neither enabled, the flag is left alone. Example: Valid and SoonToExpire selected but
        /// Expired not gives false.
        /// </summary>
        private void OrganizeStatusSelection()
        {
            if (StatusValidEnabled)
            {
                if (StatusValidSelected && StatusSoonToExpireSelected && StatusExpiredSelected)
                {
                    IsSelectAllStatusSelected = true;
                }
                else
                {
                    IsSelectAllStatusSelected = false;
                }
            }

            if (StatusCompliedEnabled)
            {
                if (StatusCompliedSelected && StatusSoonToExpireSelected && StatusExpiredSelected && StatusMissingSelected)
                {
                    IsSelectAllStatusSelected = true;
                    return;
                }
                else
                {
                    IsSelectAllStatusSelected = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Moves the type counter by one for the type just set. Then, when includedTypesCount
        /// matches the size of the enabled-type list, it sets the type select-all flag to whether
        /// every enabled type is counted. Example: with 3 enabled types and includedTypesCount 3,
        /// the counter going from 2 to 3 turns the flag true, and a later false taking it back to 2
        /// turns it false. If includedTypesCount is null or different, only the counter changes.
        /// </summary>
        private void OrganizeTypeSelection(bool flag)
        {
            if (flag)
            {
                // The upper bound keeps the counter at most documentFilterType.Count. With an
                // empty list, as before the first SetTypes, no increment happens.
                if (typeFilterctr >= 0 && typeFilterctr < documentFilterType.Count)
                {
                    typeFilterctr = typeFilterctr + 1;
                }
            }
            else
            {
                // The lower bound keeps the counter from going below 0.
                if (typeFilterctr >0)
                {
                    typeFilterctr = typeFilterctr - 1;
                }
            }

            if (includedTypesCount == documentFilterType.Count  && includedTypesCount!=null)
            {
                IsSelectAllTypeSelected = typeFilterctr == documentFilterType.Count ? true : false;
            }
        }

        /// <summary>
        /// Sets all twelve type Selected flags to one value. The current-service, planned-service
        /// and no-service paths assign the same properties in the same order. Setters of disabled
        /// types only store the value, while enabled ones also move typeFilterctr.
        /// </summary>
        private void SelectAllType(bool status)
        {
            if (ServiceCurrentSelected)
            {
                TypeCertificateSelected = status;
                TypeEmploymentDocumentsSelected = status;
                TypeInternalDocumentsSelected = status;
                TypeMedicalSelected = status;
                TypePassportSelected = status;
                TypeSeamansBookSelected = status;
                TypeCourseSelected = status;
                TypeOffshoreCourseSelected = status;
                TypeCBTSelected = status;
                TypeSpecialCompetencySelected = status;
                TypeTestSelected = status;
                TypeVisaSelected = status;
                return;
            }

            if (ServicePlannedSelected)
            {
                TypeCertificateSelected = status;
                TypeEmploymentDocumentsSelected = status;
                TypeInternalDocumentsSelected = status;
                TypeMedicalSelected = status;
                TypePassportSelected = status;
                TypeSeamansBookSelected = status;
                TypeCourseSelected = status;
                TypeOffshoreCourseSelected = status;
                TypeCBTSelected = status;
                TypeSpecialCompetencySelected = status;
                TypeTestSelected = status;
                TypeVisaSelected = status;
                return;
            }

            TypeCertificateSelected = status;
            TypeEmploymentDocumentsSelected = status;
            TypeInternalDocumentsSelected = status;
            TypeMedicalSelected = status;
            TypePassportSelected = status;
            TypeSeamansBookSelected = status;
            TypeCourseSelected = status;
            TypeOffshoreCourseSelected = status;
            TypeCBTSelected = status;
            TypeSpecialCompetencySelected = status;
            TypeTestSelected = status;
            TypeVisaSelected = status;
        }

        /// <summary>
        /// Sets the statuses the active mode offers. With the current or planned service selected,
        /// these are Expired, SoonToExpire, Missing and Complied, the four that SetCurrentService
        /// and SetPlannedService enable. Otherwise they are Expired, SoonToExpire and Valid. Each
        /// assignment reruns OrganizeStatusSelection.
        /// </summary>
        private void SelectAllStatus(bool status)
        {
            if (ServiceCurrentSelected)
            {
                StatusExpiredSelected = status;
                StatusSoonToExpireSelected = status;
                StatusMissingSelected = status;
                StatusCompliedSelected = status;
                
                return;
            }

            if (ServicePlannedSelected)
            {
                StatusExpiredSelected = status;
                StatusSoonToExpireSelected = status;
                StatusMissingSelected = status;
                StatusCompliedSelected = status;
                
                return;
            }

            // This path leaves Missing and Complied untouched; SetNoService disables and clears
            // them.
            StatusExpiredSelected = status;
            StatusSoonToExpireSelected = status;
            StatusValidSelected = status;
        }

        /// <summary>
        /// OnNavigatedFrom and OnNavigatedTo do nothing; all loading happens in OnNavigatingTo.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Loads the popup from the navigation parameters. Each entity parameter is read only if
        /// present, but the code after the reads uses CurrentServiceReqEntity and
        /// PlannedServiceReqEntity without a null check. Both must therefore be passed, or already
        /// set, or a NullReferenceException follows. ServiceReqEntity is needed only when neither
        /// service is selected.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("CurrentServiceReqEntity"))
            {
                CurrentServiceReqEntity = (CurrentServiceReqEntity)parameters["CurrentServiceReqEntity"];
            }

            if (parameters.ContainsKey("PlannedServiceReqEntity"))
            {
                PlannedServiceReqEntity = (PlannedServiceReqEntity)parameters["PlannedServiceReqEntity"];
            }

            if (parameters.ContainsKey("ServiceReqEntity"))
            {
                ServiceReqEntity = (ServiceReqEntity)parameters["ServiceReqEntity"];
            }

            // The service flags come straight from the entities. The mode choice below also reads
            // the entities, not these copies.
            ServiceCurrentEnabled = CurrentServiceReqEntity.ServiceEnabled;
            ServiceCurrentSelected = CurrentServiceReqEntity.ServiceSelected;
            ServicePlannedEnabled = PlannedServiceReqEntity.ServiceEnabled;
            ServicePlannedSelected = PlannedServiceReqEntity.ServiceSelected;

            // Both labels are built here regardless of mode, so the label of the unused service is
            // filled too. SetCurrentService and SetPlannedService rebuild their own label in the
            // same form.
            CurrentSeaService = "CURRENT" + " (" + CurrentServiceReqEntity.CurrentServiceVessel + ")";
            PlannedSeaService = "PLANNED" + " (" + PlannedServiceReqEntity.PlannedServiceVessel + ")";
            
            // Reset before loading. The Selected setters called during loading adjust the counter
            // against the previous type list, and SetTypes at the end recounts it from the new
            // list.
            typeFilterctr = 0;

            // The current service takes precedence: if both entities report selected, the planned
            // snapshot is not loaded.
            if (CurrentServiceReqEntity.ServiceSelected)
            {
                SetCurrentService();
            }
            else if (PlannedServiceReqEntity.ServiceSelected)
            {
                SetPlannedService();
            }
            else
            {
                SetNoService();
            }
            
            // Rebuilds documentFilterType from the Enabled flags just loaded and sets
            // typeFilterctr to the number selected among them. SetCurrentService has already done
            // this, but SetPlannedService and SetNoService have not.
            SetTypes();
        }

        /// <summary>
        /// Uses the same mode choice as OnNavigatingTo, but decided by the view model's
        /// ServiceCurrentSelected and ServicePlannedSelected instead of the entities. This lets a
        /// caller reload the status and type flags after changing those properties. It relies on
        /// the entities stored by an earlier OnNavigatingTo.
        /// </summary>
        public void SetStatusType()
        {
            typeFilterctr = 0;

            if (ServiceCurrentSelected)
            {
                SetCurrentService();
            }
            else if (ServicePlannedSelected)
            {
                SetPlannedService();
            }
            else
            {
                SetNoService();
            }

            SetTypes();
        }

        /// <summary>
        /// Builds the list of enabled types in a fixed order, each with a short code and its
        /// current Selected flag, then counts the selected ones into typeFilterctr. Disabled types
        /// are left out even if selected. Example: with only CER, MED and VIS enabled and MED
        /// selected, the list holds three entries and the counter becomes 1.
        /// </summary>
        private void SetTypes()
        {            
            documentFilterType = new List<DocumentsFilterTypesModel>();

            if (TypeCertificateEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "CER", IsSelected = TypeCertificateSelected });
            }
            if (TypeEmploymentDocumentsEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "EMP", IsSelected = TypeEmploymentDocumentsSelected });
            }
            if (TypeInternalDocumentsEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "INT", IsSelected = TypeInternalDocumentsSelected });
            }
            if (TypeMedicalEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "MED", IsSelected = TypeMedicalSelected });
            }
            if (TypePassportEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "PAS", IsSelected = TypePassportSelected });
            }
            if (TypeSeamansBookEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "SMB", IsSelected = TypeSeamansBookSelected });
            }
            if (TypeSpecialCompetencyEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "SPE", IsSelected = TypeSpecialCompetencySelected });
            }
            if (TypeTestEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "TST", IsSelected = TypeTestSelected });
            }
            if (TypeVisaEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "VIS", IsSelected = TypeVisaSelected});
            }
            if (TypeOffshoreCourseEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "OCS", IsSelected = TypeOffshoreCourseSelected });
            }
            if (TypeCourseEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "CRS", IsSelected = TypeCourseSelected });
            }
            if (TypeCBTEnabled)
            {
                documentFilterType.Add(new DocumentsFilterTypesModel()
                    { Title = "CBT", IsSelected = TypeCBTSelected });
            }

            // Replaces whatever the setter-driven increments produced, so afterwards the counter
            // matches the list.
            typeFilterctr = documentFilterType.FindAll(t => t.IsSelected).Count;
        }

        /// <summary>
        /// Loads the current-service snapshot. Valid is disabled and cleared, while Expired,
        /// SoonToExpire, Missing and Complied are enabled with their saved selection.
        /// </summary>
        private void SetCurrentService()
        {
            CurrentSeaService = $"CURRENT ({CurrentServiceReqEntity.CurrentServiceVessel})";
            SeaServicesTitleIsVisible = CurrentServiceReqEntity.SeaServicesTitleIsVisible;

            includedTypesCount = CurrentServiceReqEntity.includedTypesCount;
            // The two select-all flags are restored before the individual flags. The status
            // setters below rerun OrganizeStatusSelection, which can replace the restored status
            // flag. The type setters can replace the type flag when includedTypesCount equals the
            // size of the list from the previous SetTypes.
            IsSelectAllTypeSelected = CurrentServiceReqEntity.IsSelectAllTypeSelected;
            IsSelectAllStatusSelected = CurrentServiceReqEntity.IsSelectAllStatusSelected;

            // By the last status assignment, Valid is disabled and Complied is enabled. The final
            // status select-all value therefore comes from the Complied rule: Complied,
            // SoonToExpire, Expired and Missing all selected.
            StatusExpiredEnabled = true;
            StatusExpiredSelected = CurrentServiceReqEntity.StatusExpiredSelected;
            StatusSoonToExpireEnabled = true;
            StatusSoonToExpireSelected = CurrentServiceReqEntity.StatusSoonToExpireSelected;
            StatusValidEnabled = false;
            StatusValidSelected = false;
            StatusMissingEnabled = true;
            StatusMissingSelected = CurrentServiceReqEntity.StatusMissingSelected;
            StatusCompliedEnabled = true;
            StatusCompliedSelected = CurrentServiceReqEntity.StatusCompliedSelected;

            // All Enabled flags are assigned before any Selected flag, so each type setter decides
            // whether to count using the new Enabled value.
            TypeCertificateEnabled = CurrentServiceReqEntity.TypeCertificateEnabled;
            TypeEmploymentDocumentsEnabled = CurrentServiceReqEntity.TypeEmploymentDocumentsEnabled;
            TypeInternalDocumentsEnabled = CurrentServiceReqEntity.TypeInternalDocumentsEnabled;
            TypeMedicalEnabled = CurrentServiceReqEntity.TypeMedicalEnabled;
            TypePassportEnabled = CurrentServiceReqEntity.TypePassportEnabled;
            TypeSeamansBookEnabled = CurrentServiceReqEntity.TypeSeamansBookEnabled;
            TypeSpecialCompetencyEnabled = CurrentServiceReqEntity.TypeSpecialCompetencyEnabled;
            TypeTestEnabled = CurrentServiceReqEntity.TypeTestEnabled;
            TypeVisaEnabled = CurrentServiceReqEntity.TypeVisaEnabled;
            TypeCourseEnabled = CurrentServiceReqEntity.TypeCourseEnabled;
            TypeOffshoreCourseEnabled = CurrentServiceReqEntity.TypeOffshoreCourseEnabled;
            TypeCBTEnabled = CurrentServiceReqEntity.TypeCBTEnabled;

            TypeCertificateSelected = CurrentServiceReqEntity.TypeCertificateSelected;
            TypeEmploymentDocumentsSelected = CurrentServiceReqEntity.TypeEmploymentDocumentsSelected;
            TypeInternalDocumentsSelected = CurrentServiceReqEntity.TypeInternalDocumentsSelected;
            TypeMedicalSelected = CurrentServiceReqEntity.TypeMedicalSelected;
            TypePassportSelected = CurrentServiceReqEntity.TypePassportSelected;
            TypeSeamansBookSelected = CurrentServiceReqEntity.TypeSeamansBookSelected;
            TypeSpecialCompetencySelected = CurrentServiceReqEntity.TypeSpecialCompetencySelected;
            TypeTestSelected = CurrentServiceReqEntity.TypeTestSelected;
            TypeVisaSelected = CurrentServiceReqEntity.TypeVisaSelected;
            TypeCourseSelected = CurrentServiceReqEntity.TypeCourseSelected;
            TypeOffshoreCourseSelected = CurrentServiceReqEntity.TypeOffshoreCourseSelected;
            TypeCBTSelected = CurrentServiceReqEntity.TypeCBTSelected;

            // Rebuilds the type list here. OnNavigatingTo and SetStatusType call SetTypes again
            // afterwards, with the same result because no flag changes in between.
            SetTypes();
        }

        /// <summary>
        /// Loads the planned-service snapshot with the same status layout as the current service.
        /// Unlike SetCurrentService, it sets SelectionTypeIsVisible and does not call SetTypes
        /// itself; its callers do.
        /// </summary>
        private void SetPlannedService()
        {
            PlannedSeaService = "PLANNED" + " (" + PlannedServiceReqEntity.PlannedServiceVessel + ")";
            SeaServicesTitleIsVisible = PlannedServiceReqEntity.SeaServicesTitleIsVisible;

            includedTypesCount = PlannedServiceReqEntity.includedTypesCount;
            // A comparison with a null int? is false, so null or 0 hides the type selection and
            // any positive count shows it. For example, 3 gives true.
            SelectionTypeIsVisible = includedTypesCount > 0 && (includedTypesCount != null) ? true : false;

            IsSelectAllStatusSelected = PlannedServiceReqEntity.IsSelectAllStatusSelected;
            IsSelectAllTypeSelected = PlannedServiceReqEntity.IsSelectAllTypeSelected;
            
            // As in current mode, Complied is enabled by the last status assignment, so the
            // Complied rule decides the final status select-all value.
            StatusExpiredEnabled = true;
            StatusExpiredSelected = PlannedServiceReqEntity.StatusExpiredSelected;
            StatusSoonToExpireEnabled = true;
            StatusSoonToExpireSelected = PlannedServiceReqEntity.StatusSoonToExpireSelected;
            StatusValidEnabled = false;
            StatusValidSelected = false;
            StatusMissingEnabled = true;
            StatusMissingSelected = PlannedServiceReqEntity.StatusMissingSelected;
            StatusCompliedEnabled = true;
            StatusCompliedSelected = PlannedServiceReqEntity.StatusCompliedSelected;

            // Enabled flags are assigned before Selected flags, for the same counting reason as in
            // SetCurrentService.
            TypeCertificateEnabled = PlannedServiceReqEntity.TypeCertificateEnabled;
            TypeEmploymentDocumentsEnabled = PlannedServiceReqEntity.TypeEmploymentDocumentsEnabled;
            TypeInternalDocumentsEnabled = PlannedServiceReqEntity.TypeInternalDocumentsEnabled;
            TypeMedicalEnabled = PlannedServiceReqEntity.TypeMedicalEnabled;
            TypePassportEnabled = PlannedServiceReqEntity.TypePassportEnabled;
            TypeSeamansBookEnabled = PlannedServiceReqEntity.TypeSeamansBookEnabled;
            TypeSpecialCompetencyEnabled = PlannedServiceReqEntity.TypeSpecialCompetencyEnabled;
            TypeTestEnabled = PlannedServiceReqEntity.TypeTestEnabled;
            TypeVisaEnabled = PlannedServiceReqEntity.TypeVisaEnabled;
            TypeCourseEnabled = PlannedServiceReqEntity.TypeCourseEnabled;
            TypeOffshoreCourseEnabled = PlannedServiceReqEntity.TypeOffshoreCourseEnabled;
            TypeCBTEnabled = PlannedServiceReqEntity.TypeCBTEnabled;

            TypeCertificateSelected = PlannedServiceReqEntity.TypeCertificateSelected;
            TypeEmploymentDocumentsSelected = PlannedServiceReqEntity.TypeEmploymentDocumentsSelected;
            TypeInternalDocumentsSelected = PlannedServiceReqEntity.TypeInternalDocumentsSelected;
            TypeMedicalSelected = PlannedServiceReqEntity.TypeMedicalSelected;
            TypePassportSelected = PlannedServiceReqEntity.TypePassportSelected;
            TypeSeamansBookSelected = PlannedServiceReqEntity.TypeSeamansBookSelected;
            TypeSpecialCompetencySelected = PlannedServiceReqEntity.TypeSpecialCompetencySelected;
            TypeTestSelected = PlannedServiceReqEntity.TypeTestSelected;
            TypeVisaSelected = PlannedServiceReqEntity.TypeVisaSelected;
            TypeCourseSelected = PlannedServiceReqEntity.TypeCourseSelected;
            TypeOffshoreCourseSelected = PlannedServiceReqEntity.TypeOffshoreCourseSelected;
            TypeCBTSelected = PlannedServiceReqEntity.TypeCBTSelected;
        }

        /// <summary>
        /// Loads the plain entity when no service is selected. Missing and Complied are disabled
        /// and cleared, SoonToExpire is always enabled, and Expired and Valid take both flags from
        /// the entity. OrganizeStatusSelection therefore applies only the Valid rule here, or
        /// changes nothing if Valid is disabled.
        /// </summary>
        private void SetNoService()
        {
            SeaServicesTitleIsVisible = ServiceReqEntity.SeaServicesTitleIsVisible;
            IsSelectAllTypeSelected = ServiceReqEntity.IsSelectAllTypeSelected;
            IsSelectAllStatusSelected = ServiceReqEntity.IsSelectAllStatusSelected;

            includedTypesCount = ServiceReqEntity.includedTypesCount;
            // Same visibility rule as in SetPlannedService: null or 0 hides the type selection.
            SelectionTypeIsVisible = includedTypesCount > 0 && (includedTypesCount != null) ? true : false;

            StatusExpiredEnabled = ServiceReqEntity.StatusExpiredEnabled;
            StatusExpiredSelected = ServiceReqEntity.StatusExpiredSelected;
            StatusSoonToExpireEnabled = true;
            StatusSoonToExpireSelected = ServiceReqEntity.StatusSoonToExpireSelected;
            // Cleared as well as disabled, so Apply reports them as not selected.
            StatusMissingEnabled = false;
            StatusMissingSelected = false;
            StatusValidEnabled = ServiceReqEntity.StatusValidEnabled;
            StatusValidSelected = ServiceReqEntity.StatusValidSelected;
            StatusCompliedEnabled = false;
            StatusCompliedSelected = false;

            // Same order as the other loaders: every Enabled flag before any Selected flag.
            TypeCertificateEnabled = ServiceReqEntity.TypeCertificateEnabled;
            TypeEmploymentDocumentsEnabled = ServiceReqEntity.TypeEmploymentDocumentsEnabled;
            TypeInternalDocumentsEnabled = ServiceReqEntity.TypeInternalDocumentsEnabled;
            TypeMedicalEnabled = ServiceReqEntity.TypeMedicalEnabled;
            TypePassportEnabled = ServiceReqEntity.TypePassportEnabled;
            TypeSeamansBookEnabled = ServiceReqEntity.TypeSeamansBookEnabled;
            TypeSpecialCompetencyEnabled = ServiceReqEntity.TypeSpecialCompetencyEnabled;
            TypeTestEnabled = ServiceReqEntity.TypeTestEnabled;
            TypeVisaEnabled = ServiceReqEntity.TypeVisaEnabled;
            TypeCourseEnabled = ServiceReqEntity.TypeCourseEnabled;
            TypeOffshoreCourseEnabled = ServiceReqEntity.TypeOffshoreCourseEnabled;
            TypeCBTEnabled = ServiceReqEntity.TypeCBTEnabled;

            TypeCertificateSelected = ServiceReqEntity.TypeCertificateSelected;
            TypeEmploymentDocumentsSelected = ServiceReqEntity.TypeEmploymentDocumentsSelected;
            TypeInternalDocumentsSelected = ServiceReqEntity.TypeInternalDocumentsSelected;
            TypeMedicalSelected = ServiceReqEntity.TypeMedicalSelected;
            TypePassportSelected = ServiceReqEntity.TypePassportSelected;
            TypeSeamansBookSelected = ServiceReqEntity.TypeSeamansBookSelected;
            TypeSpecialCompetencySelected = ServiceReqEntity.TypeSpecialCompetencySelected;
            TypeTestSelected = ServiceReqEntity.TypeTestSelected;
            TypeVisaSelected = ServiceReqEntity.TypeVisaSelected;
            TypeCourseSelected = ServiceReqEntity.TypeCourseSelected;
            TypeOffshoreCourseSelected = ServiceReqEntity.TypeOffshoreCourseSelected;
            TypeCBTSelected = ServiceReqEntity.TypeCBTSelected;
        }
    }

}
