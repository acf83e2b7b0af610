/*
 * Menu header data for an applicant: name parts, ids, displayed name, image, country code and a
 * tab index. Unlike many types here it does not derive from BaseEntity.
 */
namespace MelviRix.Entities
{
    public class ApplicantMainMenuEntity
    {
        public string DisplayID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SeafarerID { get; set; }
        public string UserName { get; set; }
        public string DisplayedName { get; set; }
        public string ProfileImage { get; set; }
        public string CountryCode { get; set; }
        /// <summary>
        /// Nullable, so an unset value stays distinct from false.
        /// </summary>
        public bool? IsApplicant { get; set; }
        public int ApplicantMainMenuTabIndex { get; set; }
    }
}
