/*
 * Turns a document type code string into the title of its template.
 */
namespace MelviRix.Common.CommonServices.Finder.DocumentType
{
    public interface IDocumentTypeFinder
    {
        string GetDocumentTypeTemplateTitle(string documentTypeCode);
    }
}
