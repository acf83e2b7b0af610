// Stand-in for UXDivers.Effects.Effects: the attached CornerRadius is kept on the view; no platform effect draws it.
namespace UXDivers.Effects
{
    using Xamarin.Forms;

    public static class Effects
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.CreateAttached(
            "CornerRadius", typeof(double), typeof(Effects), 0d);

        public static double GetCornerRadius(BindableObject view) => (double)view.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject view, double value) => view.SetValue(CornerRadiusProperty, value);
    }
}
