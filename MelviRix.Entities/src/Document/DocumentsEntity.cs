using System.Collections.Generic;

namespace MelviRix.Entities.Document
{
    /// <summary>
    /// This is the list of documents returned from web service.
    /// </summary>
    public class DocumentsEntity : BaseEntity
    {
        /// <summary>
        /// Nested reply object, separate from the fields inherited from BaseEntity.
        /// </summary>
        public BaseEntity response { get; set; }

        /// <summary>
        /// Both result and results exist; a reply may fill either one, so callers must check both.
        /// </summary>
        public List<DocumentEntity> result { get; set; }
        public List<DocumentEntity> results { get; set; }
    }
}
