using Xamarin.Forms;

namespace MelviRix.CustomControls.ButtonControl
{
    /// <summary>
    /// A key of the PIN pad; the platform renderer draws it round in its BackgroundColor.
    /// </summary>
    public class PinButton : Button
    {
    }
}
