/*
 * Declares a Xamarin.Forms ViewCell subclass that adds no members or behaviour.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomViewCell
{
    public class CustomViewCellRenderer:ViewCell
    {
        public CustomViewCellRenderer()
        {
        }
    }
}
