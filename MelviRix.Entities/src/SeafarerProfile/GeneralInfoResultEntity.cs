/*
 * Result type with no members beyond BaseEntity.
 */
namespace MelviRix.Entities.SeafarerProfile
{
    public class GeneralInfoResultEntity : BaseEntity
    {
    }
}
