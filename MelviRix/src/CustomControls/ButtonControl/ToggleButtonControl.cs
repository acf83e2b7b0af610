using Xamarin.Forms;

namespace MelviRix.CustomControls.ButtonControl
{
    /// <summary>
    /// The button inside ToggleButton. BorderRadius is its corner radius in whole units; the
    /// platform renderer applies Padding to the native button.
    /// </summary>
    public class ToggleButtonControl : Button
    {
        public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(
            nameof(BorderRadius), typeof(int), typeof(ToggleButtonControl), 0,
            propertyChanged: (bindable, oldValue, newValue) => ((ToggleButtonControl)bindable).CornerRadius = (int)newValue);

        public int BorderRadius
        {
            get { return (int)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }
    }
}
