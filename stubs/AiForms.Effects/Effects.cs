// Stand-in for AiForms.Effects (Border, AddCommand, Placeholder, AddText): the attached settings are kept on the view; no platform effect draws them.
namespace AiForms.Effects
{
    using System.Windows.Input;
    using Xamarin.Forms;

    public static class Border
    {
        /// <summary>
        /// Setting On only stores the flag here, while AiForms.Effects attaches the platform effect
        /// that draws the border when it is turned on, so no border appears with this stub.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached(
            "On", typeof(bool), typeof(Border), false);

        public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached(
            "Color", typeof(Color), typeof(Border), Color.Default);

        public static readonly BindableProperty WidthProperty = BindableProperty.CreateAttached(
            "Width", typeof(double), typeof(Border), 0d);

        public static readonly BindableProperty RadiusProperty = BindableProperty.CreateAttached(
            "Radius", typeof(double), typeof(Border), 0d);

        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);

        public static void SetOn(BindableObject view, bool value) => view.SetValue(OnProperty, value);

        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);

        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);

        public static double GetWidth(BindableObject view) => (double)view.GetValue(WidthProperty);

        public static void SetWidth(BindableObject view, double value) => view.SetValue(WidthProperty, value);

        public static double GetRadius(BindableObject view) => (double)view.GetValue(RadiusProperty);

        public static void SetRadius(BindableObject view, double value) => view.SetValue(RadiusProperty, value);
    }

    public static class AddCommand
    {
        /// <summary>
        /// On only stores the flag here. In the library it attaches the effect that handles taps
        /// and long presses, so views using it get no touch feedback or commands from this stub.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached(
            "On", typeof(bool), typeof(AddCommand), false);

        public static readonly BindableProperty LongCommandProperty = BindableProperty.CreateAttached(
            "LongCommand", typeof(ICommand), typeof(AddCommand), null);

        public static readonly BindableProperty LongCommandParameterProperty = BindableProperty.CreateAttached(
            "LongCommandParameter", typeof(object), typeof(AddCommand), null);

        public static readonly BindableProperty EffectColorProperty = BindableProperty.CreateAttached(
            "EffectColor", typeof(Color), typeof(AddCommand), Color.Default);

        public static readonly BindableProperty EnableRippleProperty = BindableProperty.CreateAttached(
            "EnableRipple", typeof(bool), typeof(AddCommand), false);

        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);

        public static void SetOn(BindableObject view, bool value) => view.SetValue(OnProperty, value);

        /// <summary>
        /// The command for a long press on the view: kept; nothing runs it.
        /// </summary>
        public static ICommand GetLongCommand(BindableObject view) => (ICommand)view.GetValue(LongCommandProperty);

        public static void SetLongCommand(BindableObject view, ICommand value) => view.SetValue(LongCommandProperty, value);

        public static object GetLongCommandParameter(BindableObject view) => view.GetValue(LongCommandParameterProperty);

        public static void SetLongCommandParameter(BindableObject view, object value) => view.SetValue(LongCommandParameterProperty, value);

        public static Color GetEffectColor(BindableObject view) => (Color)view.GetValue(EffectColorProperty);

        public static void SetEffectColor(BindableObject view, Color value) => view.SetValue(EffectColorProperty, value);

        public static bool GetEnableRipple(BindableObject view) => (bool)view.GetValue(EnableRippleProperty);

        public static void SetEnableRipple(BindableObject view, bool value) => view.SetValue(EnableRippleProperty, value);
    }

    public static class Placeholder
    {
        /// <summary>
        /// Text and Color are stored but never shown, so an empty Editor displays no placeholder
        /// here as it would with the library.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached(
            "On", typeof(bool), typeof(Placeholder), false);

        public static readonly BindableProperty TextProperty = BindableProperty.CreateAttached(
            "Text", typeof(string), typeof(Placeholder), null);

        public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached(
            "Color", typeof(Color), typeof(Placeholder), Color.Default);

        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);

        public static void SetOn(BindableObject view, bool value) => view.SetValue(OnProperty, value);

        public static string GetText(BindableObject view) => (string)view.GetValue(TextProperty);

        public static void SetText(BindableObject view, string value) => view.SetValue(TextProperty, value);

        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);

        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);
    }

    public static class AddText
    {
        /// <summary>
        /// On only stores the flag, and no text is added to the view as the library's effect does.
        /// </summary>
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached(
            "On", typeof(bool), typeof(AddText), false);

        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached(
            "BackgroundColor", typeof(Color), typeof(AddText), Color.Default);

        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);

        public static void SetOn(BindableObject view, bool value) => view.SetValue(OnProperty, value);

        public static Color GetBackgroundColor(BindableObject view) => (Color)view.GetValue(BackgroundColorProperty);

        public static void SetBackgroundColor(BindableObject view, Color value) => view.SetValue(BackgroundColorProperty, value);
    }
}
