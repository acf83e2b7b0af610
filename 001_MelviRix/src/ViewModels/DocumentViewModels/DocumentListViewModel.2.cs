using MelviRix.Entities.Authentication;
using MelviRix.Entities.Document;
using MelviRix.Managers;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System;
using System.Linq;
using Prism;
using Prism.Events;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using MelviRix.Entities.Cms;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Repository.Database.ServicesRepositories;
using Plugin.Multilingual;
using MelviRix.Repository.Database.RealmModels;
using MelviRix.Entities.Quiz;
using MelviRix.Repository.Database.Configuration;
using Xamarin.Forms;

namespace MelviRix.ViewModels.DocumentViewModels
{
    public partial class DocumentListViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        /// <summary>
        /// Builds one group per document type for display, each holding that type's statuses in the
        /// order SortData gives them, and sets whether the empty-list message shows.
        /// </summary>
        private void OrganizeGroup()
        {
            // OrganizeCompliedValidItems runs before grouping, so whatever it changes in the
            // document data is what the groups are built from.
            OrganizeCompliedValidItems();

            List<GroupedDocumentsEntity> listDocumentStatus = new List<GroupedDocumentsEntity>();

            // Each group pairs the heading shown to the user with the type code that its entries
            // are matched on; ShortName must equal the code used in the switch below.
            var CER = new GroupedDocumentsEntity()
            {
                LongName = "CERTIFICATE",
                ShortName = DOCUMENTTYPES.DocumentTypeCer
            };

            var EMP = new GroupedDocumentsEntity()
            {
                LongName = "EMPLOYMENT DOCUMENTS",
                ShortName = DOCUMENTTYPES.DocumentTypeEmp
            };

            var INT = new GroupedDocumentsEntity()
            {
                LongName = "INTERNAL DOCUMENTS",
                ShortName = DOCUMENTTYPES.DocumentTypeInt
            };

            var MED = new GroupedDocumentsEntity()
            {
                LongName = "MEDICAL",
                ShortName = DOCUMENTTYPES.DocumentTypeMed
            };

            var PAS = new GroupedDocumentsEntity()
            {
                LongName = "PASSPORT",
                ShortName = DOCUMENTTYPES.DocumentTypePas
            };

            var SMB = new GroupedDocumentsEntity()
            {
                LongName = "SEAMAN'S BOOK",
                ShortName = DOCUMENTTYPES.DocumentTypeSmb
            };

            var SPE = new GroupedDocumentsEntity()
            {
                LongName = "SPECIAL COMPETENCY",
                ShortName = DOCUMENTTYPES.DocumentTypeSpe
            };

            var TST = new GroupedDocumentsEntity()
            {
                LongName = "TEST",
                ShortName = DOCUMENTTYPES.DocumentTypeTst
            };

            var VIS = new GroupedDocumentsEntity()
            {
                LongName = "VISA",
                ShortName = DOCUMENTTYPES.DocumentTypeVis
            };

            var CRS = new GroupedDocumentsEntity()
            {
                LongName = "COURSES",
                ShortName = DOCUMENTTYPES.DocumentTypeCrs,
            };

            var OCS = new GroupedDocumentsEntity()
            {
                LongName = "OFFSHORE COURSES",
                ShortName = DOCUMENTTYPES.DocumentTypeOCS,
            };

            var CBT = new GroupedDocumentsEntity()
            {
                LongName = "CBT",
                ShortName = DOCUMENTTYPES.DocumentTypeCBT,
            };

            // Adding a new document type needs a code here, a group above, a case in the switch
            // and an add step below; missing any one of these leaves that type's documents unseen.
            var DocumentTypeCodes = new List<string> { DOCUMENTTYPES.DocumentTypeCer, DOCUMENTTYPES.DocumentTypeEmp, DOCUMENTTYPES.DocumentTypeInt, DOCUMENTTYPES.DocumentTypeMed, DOCUMENTTYPES.DocumentTypePas, DOCUMENTTYPES.DocumentTypeSmb, DOCUMENTTYPES.DocumentTypeSpe, DOCUMENTTYPES.DocumentTypeTst, DOCUMENTTYPES.DocumentTypeVis, DOCUMENTTYPES.DocumentTypeCrs, DOCUMENTTYPES.DocumentTypeOCS, DOCUMENTTYPES.DocumentTypeCBT};

            // Only document types listed in DocumentTypeCodes get a group; a status whose type is
            // not in that list is left out of the view entirely, and each type is visited once
            // however many statuses share it.
            var Distinct = Document.SeafarerDocumentStatuses.Where(x => DocumentTypeCodes.Contains(x.DocumentType)).Select(x => x.DocumentType).Distinct().ToList();

            foreach (var item in Distinct)
            {
                // Every code in DocumentTypeCodes has a case here, so no item that passes the
                // filter falls through without being placed.
                switch (item)
                {
                    case DOCUMENTTYPES.DocumentTypeCer:
                        // SortData fills SortedDocument for this one type; the loop below reads
                        // SortedDocument, so SortData must run first in every case or the group
                        // would take another type's entries.
                        SortData(item);

                        // Each entry is copied into a new SeafarerDocumentStatusEntity, so the
                        // grouped view does not share objects with SortedDocument.
                        foreach (var cert in SortedDocument.SeafarerDocumentStatuses)
                        {
                            CER.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = cert.SeafarerDocumentId,
                                DocumentName = cert.DocumentName,
                                DocumentIdNumber = cert.DocumentIdNumber,
                                DocumentCountry = cert.DocumentCountry,
                                DocumentTitle = cert.DocumentTitle,
                                DocumentType = cert.DocumentType,
                                DocumentDescription = cert.DocumentDescription,
                                DocumentItemStatus = cert.DocumentItemStatus,
                                DocumentStatusColor = cert.DocumentStatusColor,
                                IsDocumentDescriptionVisible = cert.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = cert.IsValidityDateFromVisible,
                                IsValidityDateToVisible = cert.IsValidityDateToVisible,
                                ValidityDateFrom = cert.ValidityDateFrom,
                                ValidityDateTo = cert.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeEmp:
                        SortData(item);

                        foreach (var emp in SortedDocument.SeafarerDocumentStatuses)
                        {
                            EMP.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = emp.SeafarerDocumentId,
                                DocumentName = emp.DocumentName,
                                DocumentIdNumber = emp.DocumentIdNumber,
                                DocumentCountry = emp.DocumentCountry,
                                DocumentTitle = emp.DocumentTitle,
                                DocumentType = emp.DocumentType,
                                DocumentDescription = emp.DocumentDescription,
                                DocumentItemStatus = emp.DocumentItemStatus,
                                DocumentStatusColor = emp.DocumentStatusColor,
                                IsDocumentDescriptionVisible = emp.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = emp.IsValidityDateFromVisible,
                                IsValidityDateToVisible = emp.IsValidityDateToVisible,
                                ValidityDateFrom = emp.ValidityDateFrom,
                                ValidityDateTo = emp.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeInt:
                        SortData(item);

                        foreach (var internalDoc in SortedDocument.SeafarerDocumentStatuses)
                        {
                            INT.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = internalDoc.SeafarerDocumentId,
                                DocumentName = internalDoc.DocumentName,
                                DocumentIdNumber = internalDoc.DocumentIdNumber,
                                DocumentCountry = internalDoc.DocumentCountry,
                                DocumentTitle = internalDoc.DocumentTitle,
                                DocumentType = internalDoc.DocumentType,
                                DocumentDescription = internalDoc.DocumentDescription,
                                DocumentItemStatus = internalDoc.DocumentItemStatus,
                                DocumentStatusColor = internalDoc.DocumentStatusColor,
                                IsDocumentDescriptionVisible = internalDoc.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = internalDoc.IsValidityDateFromVisible,
                                IsValidityDateToVisible = internalDoc.IsValidityDateToVisible,
                                ValidityDateFrom = internalDoc.ValidityDateFrom,
                                ValidityDateTo = internalDoc.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeMed:
                        SortData(item);

                        foreach (var med in SortedDocument.SeafarerDocumentStatuses)
                        {
                            MED.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = med.SeafarerDocumentId,
                                DocumentName = med.DocumentName,
                                DocumentIdNumber = med.DocumentIdNumber,
                                DocumentCountry = med.DocumentCountry,
                                DocumentTitle = med.DocumentTitle,
                                DocumentType = med.DocumentType,
                                DocumentDescription = med.DocumentDescription,
                                DocumentItemStatus = med.DocumentItemStatus,
                                DocumentStatusColor = med.DocumentStatusColor,
                                IsDocumentDescriptionVisible = med.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = med.IsValidityDateFromVisible,
                                IsValidityDateToVisible = med.IsValidityDateToVisible,
                                ValidityDateFrom = med.ValidityDateFrom,
                                ValidityDateTo = med.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypePas:
                        SortData(item);

                        foreach (var pass in SortedDocument.SeafarerDocumentStatuses)
                        {
                            PAS.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = pass.SeafarerDocumentId,
                                DocumentName = pass.DocumentName,
                                DocumentIdNumber = pass.DocumentIdNumber,
                                DocumentCountry = pass.DocumentCountry,
                                DocumentTitle = pass.DocumentTitle,
                                DocumentType = pass.DocumentType,
                                DocumentDescription = pass.DocumentDescription,
                                DocumentItemStatus = pass.DocumentItemStatus,
                                DocumentStatusColor = pass.DocumentStatusColor,
                                IsDocumentDescriptionVisible = pass.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = pass.IsValidityDateFromVisible,
                                IsValidityDateToVisible = pass.IsValidityDateToVisible,
                                ValidityDateFrom = pass.ValidityDateFrom,
                                ValidityDateTo = pass.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeSmb:
                        SortData(item);

                        foreach (var smb in SortedDocument.SeafarerDocumentStatuses)
                        {
                            SMB.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = smb.SeafarerDocumentId,
                                DocumentName = smb.DocumentName,
                                DocumentIdNumber = smb.DocumentIdNumber,
                                DocumentCountry = smb.DocumentCountry,
                                DocumentTitle = smb.DocumentTitle,
                                DocumentType = smb.DocumentType,
                                DocumentDescription = smb.DocumentDescription,
                                DocumentItemStatus = smb.DocumentItemStatus,
                                DocumentStatusColor = smb.DocumentStatusColor,
                                IsDocumentDescriptionVisible = smb.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = smb.IsValidityDateFromVisible,
                                IsValidityDateToVisible = smb.IsValidityDateToVisible,
                                ValidityDateFrom = smb.ValidityDateFrom,
                                ValidityDateTo = smb.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeSpe:
                        SortData(item);

                        foreach (var spec in SortedDocument.SeafarerDocumentStatuses)
                        {
                            SPE.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = spec.SeafarerDocumentId,
                                DocumentName = spec.DocumentName,
                                DocumentIdNumber = spec.DocumentIdNumber,
                                DocumentCountry = spec.DocumentCountry,
                                DocumentTitle = spec.DocumentTitle,
                                DocumentType = spec.DocumentType,
                                DocumentDescription = spec.DocumentDescription,
                                DocumentItemStatus = spec.DocumentItemStatus,
                                DocumentStatusColor = spec.DocumentStatusColor,
                                IsDocumentDescriptionVisible = spec.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = spec.IsValidityDateFromVisible,
                                IsValidityDateToVisible = spec.IsValidityDateToVisible,
                                ValidityDateFrom = spec.ValidityDateFrom,
                                ValidityDateTo = spec.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeTst:
                        SortData(item);

                        foreach (var test in SortedDocument.SeafarerDocumentStatuses)
                        {
                            // Tests show their result in the description, so the description is
                            // always visible here whatever the source entry says.
                            TST.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = test.SeafarerDocumentId,
                                DocumentName = test.DocumentName,
                                DocumentIdNumber = test.DocumentIdNumber,
                                DocumentCountry = test.DocumentCountry,
                                DocumentTitle = test.DocumentTitle,
                                DocumentType = test.DocumentType,
                                DocumentDescription = $"Result: {((test.TestResult != null) ? ((test.TestResult == string.Empty) ? "?" : string.Format("{0}%", test.TestResult.Trim())) : "?")}",
                                DocumentItemStatus = test.DocumentItemStatus,
                                DocumentStatusColor = test.DocumentStatusColor,
                                IsDocumentDescriptionVisible = true,
                                IsValidityDateFromVisible = test.IsValidityDateFromVisible,
                                IsValidityDateToVisible = test.IsValidityDateToVisible,
                                ValidityDateFrom = test.ValidityDateFrom,
                                ValidityDateTo = test.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeVis:
                        SortData(item);

                        foreach (var visa in SortedDocument.SeafarerDocumentStatuses)
                        {
                            VIS.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = visa.SeafarerDocumentId,
                                DocumentName = visa.DocumentName,
                                DocumentIdNumber = visa.DocumentIdNumber,
                                DocumentCountry = visa.DocumentCountry,
                                DocumentTitle = visa.DocumentTitle,
                                DocumentType = visa.DocumentType,
                                DocumentDescription = visa.DocumentDescription,
                                DocumentItemStatus = visa.DocumentItemStatus,
                                DocumentStatusColor = visa.DocumentStatusColor,
                                IsDocumentDescriptionVisible = visa.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = visa.IsValidityDateFromVisible,
                                IsValidityDateToVisible = visa.IsValidityDateToVisible,
                                ValidityDateFrom = visa.ValidityDateFrom,
                                ValidityDateTo = visa.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeCrs:
                        SortData(item);

                        foreach (var course in SortedDocument.SeafarerDocumentStatuses)
                        {
                            CRS.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = course.SeafarerDocumentId,
                                DocumentName = course.DocumentName,
                                DocumentIdNumber = course.DocumentIdNumber,
                                DocumentCountry = course.DocumentCountry,
                                DocumentTitle = course.DocumentTitle,
                                DocumentType = course.DocumentType,
                                DocumentDescription = course.DocumentDescription,
                                DocumentItemStatus = course.DocumentItemStatus,
                                DocumentStatusColor = course.DocumentStatusColor,
                                IsDocumentDescriptionVisible = course.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = course.IsValidityDateFromVisible,
                                IsValidityDateToVisible = course.IsValidityDateToVisible,
                                ValidityDateFrom = course.ValidityDateFrom,
                                ValidityDateTo = course.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeOCS:
                        SortData(item);

                        foreach (var course in SortedDocument.SeafarerDocumentStatuses)
                        {
                            OCS.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = course.SeafarerDocumentId,
                                DocumentName = course.DocumentName,
                                DocumentIdNumber = course.DocumentIdNumber,
                                DocumentCountry = course.DocumentCountry,
                                DocumentTitle = course.DocumentTitle,
                                DocumentType = course.DocumentType,
                                DocumentDescription = course.DocumentDescription,
                                DocumentItemStatus = course.DocumentItemStatus,
                                DocumentStatusColor = course.DocumentStatusColor,
                                IsDocumentDescriptionVisible = course.IsDocumentDescriptionVisible,
                                IsValidityDateFromVisible = course.IsValidityDateFromVisible,
                                IsValidityDateToVisible = course.IsValidityDateToVisible,
                                ValidityDateFrom = course.ValidityDateFrom,
                                ValidityDateTo = course.ValidityDateTo
                            });
                        }
                        break;

                    case DOCUMENTTYPES.DocumentTypeCBT:
                        SortData(item);

                        foreach (var cbt in SortedDocument.SeafarerDocumentStatuses)
                        {
                            // CBT entries take their result from Total_Score rather than
                            // TestResult, and are formatted the same way as tests.
                            CBT.Add(new SeafarerDocumentStatusEntity()
                            {
                                SeafarerDocumentId = cbt.SeafarerDocumentId,
                                DocumentName = cbt.DocumentName,
                                DocumentIdNumber = cbt.DocumentIdNumber,
                                DocumentCountry = cbt.DocumentCountry,
                                DocumentTitle = cbt.DocumentTitle,
                                DocumentType = cbt.DocumentType,
                                DocumentDescription = $"Result: {((cbt.Total_Score != null) ? ((cbt.Total_Score == string.Empty) ? "?" : string.Format("{0}%", cbt.Total_Score.Trim())) : "?")}", 
                                DocumentItemStatus = cbt.DocumentItemStatus,
                                DocumentStatusColor = cbt.DocumentStatusColor,
                                IsDocumentDescriptionVisible = true,
                                IsValidityDateFromVisible = cbt.IsValidityDateFromVisible,
                                IsValidityDateToVisible = cbt.IsValidityDateToVisible,
                                ValidityDateFrom = cbt.ValidityDateFrom,
                                ValidityDateTo = cbt.ValidityDateTo
                            });
                        }
                        break;
                }
            }

            // The order of these checks fixes the order of the groups on screen: certificates
            // first and CBT last, whatever order the types came from the data in. Groups with no
            // entries are dropped so no empty header is shown.
            if (CER != null && CER.Count > 0)
            {
                listDocumentStatus.Add(CER);
            }

            if (EMP != null && EMP.Count > 0)
            {
                listDocumentStatus.Add(EMP);
            }

            if (INT != null && INT.Count > 0)
            {
                listDocumentStatus.Add(INT);
            }

            if (MED != null && MED.Count > 0)
            {
                listDocumentStatus.Add(MED);
            }

            if (PAS != null && PAS.Count > 0)
            {
                listDocumentStatus.Add(PAS);
            }

            if (SMB != null && SMB.Count > 0)
            {
                listDocumentStatus.Add(SMB);
            }

            if (SPE != null && SPE.Count > 0)
            {
                listDocumentStatus.Add(SPE);
            }

            if (TST != null && TST.Count > 0)
            {
                listDocumentStatus.Add(TST);
            }

            if (VIS != null && VIS.Count > 0)
            {
                listDocumentStatus.Add(VIS);
            }

            if (CRS != null && CRS.Count > 0)
            {
                listDocumentStatus.Add(CRS);
            }

            if (OCS != null && OCS.Count > 0)
            {
                listDocumentStatus.Add(OCS);
            }

            if (CBT != null && CBT.Count > 0)
            {
                listDocumentStatus.Add(CBT);
            }

            // Assigning a new collection replaces the previous grouping outright, so calling this
            // again does not pile groups on top of the old ones.
            GroupedDocumentStatuses = new SmartObservableCollection<GroupedDocumentsEntity>(listDocumentStatus);
            var IsZeroCount = GroupedDocumentStatuses.Count.Equals(0);
            // The "no records" message shows only when no group has any entry, which includes the
            // case where every status has a type outside DocumentTypeCodes.
            NoRecordVisible = IsZeroCount ? true : false;
        }
    }

    /// <summary>
    /// Type codes as they appear in each status's DocumentType. Matching is exact and
    /// case-sensitive, so "cer" would not be grouped as a certificate.
    /// </summary>
    internal class DOCUMENTTYPES
    {
        public const string DocumentTypeCer = "CER";

        public const string DocumentTypeEmp = "EMP";

        public const string DocumentTypeInt = "INT";

        public const string DocumentTypeMed = "MED";

        public const string DocumentTypePas = "PAS";

        public const string DocumentTypeSmb = "SMB";

        public const string DocumentTypeSpe = "SPE";

        public const string DocumentTypeTst = "TST";

        public const string DocumentTypeVis = "VIS";

        public const string DocumentTypeOCS = "OCS";

        public const string DocumentTypeCrs = "CRS";

        public const string DocumentTypeCBT = "CBT";
    }
}
