/*
 * Holds one seafarer document row as received, plus display fields that SetMetaData fills in from
 * it. Callers set the received fields first, including TypeCode and DocumentStatus, then call
 * SetMetaData; until then the title, description, status label, color and visibility flags keep
 * their defaults. SetMetaData trims the text fields, builds a one-line description whose form
 * depends on the type code, maps the numeric status to a label and color, and derives visibility
 * flags from whether the description and dates are present.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace MelviRix.Entities.Document
{
    /// <summary>
    /// This is a retrieval object during retrieval of seafarer document status
    /// </summary>
    public class SeafarerDocumentStatusEntity
    {
        public int? SeafarerDocumentId { get; set; }
        public string DocumentName { get; set; }
        public string DocumentIdNumber { get; set; }
        public string DocumentCountry { get; set; }
        public DateTime? ValidityDateFrom { get; set; }
        public DateTime? ValidityDateTo { get; set; }
        public string TypeCode { get; set; }

        //Custom Items
        public int DocumentStatus { get; set; }       
        public string DocumentTitle { get; set; }
        public string DocumentDescription { get; set; }
        public bool IsDocumentDescriptionVisible { get; set; }
        public string DocumentItemStatus { get; set; }
        /// <summary>
        /// Xamarin.Forms color that stays at its default unless SetMetaData sees status 1, 2 or 3.
        /// </summary>
        public Color DocumentStatusColor { get; set; }
        public string DocumentType { get; set; }
        public bool IsValidityDateFromVisible { get; set; }
        public bool IsValidityDateToVisible { get; set; }
        /// <summary>
        /// This is being used for appraisal details to display descriptive scores
        /// </summary>
        public string Total_Score { get; set; }
        /// <summary>
        /// This is being used for appraisal details to display descriptive scores
        /// </summary>
        public string Total_Completed { get; set; }
        public string TestResult { get; set; }
        public DateTime? CourseStartDate { get; set; }
        public DateTime? CourseEndDate { get; set; }

        /// <summary>
        /// Calling it again gives the same result, since it reads the received fields and rewrites
        /// only the derived ones, and trimming twice changes nothing.
        /// </summary>
        public void SetMetaData()
        {
            // Any exception ends the work and is discarded, so fields set before it keep their new
            // values and later ones keep their old values.
            try
            {
                DocumentName = DocumentName?.Trim();
                DocumentIdNumber = DocumentIdNumber?.Trim();
                DocumentCountry = DocumentCountry?.Trim();
                // The title always mirrors the trimmed name, overwriting any title set before.
                DocumentTitle = DocumentName;
                // DocumentType gets the trimmed code, but the switch below tests the untrimmed
                // TypeCode, so a code with surrounding spaces such as "PAS " matches no case.
                DocumentType = TypeCode?.Trim();

                switch (TypeCode)
                {
                    case "CER":
                        // ID and country form: ID "A123" with a null country gives "ID: A123"; an
                        // empty ID with country "Norway" gives ", Norway", which the trims further
                        // down clean up.
                        DocumentDescription =
                            (!string.IsNullOrEmpty(DocumentIdNumber) ? "ID: " + DocumentIdNumber : "")
                            + (!string.IsNullOrEmpty(DocumentCountry) ? ", " + DocumentCountry : "");
                        break;
                    // For this code only the country is shown, and it becomes empty when the
                    // country is null.
                    case "EMP":
                        DocumentDescription = DocumentCountry ?? "";
                        break;
                    case "INT":
                        DocumentDescription =
                            (!string.IsNullOrEmpty(DocumentIdNumber) ? "ID: " + DocumentIdNumber : "")
                            + (!string.IsNullOrEmpty(DocumentCountry) ? ", " + DocumentCountry : "");
                        break;
                    case "MED":
                        DocumentDescription = DocumentCountry ?? "";
                        break;
                    case "PAS":
                        DocumentDescription =
                            (!string.IsNullOrEmpty(DocumentIdNumber) ? "ID: " + DocumentIdNumber : "")
                            + (!string.IsNullOrEmpty(DocumentCountry) ? ", " + DocumentCountry : "");
                        break;
                    case "SMB":
                        DocumentDescription = (!string.IsNullOrEmpty(DocumentIdNumber) ? "ID: " + DocumentIdNumber : "")
                            + (!string.IsNullOrEmpty(DocumentCountry) ? ", " + DocumentCountry : "");
                        break;
                    case "SPE":
                        DocumentDescription =
                            (!string.IsNullOrEmpty(DocumentIdNumber) ? "ID: " + DocumentIdNumber : "")
                            + (!string.IsNullOrEmpty(DocumentCountry) ? ", " + DocumentCountry : "");
                        break;
                    case "TST":
                        DocumentDescription = DocumentCountry ?? "";
                        break;
                    case "VIS":
                        DocumentDescription =
                            (!string.IsNullOrEmpty(DocumentIdNumber) ? "ID: " + DocumentIdNumber : "")
                            + (!string.IsNullOrEmpty(DocumentCountry) ? ", " + DocumentCountry : "");
                        break;
                    case "OCS":
                        DocumentDescription =
                            (!string.IsNullOrEmpty(DocumentIdNumber) ? "ID: " + DocumentIdNumber : "")
                            + (!string.IsNullOrEmpty(DocumentCountry) ? ", " + DocumentCountry : "");
                        break;
                    case "CRS":
                        DocumentDescription =
                            (!string.IsNullOrEmpty(DocumentIdNumber) ? "ID: " + DocumentIdNumber : "")
                            + (!string.IsNullOrEmpty(DocumentCountry) ? ", " + DocumentCountry : "");
                        break;
                    case "CBT":
                        DocumentDescription =
                            (!string.IsNullOrEmpty(DocumentIdNumber) ? "ID: " + DocumentIdNumber : "")
                            + (!string.IsNullOrEmpty(DocumentCountry) ? ", " + DocumentCountry : "");
                        break;
                    // Any other code leaves DocumentDescription unchanged, so it may still be
                    // null.
                    default:
                        break;
                }

                // DocumentStatus is an int that defaults to 0; only 1, 2 and 3 set a label and a
                // color.
                switch (DocumentStatus)
                {
                    case 1:
                        DocumentItemStatus = "SOON TO EXPIRE";
                        DocumentStatusColor = Color.FromHex("#CFAD3D");
                        break;
                    case 2:
                        DocumentItemStatus = "EXPIRED";
                        DocumentStatusColor = Color.FromHex("#AF3F43");
                        break;
                    case 3:
                        DocumentItemStatus = "MISSING";
                        DocumentStatusColor = Color.FromHex("#AD0000");
                        break;
                    // Any other value, including 0, keeps the previous label and color.
                    default:
                        break;
                }
                // Strips leading and trailing commas first and then whitespace: ", Norway" becomes
                // " Norway" and then "Norway".
                DocumentDescription = DocumentDescription?.Trim(new char[] { ',' });
                DocumentDescription = DocumentDescription?.Trim();//Last Sanitation
                // Hidden when no description was built, or when the type code matched no case and
                // the description was still null.
                IsDocumentDescriptionVisible = !string.IsNullOrEmpty(DocumentDescription);               

                // Each date is shown only when it has a value.
                IsValidityDateFromVisible = ValidityDateFrom.HasValue;
                IsValidityDateToVisible = ValidityDateTo.HasValue;
            }
            catch (Exception) { }
        }
    }
}
