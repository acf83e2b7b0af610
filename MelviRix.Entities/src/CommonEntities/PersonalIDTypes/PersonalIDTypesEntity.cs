using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.PersonalIDTypes
{
    /// <summary>
    /// This is the list of personal ID types returned from web service.
    /// </summary>
    public class PersonalIDTypesEntity : BaseEntity
    {
        /// <summary>
        /// Named SeafarerIdTypes, not PersonalIDTypes, to match the reply.
        /// </summary>
        public List<PersonalIDTypeEntity> SeafarerIdTypes { get; set; }
    }
}
