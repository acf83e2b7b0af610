/*
 * Six hex colour strings for sea service statuses. Each constant is named after its code, so the
 * name shows the colour and not the status it marks.
 */
namespace MelviRix.Common.Constants
{
    public class SeaServiceStatusColors
    {
        public const string _FFFF00 = "#FFFF00"; //YELLOW
        public const string _00FFFF = "#00FFFF"; //LIGHT BLUE
        public const string _00FF7F = "#00FF7F"; //MEDIUM SEA GREEN
        public const string _CCCC99 = "#CCCC99"; //LIGHT TAN
        /// <summary>
        /// Same value as FontColors._FFFFFF.
        /// </summary>
        public const string _FFFFFF = "#FFFFFF"; //WHITE
        public const string _FF66FF = "#FF66FF"; //PINK
    }
}
