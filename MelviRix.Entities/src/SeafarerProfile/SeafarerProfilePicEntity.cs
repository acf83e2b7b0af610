/*
 * Carries a profile picture as a URL string, not as image data.
 */
namespace MelviRix.Entities.SeafarerProfile
{
    public class SeafarerProfilePicEntity : BaseEntity
    {
        public string PictureURL { get; set; }
    }
}
