/*
 * Two hex colour strings, black and white, each named after its own code.
 */
namespace MelviRix.Common.Constants
{
    public class FontColors
    {
        public const string _000000 = "#000000";
        public const string _FFFFFF = "#FFFFFF";
    }
}
