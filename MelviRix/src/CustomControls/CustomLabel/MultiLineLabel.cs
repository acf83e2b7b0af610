using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomLabel
{
    /// <summary>
    /// Lines is only stored here and nothing in this class applies it to the text.
    /// </summary>
    public class MultiLineLabel : Label
    {
        //By setting a property we can exactly specify resize of the Label
        //If we don’t specify the max lines, then the default -1 character is taken into our Xamarin Label
        private static int _defaultLineSetting = -1;
        /// <summary>
        /// The default is -1 when Lines is never set. Zero or other negative values are accepted as
        /// given.
        /// </summary>
        public static readonly BindableProperty LinesProperty = BindableProperty.Create(
             nameof(Lines),
             typeof(int),
             typeof(MultiLineLabel),
             _defaultLineSetting);
        //By defining the controls we can set the settings from backend
        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }
    }
}
