/*
 * Wraps a list of personal IDs as one BaseEntity result.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.SeafarerProfile.PersonalID
{
    public class PersonalIDResultEntity : BaseEntity
    {
        public List<PersonalIDEntity> PersonalIDs { get; set; }
    }
}
