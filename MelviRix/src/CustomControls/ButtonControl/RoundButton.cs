using Xamarin.Forms;

namespace MelviRix.CustomControls.ButtonControl
{
    /// <summary>
    /// A button the platform renderer may draw round.
    /// </summary>
    public class RoundButton : Button
    {
    }
}
