/*
 * Describes one text run of a formatted label by its text, font size and foreground color.
 */
using Xamarin.Forms;

namespace MelviRix.Models.CustomControlsModels
{
   public class MultipleFormattedLabelModel
    {
        public double FontSize { get; set; }
        public Color ForegroundColor { get; set; }
        public string Text { get; set; }

    }
}
