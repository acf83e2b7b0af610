/*
 * PopupPage subtype from Rg.Plugins.Popup that adds no members of its own.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace MelviRix.CustomControls.PopUp
{
    public class TempPopUp : PopupPage
    {
        public TempPopUp()
        {
        }
    }
}
