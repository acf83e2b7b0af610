/*
 * Names the user and the next-of-kin ID to delete.
 */
namespace MelviRix.Entities.SeafarerProfile.NextOfKin
{
    public class DeleteNextOfKinEntity : BaseEntity
    {
        public string username { get; set; }
        public int? nextofkinid { get; set; }
    }
}
