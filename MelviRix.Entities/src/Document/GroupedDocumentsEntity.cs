using MelviRix.Entities.Document;
using System.Collections.ObjectModel;

namespace MelviRix.Entities.Document
{
    /// <summary>
    /// This is a custom list grouping of seafarer document
    /// </summary>
    public class GroupedDocumentsEntity : ObservableCollection<SeafarerDocumentStatusEntity>
    {
        /// <summary>
        /// Group header texts for a grouped list; the collection items are the group's rows.
        /// </summary>
        public string LongName { get; set; }
        public string ShortName { get; set; }
    }
}
