using Xamarin.Forms;

namespace MelviRix.CustomControls.ButtonControl
{
    /// <summary>
    /// A button with its own colours for the enabled and the disabled state; the platform renderer
    /// applies the pair that matches IsEnabled.
    /// </summary>
    public class LoginButton : Button
    {
        public static readonly BindableProperty EnabledBackgroundColorProperty = BindableProperty.Create(
            nameof(EnabledBackgroundColor), typeof(Color), typeof(LoginButton), Color.Default);

        public static readonly BindableProperty EnabledTextColorProperty = BindableProperty.Create(
            nameof(EnabledTextColor), typeof(Color), typeof(LoginButton), Color.Default);

        public static readonly BindableProperty DisabledBackgroundColorProperty = BindableProperty.Create(
            nameof(DisabledBackgroundColor), typeof(Color), typeof(LoginButton), Color.Default);

        public static readonly BindableProperty DisabledTextColorProperty = BindableProperty.Create(
            nameof(DisabledTextColor), typeof(Color), typeof(LoginButton), Color.Default);

        public Color EnabledBackgroundColor
        {
            get { return (Color)GetValue(EnabledBackgroundColorProperty); }
            set { SetValue(EnabledBackgroundColorProperty, value); }
        }

        public Color EnabledTextColor
        {
            get { return (Color)GetValue(EnabledTextColorProperty); }
            set { SetValue(EnabledTextColorProperty, value); }
        }

        public Color DisabledBackgroundColor
        {
            get { return (Color)GetValue(DisabledBackgroundColorProperty); }
            set { SetValue(DisabledBackgroundColorProperty, value); }
        }

        public Color DisabledTextColor
        {
            get { return (Color)GetValue(DisabledTextColorProperty); }
            set { SetValue(DisabledTextColorProperty, value); }
        }
    }
}
