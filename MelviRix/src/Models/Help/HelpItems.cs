/*
 * Describes one help entry: an icon with background and text colors, two flags for how the icon is
 * shown, and a description.
 */
using Xamarin.Forms;

namespace MelviRix.Models.Help
{
    public class HelpItems
    {
        public string Icon { get; set; }
        public Color IconBGColor { get; set; }
        public Color IconTextColor { get; set; }
        public bool IconBGCircle { get; set; }
        public string Description { get; set; }
        public bool IconText { get; set; }

        /// <summary>
        /// Both flags start false, so each item has to set them to true where needed.
        /// </summary>
        public HelpItems()
        {
            IconBGCircle = false;
            IconText = false;
        }
    }
}
