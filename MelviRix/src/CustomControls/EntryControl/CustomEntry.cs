/*
 * Declares a distinct Entry type that keeps all base Entry behavior unchanged.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.EntryControl
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {
        }
    }
}
