/*
 * Declares a distinct Picker type that keeps all base Picker behavior unchanged.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.Picker
{
    public class PickerLanguageMenu : Xamarin.Forms.Picker
    {
        public PickerLanguageMenu()
        {
        }
    }
}
