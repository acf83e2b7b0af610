/*
 * Declares an Entry subclass whose constructor is empty, adding nothing.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.EntryControl
{
    public class KeyboardDisabledEntry : Entry
    {
        public KeyboardDisabledEntry()
        {
        }
    }
}
