/*
 * Maps short document type codes to display titles. A static table of fourteen code and title
 * pairs is built once, before DocumentTypeDataFactory is first used, and DocumentTypeFinder
 * searches that table for a code's title, giving string.Empty when the code is not in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.Common.CommonServices.Finder.DocumentType
{
    public static class DocumentTypeDataFactory
    {
        /// <summary>
        /// The public setter lets any caller replace the table, and later lookups then search the
        /// replacement.
        /// </summary>
        public static List<DocumentTypeModel> DocumentTypeItems { get; set; }

        /// <summary>
        /// All fourteen codes are distinct, so any lookup finds at most one entry.
        /// </summary>
        static DocumentTypeDataFactory()
        {
            List< DocumentTypeModel > list = new List<DocumentTypeModel>();
            list.Add(new DocumentTypeModel { DocumentType = "CER", DocumentTypeTitle = "CERTIFICATE" });
            list.Add(new DocumentTypeModel { DocumentType = "EMP", DocumentTypeTitle = "EMPLOYMENT DOCUMENTS" });
            list.Add(new DocumentTypeModel { DocumentType = "INT", DocumentTypeTitle = "INTERNAL DOCUMENTS" });
            list.Add(new DocumentTypeModel { DocumentType = "MED", DocumentTypeTitle = "MEDICAL" });
            list.Add(new DocumentTypeModel { DocumentType = "PAS", DocumentTypeTitle = "PASSPORT" });
            list.Add(new DocumentTypeModel { DocumentType = "SMB", DocumentTypeTitle = @"SEAMAN'S BOOK" });
            list.Add(new DocumentTypeModel { DocumentType = "SPE", DocumentTypeTitle = "SPECIAL COMPETENCY" });
            list.Add(new DocumentTypeModel { DocumentType = "TST", DocumentTypeTitle = "TEST" });
            list.Add(new DocumentTypeModel { DocumentType = "VIS", DocumentTypeTitle = "VISA" });
            list.Add(new DocumentTypeModel { DocumentType = "CRS", DocumentTypeTitle = "COURSE" });
            list.Add(new DocumentTypeModel { DocumentType = "IDB", DocumentTypeTitle = "ID BOOK" });
            list.Add(new DocumentTypeModel { DocumentType = "OCS", DocumentTypeTitle = "OFFSHORE COURSES/ COURSE(W / VALIDITY)" });
            list.Add(new DocumentTypeModel { DocumentType = "REF", DocumentTypeTitle = "REFERENCE" });
            list.Add(new DocumentTypeModel { DocumentType = "EDU", DocumentTypeTitle = "TYPE OF EDUCATION" });

            DocumentTypeItems = list;
        }
    }

    public class DocumentTypeModel
    {
        public string DocumentTypeTitle { get; set; }
        public string DocumentType { get; set; }
    }

    public class DocumentTypeFinder : IDocumentTypeFinder
    {


        #region IDocumentTypeFinder

        /// <summary>
        /// Matching uses string.Equals, which is ordinal and case-sensitive: "PAS" gives "PASSPORT"
        /// but "pas" gives an empty string. A null code matches nothing and also gives an empty
        /// string, because the table's own codes are the receivers of Equals.
        /// </summary>
        public string GetDocumentTypeTemplateTitle(string documentTypeCode)
        {
            if (DocumentTypeDataFactory.DocumentTypeItems.Where(d => d.DocumentType.Equals(documentTypeCode)).Any())
            {
                return DocumentTypeDataFactory.DocumentTypeItems.Where(d => d.DocumentType.Equals(documentTypeCode)).Select(d => d.DocumentTypeTitle).FirstOrDefault();
            }

            return string.Empty;
        }

        #endregion
    }
}
