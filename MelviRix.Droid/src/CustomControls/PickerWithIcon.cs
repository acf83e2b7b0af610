namespace MelviRix.CustomControls.Picker
{
    /// <summary>
    /// A picker whose text PickerWithIconRenderer left-aligns; its own type is what selects that
    /// renderer.
    /// </summary>
    public class PickerWithIcon : Xamarin.Forms.Picker
    {
    }
}
