/*
 * Result type with no members beyond BaseEntity.
 */
namespace MelviRix.Entities.SeafarerProfile.ContactInformation
{
    public class UpdateContactInformationResultEntity: BaseEntity
    {
    }
}
