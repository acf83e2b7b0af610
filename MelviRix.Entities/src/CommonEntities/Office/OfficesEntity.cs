using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Office
{
    /// <summary>
    /// This is the list of offices returned from web service.
    /// </summary>
    public class OfficesEntity : BaseEntity
    {
        /// <summary>
        /// The offices list is read from result, not from a named property.
        /// </summary>
        public BaseEntity response { get; set; }
        /// <summary>
        /// Null when the reply omits the list.
        /// </summary>
        public List<OfficeEntity> result { get; set; }
    }
}
