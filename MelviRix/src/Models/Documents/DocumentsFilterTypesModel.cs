/*
 * Names one document filter and whether it is currently selected.
 */
namespace MelviRix.Models.Documents
{
    public class DocumentsFilterTypesModel
    {
		public string Title { get; set; }
		public bool IsSelected { get; set; }
	}
}
