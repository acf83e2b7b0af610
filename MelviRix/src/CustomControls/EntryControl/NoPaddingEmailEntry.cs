/*
 * Declares an Entry subclass with no added members or behaviour.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.EntryControl
{
    public class NoPaddingEmailEntry : Entry
    {
        public NoPaddingEmailEntry()
        {
        }
    }
}
