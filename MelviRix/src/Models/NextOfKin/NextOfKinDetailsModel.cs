/*
 * Exposes NextOfKinRootEntity under a model name without adding any members.
 */
using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.Models.NextOfKin
{
    public class NextOfKinDetailsModel : NextOfKinRootEntity
    {
        public NextOfKinDetailsModel()
        {
        }
    }
}
