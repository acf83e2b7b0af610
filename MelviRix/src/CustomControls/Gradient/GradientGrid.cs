/*
 * Grid that carries two bindable Color values, StartColor and EndColor, both defaulting to
 * Color.Transparent; the class only stores them and does no drawing of its own.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.Gradient
{
    public class GradientGrid : Grid
    {

        /// <summary>
        /// Owned by GradientGrid, so each instance holds its own value, and it can be set or bound
        /// from XAML or code.
        /// </summary>
        public static readonly BindableProperty StartColorProperty =
          BindableProperty.Create(nameof(StartColor),
          typeof(Color),
          typeof(GradientGrid),
          defaultValue: Color.Transparent);

        /// <summary>
        /// Left unset, this stays Transparent, so with both unset the pair describes no visible
        /// colour.
        /// </summary>
        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(nameof(EndColor),
            typeof(Color),
            typeof(GradientGrid),
            defaultValue: Color.Transparent);


        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }
    }
}
