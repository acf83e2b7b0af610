/*
 * Holds the add-allotment form state: each field's text plus flags for whether it is enabled and
 * whether it shows an error. The zip code has only an enabled flag, and the street address's
 * enabled flag is named IsAddressEnabled, so bindings must use those exact names.
 */
namespace MelviRix.Models.HomeAllotment
{
    public class HomeAllotmentUIAddModel
    {
		public string LastName { get; set; }
		public bool IsLastNameError { get; set; }
		public bool IsLastNameEnabled { get; set; }


		public string FirstName { get; set; }
		public bool IsFirstNameEnabled { get; set; }
		public bool IsFirstNameError { get; set; }


		public string MiddleName { get; set; }
		public bool IsMiddleNameEnabled { get; set; }
		public bool IsMiddleNameError { get; set; }

		public string StreetAddress { get; set; }
		public bool IsAddressEnabled { get; set; }
		public bool IsStreetAddressError { get; set; }

		public string City { get; set; }
		public bool IsCityEnabled { get; set; }
		public bool IsCityError { get; set; }
		public string ZipCode { get; set; }
		public bool IsZipCodeEnabled { get; set; }
	}
}
