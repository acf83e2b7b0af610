// Stand-in for UXDivers.Artina.Shared.EntryProperties: attached border and placeholder settings of an Entry, kept on it; no renderer draws them.
namespace UXDivers.Artina.Shared
{
    using Xamarin.Forms;

    public enum BorderStyle
    {
        Default,
        None
    }

    public static class EntryProperties
    {
        public static readonly BindableProperty BorderStyleProperty = BindableProperty.CreateAttached(
            "BorderStyle", typeof(BorderStyle), typeof(EntryProperties), BorderStyle.Default);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.CreateAttached(
            "BorderColor", typeof(Color), typeof(EntryProperties), Color.Default);

        public static readonly BindableProperty BorderWidthProperty = BindableProperty.CreateAttached(
            "BorderWidth", typeof(double), typeof(EntryProperties), 0d);

        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.CreateAttached(
            "PlaceholderColor", typeof(Color), typeof(EntryProperties), Color.Default);

        public static BorderStyle GetBorderStyle(BindableObject view) => (BorderStyle)view.GetValue(BorderStyleProperty);

        public static void SetBorderStyle(BindableObject view, BorderStyle value) => view.SetValue(BorderStyleProperty, value);

        public static Color GetBorderColor(BindableObject view) => (Color)view.GetValue(BorderColorProperty);

        public static void SetBorderColor(BindableObject view, Color value) => view.SetValue(BorderColorProperty, value);

        public static double GetBorderWidth(BindableObject view) => (double)view.GetValue(BorderWidthProperty);

        public static void SetBorderWidth(BindableObject view, double value) => view.SetValue(BorderWidthProperty, value);

        public static Color GetPlaceholderColor(BindableObject view) => (Color)view.GetValue(PlaceholderColorProperty);

        public static void SetPlaceholderColor(BindableObject view, Color value) => view.SetValue(PlaceholderColorProperty, value);
    }
}
