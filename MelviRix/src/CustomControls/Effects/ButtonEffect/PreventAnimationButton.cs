/*
 * Declares a Button subclass that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.Effects.ButtonEffect
{
    public class PreventAnimationButton : Button
    {
        public PreventAnimationButton()
        {
        }
    }
}
