/*
 * Adds nothing to Label; MultipleFormattedLabel hosts its joined spans in one.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomLabel
{
    public class CustomMultipleFormattedLabel : Label
    {
        public CustomMultipleFormattedLabel()
        {
        }
    }
}
