/*
 * Result type for a password change, adding nothing to BaseEntity.
 */
namespace MelviRix.Entities.Authentication
{
    public class ChangePasswordEntity : BaseEntity
    {
        
    }
}
