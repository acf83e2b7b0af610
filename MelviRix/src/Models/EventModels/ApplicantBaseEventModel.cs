/*
 * Carries the applicant's identity and display details passed with navigation events; the derived
 * navigate models add their own fields on top of these.
 */
namespace MelviRix.Models.EventModels
{
	public class ApplicantBaseEventModel
	{
		public string DisplayID { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string SeafarerID { get; set; }
		public string UserName { get; set; }
		public string DisplayedName { get; set; }
		public string ProfileImage { get; set; }
		public string CountryCode { get; set; }
		public bool? IsApplicant { get; set; }
		public string Page { get; set; }
		/// <summary>
		/// A plain int, so it is 0 whenever a sender does not set it.
		/// </summary>
		public int ApplicantMainMenuTabIndex { get; set; }
	}
}
