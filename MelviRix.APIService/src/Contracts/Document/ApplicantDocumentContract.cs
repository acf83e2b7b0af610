/*
 * Carries one document location as a single URL string.
 */
namespace MelviRix.APIService.Contracts.Document
{
    public class ApplicantDocumentContract : BaseContract
    {
        public string URL { get; set; }
    }
}
