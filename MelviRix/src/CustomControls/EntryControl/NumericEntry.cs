/*
 * An Entry that starts with the numeric keyboard.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.EntryControl
{
    public class NumericEntry : Entry
    {
        public NumericEntry()
        {
            // Later assignments to Keyboard replace this default.
            this.Keyboard = Keyboard.Numeric;
        }
    }
}
