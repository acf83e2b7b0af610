/*
 * Wraps a profile title with a selection flag and the icon string shown for that state.
 */
namespace MelviRix.Models.CommonModels
{
    public class ProfileOverviewGroupModel
    {
        public ProfileTitleModel ProfileTitle { get; set; }
        public bool IsSelected { get; set; }
        public string IsSelectedIcon { get; set; }
    }
}
