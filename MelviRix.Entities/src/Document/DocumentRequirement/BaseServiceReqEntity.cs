/*
 * Holds bindable filter state for document requirements: for each of five document statuses and
 * twelve document types there is a Selected flag and an Enabled flag, plus two select-all flags
 * and a few layout values. Every setter goes through Prism's SetProperty, which stores the value
 * and raises PropertyChanged only when it differs from the stored one, so bound views refresh on
 * real changes. All flags are independent: nothing here links a select-all flag to the individual
 * flags, or an Enabled flag to its Selected partner, so any such coupling must be done by whoever
 * sets them.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace MelviRix.Entities.Document.DocumentRequirement
{
    public class BaseServiceReqEntity : BindableBase
    {
        /// <summary>
        /// Null until something assigns it; no code here counts the Type...Selected flags, so it
        /// changes only when set directly.
        /// </summary>
        private int? _includedTypesCount;
        private bool _SelectionTypeIsVisible;
        private bool _SeaServicesTitleIsVisible;

        /// <summary>
        /// Select-all state is stored apart from the individual flags; setting either one here
        /// changes no status or type flag.
        /// </summary>
        private bool _IsSelectAllTypeSelected;
        private bool _IsSelectAllStatusSelected;

        /// <summary>
        /// Every bool field starts false, so a new instance has no status or type selected or
        /// enabled.
        /// </summary>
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

        /// <summary>
        /// Twelve type pairs follow, each a Selected and an Enabled flag with its own backing
        /// field, in the same form as the five status pairs above.
        /// </summary>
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
        private bool _typeVisaEnabled;
        private bool _typeCourseSelected;
        private bool _typeCourseEnabled;
        private bool _typeOffshoreCourseSelected;
        private bool _typeOffshoreCourseEnabled;
        private bool _typeCBTSelected;
        private bool _typeCBTEnabled;

        //For UI Layout purposes only
        public int? includedTypesCount { get => _includedTypesCount; set => SetProperty(ref _includedTypesCount, value); }
        /// <summary>
        /// SetProperty takes the property name from the calling member, so renaming a property also
        /// renames the change notification that bindings listen for.
        /// </summary>
        public bool SelectionTypeIsVisible { get => _SelectionTypeIsVisible; set => SetProperty(ref _SelectionTypeIsVisible, value); }
        public bool SeaServicesTitleIsVisible { get => _SeaServicesTitleIsVisible; set => SetProperty(ref _SeaServicesTitleIsVisible, value); }

        public bool IsSelectAllTypeSelected { get => _IsSelectAllTypeSelected; set => SetProperty(ref _IsSelectAllTypeSelected, value); }
        public bool IsSelectAllStatusSelected { get => _IsSelectAllStatusSelected; set => SetProperty(ref _IsSelectAllStatusSelected, value); }

        //Statuses
        public bool StatusExpiredSelected { get => _statusExpiredSelected; set => SetProperty(ref _statusExpiredSelected, value); }
        /// <summary>
        /// Enabled and Selected are stored separately: setting an Enabled flag false leaves its
        /// Selected flag as it was, so a disabled status can still read as selected.
        /// </summary>
        public bool StatusExpiredEnabled { get => _statusExpiredEnabled; set => SetProperty(ref _statusExpiredEnabled, value); }

        public bool StatusSoonToExpireSelected { get => _statusSoonToExpireSelected; set => SetProperty(ref _statusSoonToExpireSelected, value); }
        public bool StatusSoonToExpireEnabled { get => _statusSoonToExpireEnabled; set => SetProperty(ref _statusSoonToExpireEnabled, value); }

        public bool StatusValidSelected { get => _statusValidSelected; set => SetProperty(ref _statusValidSelected, value); }
        public bool StatusValidEnabled { get => _statusValidEnabled; set => SetProperty(ref _statusValidEnabled, value); }

        public bool StatusMissingSelected { get => _statusMissingSelected; set => SetProperty(ref _statusMissingSelected, value); }
        public bool StatusMissingEnabled { get => _statusMissingEnabled; set => SetProperty(ref _statusMissingEnabled, value); }

        public bool StatusCompliedSelected { get => _statusCompliedSelected; set => SetProperty(ref _statusCompliedSelected, value); }
        public bool StatusCompliedEnabled { get => _statusCompliedEnabled; set => SetProperty(ref _statusCompliedEnabled, value); }

        //Types
        public bool TypeCertificateSelected { get => _typeCertificateSelected; set => SetProperty(ref _typeCertificateSelected, value); }
        /// <summary>
        /// A new type needs a backing field plus both properties written the same way through
        /// SetProperty, or views bound to it will not refresh when it changes.
        /// </summary>
        public bool TypeCertificateEnabled { get => _typeCertificateEnabled; set => SetProperty(ref _typeCertificateEnabled, value); }

        public bool TypeEmploymentDocumentsSelected { get => _typeEmploymentDocumentsSelected; set => SetProperty(ref _typeEmploymentDocumentsSelected, value); }
        public bool TypeEmploymentDocumentsEnabled { get => _typeEmploymentDocumentsEnabled; set => SetProperty(ref _typeEmploymentDocumentsEnabled, value); }

        public bool TypeInternalDocumentsSelected { get => _typeInternalDocumentsSelected; set => SetProperty(ref _typeInternalDocumentsSelected, value); }
        public bool TypeInternalDocumentsEnabled { get => _typeInternalDocumentsEnabled; set => SetProperty(ref _typeInternalDocumentsEnabled, value); }

        public bool TypeMedicalSelected { get => _typeMedicalSelected; set => SetProperty(ref _typeMedicalSelected, value); }
        public bool TypeMedicalEnabled { get => _typeMedicalEnabled; set => SetProperty(ref _typeMedicalEnabled, value); }

        public bool TypePassportSelected { get => _typePassportSelected; set => SetProperty(ref _typePassportSelected, value); }
        public bool TypePassportEnabled { get => _typePassportEnabled; set => SetProperty(ref _typePassportEnabled, value); }

        public bool TypeSeamansBookSelected { get => _typeSeamansBookSelected; set => SetProperty(ref _typeSeamansBookSelected, value); }
        public bool TypeSeamansBookEnabled { get => _typeSeamansBookEnabled; set => SetProperty(ref _typeSeamansBookEnabled, value); }

        public bool TypeSpecialCompetencySelected { get => _typeSpecialCompetencySelected; set => SetProperty(ref _typeSpecialCompetencySelected, value); }
        public bool TypeSpecialCompetencyEnabled { get => _typeSpecialCompetencyEnabled; set => SetProperty(ref _typeSpecialCompetencyEnabled, value); }

        public bool TypeTestSelected { get => _typeTestSelected; set => SetProperty(ref _typeTestSelected, value); }
        public bool TypeTestEnabled { get => _typeTestEnabled; set => SetProperty(ref _typeTestEnabled, value); }

        public bool TypeVisaSelected { get => _typeVisaSelected; set => SetProperty(ref _typeVisaSelected, value); }
        public bool TypeVisaEnabled { get => _typeVisaEnabled; set => SetProperty(ref _typeVisaEnabled, value); }

        public bool TypeCourseSelected { get => _typeCourseSelected; set => SetProperty(ref _typeCourseSelected, value); }
        public bool TypeCourseEnabled { get => _typeCourseEnabled; set => SetProperty(ref _typeCourseEnabled, value); }

        public bool TypeOffshoreCourseSelected { get => _typeOffshoreCourseSelected; set => SetProperty(ref _typeOffshoreCourseSelected, value); }
        public bool TypeOffshoreCourseEnabled { get => _typeOffshoreCourseEnabled; set => SetProperty(ref _typeOffshoreCourseEnabled, value); }

        public bool TypeCBTSelected { get => _typeCBTSelected; set => SetProperty(ref _typeCBTSelected, value); }
        public bool TypeCBTEnabled { get => _typeCBTEnabled; set => SetProperty(ref _typeCBTEnabled, value); }
    }
}
