/*
 * Pairs a status code with its display title, both as strings.
 */
namespace MelviRix.Models.CommonModels
{
    public class StatusModel
    {
        public string StatusCode { get; set; }
        public string StatusTitle { get; set; }
    }
}
