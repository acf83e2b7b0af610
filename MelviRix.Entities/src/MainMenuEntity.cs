/*
 * Menu header data: name parts, ids, displayed name, profile image and country code. It has the
 * same fields as ApplicantMainMenuEntity except IsApplicant and the tab index.
 */
namespace MelviRix.Entities
{
    public class MainMenuEntity
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SeafarerID { get; set; }
        public string UserName { get; set; }
        public string DisplayedName { get; set; }
        public string ProfileImage { get; set; }
        public string CountryCode { get; set; }
        public string DisplayID { get; set; }
    }
}
