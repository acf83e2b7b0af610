using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Institution
{
    /// <summary>
    /// This is the list of institutions returned from web service.
    /// </summary>
    public class InstitutionsEntity : BaseEntity
    {
        /// <summary>
        /// Nested reply object, separate from the fields inherited from BaseEntity.
        /// </summary>
        public BaseEntity response { get; set; }
        /// <summary>
        /// The institutions list is read from result, not from a named property.
        /// </summary>
        public List<InstitutionEntity> result { get; set; }

    }
}
