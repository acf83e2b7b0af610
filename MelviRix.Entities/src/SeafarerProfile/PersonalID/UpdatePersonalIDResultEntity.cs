/*
 * Result type with no members beyond BaseEntity.
 */
namespace MelviRix.Entities.SeafarerProfile.PersonalID
{
    public class UpdatePersonalIDResultEntity : BaseEntity
    {

    }
}
