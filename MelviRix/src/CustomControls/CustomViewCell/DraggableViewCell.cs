/*
 * Declares a ViewCell subclass whose constructor is empty, adding no behaviour.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomViewCell
{
    public class DraggableViewCell : ViewCell
    {
        public DraggableViewCell()
        {
        }
    }
}
