/*
 * One-letter codes for current, historical and planned sea service, plus a separate "TYPE" string.
 */
namespace MelviRix.Common.Constants
{
    public class SeaServiceTypes
    {
        public const string Current = "C";
        public const string Historical = "H";
        public const string Planned = "P";
        public const string SeaServiceType = "TYPE";
    }
}
