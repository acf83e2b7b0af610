/*
 * Result holding one android and one ios string with BaseEntity's status fields.
 */
namespace MelviRix.Entities.Utilities
{
    public class UtilitiesEntity : BaseEntity
    {
        public string android { get; set; }
        public string ios { get; set; }
    }
}
